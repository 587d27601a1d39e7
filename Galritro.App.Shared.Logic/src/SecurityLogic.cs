/*
 * Signs a user in against the authentication service and builds a User from the returned full name
 * and module permission codes. Each Has…Permission flag is true exactly when the returned list
 * contains that flag's code. Any failure is reported to Insights as a warning and passed to
 * HandleException. AuthenticateUser then returns null unless HandleException throws.
 */
using System;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using Xamarin;
using Galritro.App.Shared.DataAccess;
using System.Collections.Generic;
using Galritro.App.Shared.DataAccess.ServiceAccess;

namespace Galritro.App.Shared.Logic
{ 
	/// <summary>
	/// Security logic.
	/// </summary>
	public class SecurityLogic : LogicBase
	{
		private AuthenticationClient authenticationClient;

		private const string PhotoPermission = "1";
		private const string InspectionPermission = "2";
		private const string TimeRegistrationPermission = "3";
		private const string ItemRegistrationPermission = "4";
		private const string ProductInformationPermission = "5";
		private const string OrderItemsPermission = "6";



		public SecurityLogic(BaseAppConfiguration configuration)
			: base(configuration) {
			this.authenticationClient = new AuthenticationClient (configuration);
		}

		public User AuthenticateUser(string domain, string username, string password)
		{
			// Each credential must be non-empty before the service is called.
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("domain", domain);
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("username", username);
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("password", password);

			User retval = null;
			try {
				string fullName = null;

				List<string> userModulePermissions = null;

				// The service fills fullName and the permission code list through out parameters,
				// and these feed the User below.
				authenticationClient.Authenticate (domain, username, password, out fullName, out userModulePermissions);

				retval = new User {
					Username = username,
					Domain = domain,
					HasPhotoPermission = userModulePermissions.Contains (PhotoPermission),
					HasInspectionPermission = userModulePermissions.Contains (InspectionPermission),
					HasTimeRegistrationPermission = userModulePermissions.Contains (TimeRegistrationPermission),
					HasItemRegistrationPermission = userModulePermissions.Contains (ItemRegistrationPermission),
					HasOrderItemsPermission = userModulePermissions.Contains (OrderItemsPermission),
					HasProductInformationPermission = userModulePermissions.Contains (ProductInformationPermission),
					Password = password,
					FullName = fullName
				};
			}
			catch(Exception ex)
			{
				// Reported as a warning, then handed to the base class handler. retval stays null,
				// so a failed sign-in returns null.
				Insights.Report (ex, Insights.Severity.Warning);
				HandleException (ex);
			}

		return retval;

		}
	}
}
