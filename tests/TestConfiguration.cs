/*
 * Supplies the app's configuration for tests. Each instance keeps its three databases and local
 * data in its own new temporary folder, which the constructor creates and Dispose deletes with
 * everything in it. The last-login values and permissions are held only in the instance's
 * properties. Work meant for another thread runs inline on the caller's thread. The
 * inspection-image methods throw NotSupportedException.
 */
using System;
using System.IO;
using Galritro.App.Shared.Utility;

namespace Galritro.Tests
{
	/// <summary>
	/// An app configuration whose databases live in a temporary folder that is removed afterwards.
	/// </summary>
	public sealed class TestConfiguration : BaseAppConfiguration, IDisposable
	{
		/// <summary>
		/// The Guid in "N" format is 32 hex digits without hyphens, so two instances never share a
		/// folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "galritro-logic-" + Guid.NewGuid().ToString("N"));

		public TestConfiguration()
		{
			// The folder must exist before any database file is created under it.
			Directory.CreateDirectory(folder);
		}

		public override string DatabasePath { get { return Path.Combine(folder, "Galritro.s3db"); } }
		public override string TimeRegistrationDatabasePath { get { return Path.Combine(folder, "GalritroTimeRegistration.s3db"); } }
		public override string OrderDatabasePath { get { return Path.Combine(folder, "GalritroOrder.s3db"); } }
		public override string LocalDataPath { get { return folder; } }
		/// <summary>
		/// These auto-properties live only as long as this instance, so a new configuration starts
		/// with no remembered login.
		/// </summary>
		public override string LastLoggedInDomain { get; set; }
		public override string LastLoggedInUser { get; set; }
		public override string LastLoggedInPassword { get; set; }
		public override string LastLoggedInFullName { get; set; }
		public override bool LastUserHasPhotoPermission { get; set; }
		public override bool LastUserHasInspectionPermission { get; set; }
		public override bool LastUserHasTimeRegistrationPermission { get; set; }
		public override bool LastUserHasItemRegistrationPermission { get; set; }
		public override bool LastUserHasOrderItemsPermission { get; set; }
		public override bool LastUserHasProductInformationPermission { get; set; }
		public override string UniqueDeviceIdentifier { get { return "tests"; } }
		/// <summary>
		/// A message is shown as its own ToString text, so assertions compare against that text.
		/// </summary>
		public override string GetApplicationMessage(Message message) { return message.ToString(); }
		/// <summary>
		/// Running the action synchronously means its work has finished when the call returns, so
		/// tests can check the results right away.
		/// </summary>
		public override void ExecuteOnNewThread<T>(Action<T> action, T state) { action(state); }
		public override void ShowNetworkActivityIndicator() { }
		public override void HideNetworkActivityIndicator() { }
		public override string SaveInspectionImage(byte[] pictureData) { throw new NotSupportedException(); }
		public override byte[] GetInspectionImageData(string path) { throw new NotSupportedException(); }
		public override void DeleteInspectionImage(string path) { throw new NotSupportedException(); }

		public void Dispose()
		{
			// The recursive delete removes the database files together with the folder.
			Directory.Delete(folder, true);
		}
	}
}
