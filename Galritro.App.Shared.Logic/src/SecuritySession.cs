/*
 * Holds the signed-in user and the time of the last activity as static state for the whole app.
 * Initialize sets both and raises SessionContextChanged with null sender and arguments.
 * InitializeFromPreviousSession rebuilds a User from saved values. Continue refreshes the activity
 * time and requires a signed-in user. End clears the user and sets the activity time to
 * DateTime.MinValue.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Logic
{
	public static class SecuritySession
	{
		public static User CurrentUser { get; private set; }
		public static DateTime LastActivity { get; private set; }
		public static event EventHandler SessionContextChanged;



		public static bool InitializeFromPreviousSession(string domain, string username, string password,
			bool hasPhotoPermission, bool hasInspectionPermission, bool hasTimeRegistrationPermission,
			bool hasItemRegistrationPermission, bool hasOrderItemsPermission, bool hasProductInformationPermission, 
			string fullName)
		{
			// Whitespace-only values count as missing. When any credential is missing, nothing
			// changes, no event fires, and the result is false.
			bool retval = !string.IsNullOrWhiteSpace(domain) && !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password);
			if(retval)
			{
				User user =  new User(){
					Domain = domain,
					HasPhotoPermission = hasPhotoPermission,
					HasInspectionPermission = hasInspectionPermission,
					HasTimeRegistrationPermission = hasTimeRegistrationPermission,
					HasItemRegistrationPermission = hasItemRegistrationPermission,
					HasOrderItemsPermission = hasOrderItemsPermission,
					HasProductInformationPermission = hasProductInformationPermission,
					Password = password,
					Username = username,
					FullName = fullName
				};
				Initialize(user);
			}
			return retval;
		}

		/// <summary>
		/// Initialize the session with the specified user object.
		/// </summary>
		public static void Initialize(User user)
		{
			CurrentUser = user;
			LastActivity = DateTime.Now;

			// Handlers are invoked with null sender and null arguments, so they must read
			// CurrentUser themselves.
			if (SessionContextChanged != null) 
				SessionContextChanged (null, null);
		}

		public static bool IsUserLoggedIn()
		{
			return CurrentUser != null;
		}

		/// <summary>
		/// Continue the session.
		/// </summary>
		public static void Continue()
		{
			// Throws SecurityException when no user is signed in, including after End.
			if (!IsUserLoggedIn()) { throw new SecurityException("There is no user logged on at this moment or the current session is expired."); }
			LastActivity = DateTime.Now;
		}

		/// <summary>
		/// End the current session (reset to null).
		/// </summary>
		public static void End()
		{
			CurrentUser = null;
			LastActivity = DateTime.MinValue;
		}
	}
}
