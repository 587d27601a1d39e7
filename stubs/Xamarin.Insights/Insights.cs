// Stand-in for the Xamarin Insights crash-reporting service (namespace Xamarin, class Insights):
// only the members Galritro calls. Report writes the exception to standard error.
using System;

namespace Xamarin
{
	public static class Insights
	{
		public enum Severity
		{
			Warning,
			Error
		}

		public static bool IsInitialized { get; private set; }

		public static bool DisableCollection { get; set; }

		public static bool DisableDataTransmission { get; set; }

		public static bool DisableExceptionCatching { get; set; }

		public static void Initialize(string apiKey, object appContext)
		{
			IsInitialized = true;
		}

		public static void Report(Exception exception)
		{
			Report(exception, Severity.Error);
		}

		public static void Report(Exception exception, Severity warningLevel)
		{
			Console.Error.WriteLine("Insights [{0}]: {1}", warningLevel, exception);
		}
	}
}
