using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Galritro.Tests.Service
{
	/// <summary>
	/// Starts the service stub (stubs/GalritroService) once, in this process, on a free loopback port, for the tests of
	/// the "Service" collection. Its certificate is trusted as the app trusts it: SSL_CERT_FILE names the stub's PEM
	/// file; it is set in this process's own (native) environment before the process makes its first TLS connection,
	/// which is when OpenSSL reads it.
	/// </summary>
	public class ServiceFixture : IDisposable
	{
		/// <summary>
		/// SSL_CERT_FILE is set through libc because OpenSSL reads the native environment. On Unix,
		/// Environment.SetEnvironmentVariable changes only the runtime's own copy.
		/// </summary>
		[DllImport ("libc")]
		static extern int setenv (string name, string value, int overwrite);

		readonly WebApplication service;
		readonly string certificateFile;

		public ServiceFixture ()
		{
			// Port 0 lets the OS choose a free loopback port. The listener is stopped again so the
			// stub can bind that port.
			var listener = new TcpListener (IPAddress.Loopback, 0);
			listener.Start ();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop ();
			certificateFile = Path.Combine (Path.GetTempPath (), string.Format ("galritro-tests-{0}.pem", Port));
			// Overwrite 1 replaces any value inherited from the shell.
			setenv ("SSL_CERT_FILE", certificateFile, 1);
			service = Galritro.Service.Program.Build (new[] { "--port", Port.ToString (), "--certfile", certificateFile });
			// The constructor returns only once the stub is listening.
			service.StartAsync ().GetAwaiter ().GetResult ();
		}

		public int Port { get; private set; }

		public string Domain
		{
			get { return "localhost:" + Port; }
		}

		public TestConfiguration Configuration { get; } = new TestConfiguration ();

		/// <summary>The stub's data: its seed and what it received since; lock it while reading or changing it.</summary>
		public Galritro.Service.State State
		{
			get { return service.Services.GetRequiredService<Galritro.Service.State> (); }
		}

		/// <summary>A seed user (inspecteur: every permission; monteur: time registration only).</summary>
		public User User (string username, string password = "geheim")
		{
			return new User { Domain = Domain, Username = username, Password = password };
		}

		public void Dispose ()
		{
			// The stub is stopped and disposed before its certificate file is deleted. The
			// configuration is disposed last.
			service.StopAsync ().GetAwaiter ().GetResult ();
			service.DisposeAsync ().AsTask ().GetAwaiter ().GetResult ();
			File.Delete (certificateFile);
			Configuration.Dispose ();
		}
	}

	/// <summary>
	/// One ServiceFixture is shared by every class marked [Collection ("Service")].
	/// </summary>
	[CollectionDefinition ("Service")]
	public class ServiceCollection : ICollectionFixture<ServiceFixture>
	{
	}
}
