using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic
{
	public static class RegistrationExtensions
	{
		/// <summary>
		/// Completes the registrations. The EndWork of a registration is empty, but it should be the Start of
		/// the next registration.
		/// </summary>
		/// <param name="registrations">Registrations.</param>
		public static List<Registration> CompleteRegistrations(this List<Registration> registrations)
		{
			// Newest start first. This query is lazy and runs again at the return, which is fine
			// because StartTravelToWork is never changed in between.
			var orderedRegistrations = registrations.OrderByDescending(n => n.StartTravelToWork);

			//We forgot adding the EndWork Date Time. In any case, this is an artificial Endworktime, because Endwork Time will only be filled after the next start is filled.
			DateTime tmpDate = DateTime.Now;
			int i = 0;
			foreach(Registration reg in orderedRegistrations)
			{
				// The newest registration (i == 0) keeps its EndWork. Each older one ends where
				// the next newer one starts. For starts 08:00, 12:00 and 16:00, the 12:00 entry
				// ends at 16:00, the 08:00 entry ends at 12:00, and the 16:00 entry is untouched.
				if (i > 0 && reg.EndWork != tmpDate)
				{
					reg.EndWork = tmpDate;
					// IsDirty is set only when the end actually changes, so entries that are
					// already correct are not sent again.
					reg.IsDirty = true; // Indicating it has to be updated on the service as well
				}

				tmpDate = reg.StartTravelToWork;
				i++;
			}

			// Returns a new list oldest first. The caller's list keeps its order, but its items
			// have been changed in place.
			return orderedRegistrations.OrderBy(n => n.StartTravelToWork).ToList();
		}

		/// <summary>
		/// Sets the registration type identifier to work hours.
		/// </summary>
		/// <returns>The registration type identifier to work hours.</returns>
		/// <param name="registration">Registration.</param>
		public static Registration SetRegistrationTypeIdToWorkHours(this Registration registration)
		{
			// Must stay in step with the ids tested in IsWorkHoursRegistration.
			registration.RegistrationTypeId = "1"; //1 = worked hours
			return registration;
		}

		/// <summary>
		/// Sets the registration type identifier to calamity.
		/// </summary>
		/// <returns>The registration type identifier to calamity.</returns>
		/// <param name="registration">Registration.</param>
		public static Registration SetRegistrationTypeIdToCalamity(this Registration registration)
		{
			registration.RegistrationTypeId = "11"; //11 = calamity worked hours
			return registration;
		}

		/// <summary>
		/// Gets the the Last registration, of the most recent date.
		/// </summary>
		/// <returns>The the Last registration, of the most recent date.</returns>
		/// <param name="registrations">Registrations.</param>
		public static Registration GetLastRegistrationOfLastRegistrationDate(this List<Registration> registrations)
		{
			// Max throws on an empty list. Only the calendar date is compared, so time of day is
			// ignored when picking the latest day.
			var latestDate = registrations.Max(reg => reg.RegistrationDate);
			var todayRegistrations = registrations.Where(reg => reg.RegistrationDate.Date == latestDate.Date)
			                                     .OrderBy(reg => reg.StartTravelToWork)
			                                     .ToList();
			return todayRegistrations.Last();
		}

		/// <summary>
		/// Is the registration a work hours registration?
		/// Normal work hours or calamity hours. Work hours are paid normally.
		/// </summary>
		/// <returns><c>true</c> if this instance is work hours registration the specified registration; otherwise, <c>false</c>.</returns>
		/// <param name="registration">Registration.</param>
		public static bool IsWorkHoursRegistration(this Registration registration)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("registration.RegistrationType", registration.RegistrationType);

			// ExternalId must not be null, since Equals is called on it.
			return registration.RegistrationType != null ? registration.RegistrationType.ExternalId.Equals ("1") || registration.RegistrationType.ExternalId.Equals ("11") : false;
		}

		/// <summary>
		/// Is the registration an illness registration?
		/// Illness is paid as well, but should not count on the ISW registrations.
		/// </summary>
		/// <returns><c>true</c> if this instance is illness registration the specified registration; otherwise, <c>false</c>.</returns>
		/// <param name="registration">Registration.</param>
		public static bool IsIllnessRegistration(this Registration registration)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("registration.RegistrationType", registration.RegistrationType);

			return registration.RegistrationType != null ? registration.RegistrationType.ExternalId.Equals("2") : false;
		}

		/// <summary>
		/// Is the registration a time off registration?
		/// Not work hours. Cannot be mixed with worked hours, overtime is and should not be, compensated.
		/// </summary>
		/// <returns><c>true</c> if this instance is time off registration the specified registration; otherwise, <c>false</c>.</returns>
		/// <param name="registration">Registration.</param>
		public static bool IsTimeOffRegistration(this Registration registration)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("registration.RegistrationType", registration.RegistrationType);

			return registration.RegistrationType != null ? registration.RegistrationType.ExternalId.Equals("13") : false;
		}

		/// <summary>
		/// Is the registration some other special leave?
		/// Not work hours, not illness, not time off
		/// </summary>
		/// <returns><c>true</c> if this instance is other special leave registration the specified registration; otherwise, <c>false</c>.</returns>
		/// <param name="registration">Registration.</param>
		public static bool IsOtherSpecialLeaveRegistration(this Registration registration)
		{
			// Any type id other than 1, 11, 2 or 13 counts as other special leave.
			return !registration.IsWorkHoursRegistration() && !registration.IsIllnessRegistration() && !registration.IsTimeOffRegistration();
		}

		/// <summary>
		/// Determines whether this instance is the last registration in the specified list of registrations.
		/// The registrations are completed first, in case a registration during calamity is not completed. This can only
		/// happen if the current registration is the only one.
		/// </summary>
		/// <returns><c>true</c> if this instance is last registration the specified registration currentRegistrations; otherwise, <c>false</c>.</returns>
		/// <param name="registration">Registration.</param>
		/// <param name="currentRegistrations">Current registrations.</param>
		public static bool IsLastRegistration(this Registration registration, List<Registration> currentRegistrations)
		{
			var isLastRegistration = false;
			// An id that is not in the list gives false without completing anything.
			if(currentRegistrations.Exists(n => n.Id == registration.Id))
			{
				// Completing marks changed items in the caller's list as dirty. Only the local
				// variable is replaced by the sorted list.
				currentRegistrations = currentRegistrations.CompleteRegistrations();
				// After completion the last item is the one with the latest StartTravelToWork.
				isLastRegistration = currentRegistrations.Last ().Id.Equals (registration.Id);
			}

			return isLastRegistration;
		}
	}
}
