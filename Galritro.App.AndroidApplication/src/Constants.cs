/*
 * Holds the name of a preferences file and the string keys for the values saved in it: sign-in
 * details, a device identifier, six feature permissions and an access token. Each key is a
 * distinct lower-case string.
 */
namespace Galritro.App.AndroidApplication
{
	public static class Constants
	{
		public const string PreferencesFile = "GalritroPreferences";
		public const string PreferencesUsername = "username";
		public const string PreferencesFullname = "fullname";
		public const string PreferencesPassword = "password";
		public const string PreferencesDomain = "domain";
		public const string PreferencesDeviceIdentifier = "deviceidentifier";
		/// <summary>
		/// The six permission keys share one pattern: the feature name in lower case followed by
		/// "permission".
		/// </summary>
		public const string PreferencesPhotoPermission = "photopermission";
		public const string PreferencesInspectionPermission = "inspectionpermission";
		public const string PreferencesTimeRegistrationPermission = "timeregistrationpermission";
		public const string PreferencesItemRegistrationPermission = "itemregistrationpermission";
		public const string PreferencesOrderItemsPermission = "orderitemspermission";
		public const string PreferencesProductInformationPermission = "productinformationpermission";
		public const string PreferencesAccessToken = "accesstoken";
	}
}
