namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// The logged in user and the modules he may use.
	/// </summary>
	public class User
	{
		public User() { }

		public string Domain { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public string FullName { get; set; }

		/// <summary>
		/// Each flag grants one module on its own; any combination can be set.
		/// </summary>
		public bool HasPhotoPermission { get; set; }
		public bool HasInspectionPermission { get; set; }
		public bool HasTimeRegistrationPermission { get; set; }
		public bool HasItemRegistrationPermission { get; set; }
		public bool HasOrderItemsPermission { get; set; }
		public bool HasProductInformationPermission { get; set; }
	}
}
