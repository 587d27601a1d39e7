/*
 * Guards that throw when a mandatory argument is missing, passing its name into the exception.
 */
using System;

namespace Galritro.App.Shared.Utility
{
	public static class ArgumentHelper
	{
		public static void AssertMandatoryArgumentIsNotNull(string argumentName, object argumentValue)
		{
			if (argumentValue == null)
			{
				throw new ArgumentNullException(argumentName);
			}
		}

		public static void AssertMandatoryStringIsNotNullOrEmpty(string argumentName, string argumentValue)
		{
			// Empty fails like null, but throws ArgumentException, not ArgumentNullException.
			if (string.IsNullOrEmpty(argumentValue))
			{
				throw new ArgumentException("Value cannot be null or empty.", argumentName);
			}
		}
	}
}
