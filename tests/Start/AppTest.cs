using System;
using System.IO;
using AndroidDevice;
using Galritro.App.Shared.Logic;
using Galritro.Tests.Service;
using Xunit;

// The host tells idle from busy by the app's threads; tests of other collections running beside it would only slow
// those threads down and make that harder, so the collections run one after another.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Galritro.Tests.Start
{
	/// <summary>
	/// Base of the job tests: the app runs on the Device (as stubs/Android/Device runs it) against the service stub, each
	/// test on a newly installed app (its own data folder). Tests drive it with Device.Type/Tap/Pick/Dialog/Menu/Back and
	/// read Device.Screen, the text the Device prints. The host and the app's data folder are process-wide: such tests
	/// belong to the "Service" collection, which runs one test at a time.
	/// </summary>
	[Collection ("Service")]
	public abstract class AppTest : IDisposable
	{
		protected AppTest (ServiceFixture service)
		{
			Service = service;
			Device = new Device (Path.Combine (Path.GetTempPath (), "galritro-app-" + Guid.NewGuid ().ToString ("N")));
			Start ();
		}

		protected ServiceFixture Service { get; }

		protected Device Device { get; }

		/// <summary>Starts the app as a new process: no session in memory, only what the app kept in its files.</summary>
		protected string Start ()
		{
			SecuritySession.End ();
			OrderSession.Reset ();
			return Device.Start ();
		}

		/// <summary>Fills in the login screen with the stub's domain and taps the login button.</summary>
		protected string LogIn (string username, string password = "geheim", string domain = null)
		{
			Device.Type ("etDomain", domain ?? Service.Domain);
			Device.Type ("etUsername", username);
			Device.Type ("etPassword", password);
			return Device.Tap ("btnLogin");
		}

		public void Dispose ()
		{
			Directory.Delete (Device.DataFolder, true);
		}
	}
}
