/*
 * Declares, as abstract members, what the shared code needs from the platform: database and data
 * paths, the domain, user, password, full name and permission flags of the last login, a device
 * identifier, message texts, threading and a network activity indicator, and storage of inspection
 * images by path.
 */
using System;

namespace Galritro.App.Shared.Utility
{
	/// <summary>
	/// The configuration of the application; every platform supplies its own implementation.
	/// </summary>
	public abstract class BaseAppConfiguration
	{
		#region Paths

		public abstract string DatabasePath { get; }

		public abstract string TimeRegistrationDatabasePath { get; }

		public abstract string OrderDatabasePath { get; }

		public abstract string LocalDataPath { get; }

		#endregion

		#region Last logged in user

		public abstract string LastLoggedInDomain { get; set; }

		public abstract string LastLoggedInUser { get; set; }

		public abstract string LastLoggedInPassword { get; set; }

		public abstract string LastLoggedInFullName { get; set; }

		public abstract bool LastUserHasPhotoPermission { get; set; }

		public abstract bool LastUserHasInspectionPermission { get; set; }

		public abstract bool LastUserHasTimeRegistrationPermission { get; set; }

		public abstract bool LastUserHasItemRegistrationPermission { get; set; }

		public abstract bool LastUserHasOrderItemsPermission { get; set; }

		public abstract bool LastUserHasProductInformationPermission { get; set; }

		#endregion

		#region Device

		public abstract string UniqueDeviceIdentifier { get; }

		public abstract string GetApplicationMessage(Message message);

		/// <summary>
		/// The state is handed to the action as its argument; an override decides how the new
		/// thread is made.
		/// </summary>
		public abstract void ExecuteOnNewThread<T>(Action<T> action, T state);

		public abstract void ShowNetworkActivityIndicator();

		public abstract void HideNetworkActivityIndicator();

		#endregion

		#region Inspection images

		/// <summary>
		/// Stores the image data and returns the path it was stored at.
		/// </summary>
		public abstract string SaveInspectionImage(byte[] pictureData);

		/// <summary>
		/// Takes a path such as SaveInspectionImage returns, tying the three image members
		/// together.
		/// </summary>
		public abstract byte[] GetInspectionImageData(string path);

		public abstract void DeleteInspectionImage(string path);

		#endregion
	}
}
