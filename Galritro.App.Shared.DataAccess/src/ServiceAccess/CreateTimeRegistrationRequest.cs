/*
 * Request body for sending a time registration, copied from a Registration. It holds the
 * registration ids, the object it applies to, travel and work start and end times, the break,
 * calamity and confirmation flags, and activity and location ids.
 */
using System;
using System.Runtime.CompilerServices;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using SQLite;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateTimeRegistrationRequest {
		public CreateTimeRegistrationRequest () {
		}

		public string RegistrationId { get; set; }
		public string RegistrationTypeId { get; set; }

		/// <summary>
		/// Carries the SQLite ForeignKey attribute naming WorkOrderObject; the value is filled from
		/// the registration's inspection object.
		/// </summary>
		[ForeignKey (typeof(WorkOrderObject))]
		public string ObjectId { get; set; }

		public DateTime RegistrationDate { get; set; }
		public DateTime StartTravelToWork { get; set; }
		public DateTime StartWork { get; set; }
		public DateTime EndWork { get; set; }
		/// <summary>
		/// Copied as the registration's string value, without parsing.
		/// </summary>
		public string Break { get; set; }
		public Boolean Calamity { get; set; }
		public Boolean DayConfirmed { get; set; }
		public string ActivityId { get; set; }
		public string LocationId { get; set; }

		/// <summary>
		/// Throws through ArgumentHelper when the registration or its type id is null. A missing
		/// inspection object, activity or location is sent as an empty string, not null.
		/// </summary>
		public static CreateTimeRegistrationRequest FromRegistration (Registration registration) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("registration", registration);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("registration.RegistrationDate", registration.RegistrationDate);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("registration.RegistrationTypeId", registration.RegistrationTypeId);

			var createTimeRegistrationRequest = new CreateTimeRegistrationRequest ();
			createTimeRegistrationRequest.RegistrationId = registration.ExternalId;
			createTimeRegistrationRequest.RegistrationTypeId = registration.RegistrationTypeId;
			createTimeRegistrationRequest.ObjectId = registration.InspectionObject == null ? string.Empty : registration.InspectionObject.ExternalId;
			createTimeRegistrationRequest.RegistrationDate = registration.RegistrationDate;
			createTimeRegistrationRequest.StartTravelToWork = registration.StartTravelToWork;
			createTimeRegistrationRequest.StartWork = registration.StartWork;
			createTimeRegistrationRequest.EndWork = registration.EndWork;
			createTimeRegistrationRequest.Break = registration.Break;
			createTimeRegistrationRequest.Calamity = registration.Calamity;
			// DayConfirmed takes the registration's IsConfirmed flag.
			createTimeRegistrationRequest.DayConfirmed = registration.IsConfirmed;
			createTimeRegistrationRequest.ActivityId = registration.Activity != null ? registration.Activity.ExternalId : string.Empty;
			createTimeRegistrationRequest.LocationId = registration.ActivityLocation != null ? registration.ActivityLocation.ExternalId : string.Empty;

			return createTimeRegistrationRequest;
		}
	}
}
