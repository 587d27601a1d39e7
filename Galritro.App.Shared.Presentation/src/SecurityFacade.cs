/*
 * Static entry point to the security session. It restores a session from the credentials and
 * permissions saved in the app configuration, reports whether a user is logged in, and ends the
 * session on logout, raising UserLoggedOut afterwards.
 */
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using System;

namespace Galritro.App.Shared.Presentation
{
    public static class SecurityFacade
    {
        public static event EventHandler UserLoggedOut;

        /// <summary>
        /// Any exception while restoring yields false instead of propagating, and Continue runs
        /// only after a successful restore. The argument check sits outside the try, so whatever it
        /// raises is not turned into false.
        /// </summary>
        public static bool InitializeSecurityContext(BaseAppConfiguration configuration)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("configuration", configuration);

            bool result = false;

            try
            {
                result = SecuritySession.InitializeFromPreviousSession(configuration.LastLoggedInDomain, configuration.LastLoggedInUser,
                configuration.LastLoggedInPassword, configuration.LastUserHasPhotoPermission, configuration.LastUserHasInspectionPermission,
                configuration.LastUserHasTimeRegistrationPermission, configuration.LastUserHasItemRegistrationPermission, configuration.LastUserHasOrderItemsPermission,
                configuration.LastUserHasProductInformationPermission, configuration.LastLoggedInFullName);
                if (result == true)
                {
                    SecuritySession.Continue();
				}
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static bool IsUserLoggedIn()
        {
            return SecuritySession.IsUserLoggedIn();
        }

        /// <summary>
        /// Clears the stored password, full name and inspection permission while keeping the other
        /// stored fields. A null configuration skips that step, but the session still ends and the
        /// event still fires.
        /// </summary>
        public static void Logout(BaseAppConfiguration configuration)
        {
            if (configuration != null)
            {
                configuration.LastLoggedInPassword = string.Empty;
                configuration.LastLoggedInFullName = string.Empty;
                configuration.LastUserHasInspectionPermission = false;
            }

            SecuritySession.End();

            if (SecurityFacade.UserLoggedOut != null)
            {
                // Raised with a null sender and null event arguments.
                SecurityFacade.UserLoggedOut(null, null);
            }
        }
    }
}
