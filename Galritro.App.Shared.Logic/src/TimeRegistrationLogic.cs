using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// Time registration logic: the registrations of a day, checked against each other and against the contract
	/// (week and day schedules), stored in the time registration database and sent to the service.
	/// </summary>
	public class TimeRegistrationLogic : LogicBase
	{
		/// <summary>
		/// The Dutch day names, as DaySchedule.DayOfWeek holds them, indexed by DayOfWeek (Sunday first).
		/// </summary>
		private static readonly string[] DutchDaysOfWeek = { "zondag", "maandag", "dinsdag", "woensdag", "donderdag", "vrijdag", "zaterdag" };

		/// <summary>
		/// Registration types that are not a special leave: work "1", calamity "11", illness "2" and time off "13".
		/// </summary>
		private static readonly string[] NoSpecialLeaveTypeIds = { "1", "11", "2", "13" };

		private TimeRegistrationClient timeRegistrationClient;
		private TimeRegistrationSynchronizationLogic timeRegistrationSynchronizationLogic;

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeRegistrationLogic"/> class for the current user.
		/// </summary>
		public TimeRegistrationLogic(BaseAppConfiguration configuration)
			: base(configuration)
		{
			// Both collaborators are bound to the user who is current at construction.
			this.timeRegistrationClient = new TimeRegistrationClient(SecuritySession.CurrentUser, configuration);
			this.timeRegistrationSynchronizationLogic = new TimeRegistrationSynchronizationLogic(configuration);
		}

		#region Session

		/// <summary>
		/// The setter does more than store: it calls RegistrationSession.InitializeRegistration,
		/// and the value is held there, not in a field of this class.
		/// </summary>
		public Registration ActiveRegistration
		{
			get { return RegistrationSession.ActiveRegistration; }
			set { RegistrationSession.InitializeRegistration(value); }
		}

		public Order ActiveItemRegistration
		{
			get { return RegistrationSession.ActiveItemRegistration; }
			set { RegistrationSession.InitializeItemRegistration(value); }
		}

		#endregion

		#region Contract

		/// <summary>
		/// Gets the week schedule that holds the date, with its day schedules, or null.
		/// </summary>
		public WeekSchedule GetWeekScheduleByDate(DateTime date)
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				// Both ends are inclusive and compared by date only. If week schedules overlap,
				// the first one the store returns wins.
				var weekSchedule = dataContext.WeekSchedules.FirstOrDefault(w => w.StartDate.Date <= date.Date && date.Date <= w.EndDate.Date);
				if (weekSchedule != null)
				{
					// DaySchedule.WeekScheduleId holds the Guid as a string, so it must use the
					// same ToString format as NewRegistration uses.
					var weekScheduleId = weekSchedule.InternalId.ToString();
					weekSchedule.DaySchedules = dataContext.DaySchedules.Where(d => d.WeekScheduleId == weekScheduleId).ToList();
				}
				return weekSchedule;
			}
		}

		/// <summary>
		/// Puts the week schedule and day schedule of the date in the session. False when no contract is known for the date.
		/// </summary>
		public bool SetWeekScheduleByDate(DateTime date)
		{
			var weekSchedule = GetWeekScheduleByDate(date);
			// A null week schedule and a null day schedule are stored too, so schedules from a
			// previously chosen date do not linger.
			RegistrationSession.InitializeWeekSchedule(weekSchedule);
			RegistrationSession.InitializeDaySchedule(GetCurrentDaySchedule(date, weekSchedule));
			return weekSchedule != null;
		}

		public DaySchedule GetCurrentDaySchedule(DateTime date, WeekSchedule weekSchedule)
		{
			return GetDayScheduleByDateWithDutchDayOfWeek(date, weekSchedule);
		}

		/// <summary>
		/// Gets the day schedule of the week schedule for the day of the week of the date (the Dutch day name), or null.
		/// </summary>
		public DaySchedule GetDayScheduleByDateWithDutchDayOfWeek(DateTime date, WeekSchedule weekSchedule)
		{
			if (weekSchedule == null || weekSchedule.DaySchedules == null)
			{
				return null;
			}
			// (int)DayOfWeek runs 0..6 from Sunday, so Tuesday (2) maps to "dinsdag". The match
			// ignores case, so "Dinsdag" is also found.
			var dayOfWeek = DutchDaysOfWeek[(int)date.DayOfWeek];
			return weekSchedule.DaySchedules.FirstOrDefault(d => dayOfWeek.Equals(d.DayOfWeek, StringComparison.OrdinalIgnoreCase));
		}

		public bool IsActiveRegistrationOnContractDay()
		{
			var daySchedule = GetDaySchedule(ActiveRegistration);
			// A day whose schedule has a zero GrandTotal does not count as a contract day.
			return daySchedule != null && daySchedule.GrandTotal > TimeSpan.Zero;
		}

		/// <summary>
		/// A work registration that starts outside the contract hours of its day is a calamity (storingsdienst).
		/// </summary>
		public bool DetermineActiveRegistrationCalamity()
		{
			var registration = ActiveRegistration;
			var daySchedule = GetDaySchedule(registration);
			var startWork = registration.StartWork.TimeOfDay;
			// No schedule means calamity. The contract start itself is inside the hours, but the
			// end is not: with contract 08:00–16:30, a 16:30 start is a calamity and an 08:00
			// start is not.
			return daySchedule == null || startWork < daySchedule.StartWork.TimeOfDay || startWork >= daySchedule.EndWork.TimeOfDay;
		}

		/// <summary>
		/// Sets the end of work to the end of the contract hours of the day, never before the start of work.
		/// </summary>
		public void CalculateEndWorkByContract(Registration registration)
		{
			SetEndWorkByContract(GetDaySchedule(registration), registration);
		}

		public void CalculateEndWorkByContract(bool isLastOrOnlyRegistrationToday, DaySchedule daySchedule, Registration registration)
		{
			if (isLastOrOnlyRegistrationToday)
			{
				// Registrations that are not the last of the day keep their EndWork.
				SetEndWorkByContract(daySchedule, registration);
			}
		}

		public void SetActiveRegistrationEndTimeByContract()
		{
			CalculateEndWorkByContract(ActiveRegistration);
		}

		private DaySchedule GetDaySchedule(Registration registration)
		{
			return GetCurrentDaySchedule(registration.RegistrationDate, GetWeekScheduleByDate(registration.RegistrationDate));
		}

		private void SetEndWorkByContract(DaySchedule daySchedule, Registration registration)
		{
			if (daySchedule != null)
			{
				// The schedule's time of day is put on the registration's date; only the time part
				// of daySchedule.EndWork is used.
				registration.EndWork = registration.RegistrationDate.Date + daySchedule.EndWork.TimeOfDay;
			}
			// This clamp also applies without a schedule. With a contract end of 16:00 and a start
			// of 18:00, EndWork becomes 18:00, a zero-length registration.
			if (registration.EndWork < registration.StartWork)
			{
				registration.EndWork = registration.StartWork;
			}
		}

		#endregion

		#region Registrations

		public bool IsWithinThreeDaysOrToday(DateTime date)
		{
			// Today and the three previous days pass, four days in all; future dates fail.
			return date.Date <= DateTime.Today && date.Date >= DateTime.Today.AddDays(-3);
		}

		/// <summary>
		/// Loads the registrations of the date, in order, as the current registrations of the session.
		/// </summary>
		public List<Registration> InitializeCurrentRegistrations(DateTime date)
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				var registrations = GetRegistrationsByDate(dataContext, date);
				RegistrationSession.InitializeRegistrations(registrations);
				return registrations;
			}
		}

		/// <summary>
		/// The registrations of past days that have not been confirmed (closed).
		/// </summary>
		public List<Registration> HasUnconfirmedRegistrations()
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				// Today is excluded. A past day counts as confirmed as soon as any one of its
				// registrations is confirmed, and then none of its registrations is returned.
				var registrations = dataContext.Registrations.Where(r => r.RegistrationDate.Date < DateTime.Today).ToList();
				var confirmedDates = registrations.Where(r => r.IsConfirmed).Select(r => r.RegistrationDate.Date).ToList();
				return registrations.Where(r => !confirmedDates.Contains(r.RegistrationDate.Date)).ToList();
			}
		}

		public Registration GetLastUnconfirmedRegistration()
		{
			var registrations = HasUnconfirmedRegistrations();
			if (registrations.Count == 0)
			{
				return null;
			}
			var registration = registrations.GetLastRegistrationOfLastRegistrationDate();
			FillRegistrationDetails(registration);
			return registration;
		}

		public bool IsDayConfirmed(DateTime date)
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				// Uses the same rule: one confirmed registration confirms the whole day.
				return dataContext.Registrations.Any(r => r.RegistrationDate.Date == date.Date && r.IsConfirmed);
			}
		}

		/// <summary>
		/// Starts a new (work or calamity) registration on the date as the active registration.
		/// </summary>
		public void NewRegistration(DateTime date, bool calamity)
		{
			// Taken from the session, so SetWeekScheduleByDate must already have run for this
			// date.
			var weekSchedule = RegistrationSession.ActiveWeekSchedule;
			var registration = new Registration
			{
				RegistrationDate = date.Date,
				Calamity = calamity,
				WeekSchedule = weekSchedule,
				WeekScheduleId = weekSchedule != null ? weekSchedule.InternalId.ToString() : null,
				IsDirty = true
			};
			ActiveRegistration = calamity ? registration.SetRegistrationTypeIdToCalamity() : registration.SetRegistrationTypeIdToWorkHours();
			// Any item registration left from earlier work is dropped.
			ActiveItemRegistration = null;
		}

		/// <summary>
		/// Loads the registration type, activity, location and object of the registration by their ExternalIds, where it does not hold them yet.
		/// </summary>
		public void FillRegistrationDetails(Registration registration)
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				FillRegistrationDetails(dataContext, registration);
			}
		}

		public RegistrationType GetRegistrationTypeByExternalId(string externalId)
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				return dataContext.RegistrationTypes.FirstOrDefault(t => t.ExternalId == externalId);
			}
		}

		public List<RegistrationType> GetRegistrationTypesForSpecialLeaves()
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				// A type whose ExternalId is null or not in the list counts as a special leave.
				return dataContext.RegistrationTypes.Where(t => !NoSpecialLeaveTypeIds.Contains(t.ExternalId)).OrderBy(t => t.Name).ToList();
			}
		}

		public void SetActiveRegistrationType(RegistrationType registrationType)
		{
			ActiveRegistration.RegistrationType = registrationType;
			ActiveRegistration.RegistrationTypeId = registrationType.ExternalId;
		}

		public void SetActiveRegistrationTypeByExternalId(string externalId)
		{
			ActiveRegistration.RegistrationTypeId = externalId;
			// When no type matches, the id is kept and RegistrationType becomes null.
			ActiveRegistration.RegistrationType = GetRegistrationTypeByExternalId(externalId);
		}

		public bool IsActiveRegistrationEditable()
		{
			return !ActiveRegistration.IsConfirmed && IsWithinThreeDaysOrToday(ActiveRegistration.RegistrationDate);
		}

		/// <summary>
		/// The end of work of a registration is the start of the next one; it is shown once it is known that way,
		/// and for a confirmed or calamity registration.
		/// </summary>
		public bool IsActiveRegistrationEndTimeVisible()
		{
			var registration = ActiveRegistration;
			return registration.IsConfirmed || registration.Calamity || !IsLastOrNewRegistration(registration);
		}

		public bool IsActiveRegistrationEndTimeEditable()
		{
			return IsActiveRegistrationEditable() && (ActiveRegistration.Calamity || IsLastOrNewRegistration(ActiveRegistration));
		}

		/// <summary>
		/// The default start time: just after the start of work and break of the previous registration of the day,
		/// or the start of the contract hours.
		/// </summary>
		public DateTime GetLatestStartDateTime()
		{
			var registration = ActiveRegistration;
			var previous = GetPreviousRegistration(registration);
			if (previous != null)
			{
				// Example: a previous registration starting 09:00 with 30 minutes of breaks gives
				// 09:31.
				return previous.StartWork.AddMinutes(1) + previous.TotalBreakDuration;
			}
			var daySchedule = GetDaySchedule(registration);
			// Without a schedule this is the registration date, which is midnight for
			// registrations created by NewRegistration.
			return daySchedule != null ? registration.RegistrationDate.Date + daySchedule.StartWork.TimeOfDay : registration.RegistrationDate;
		}

		private List<Registration> GetRegistrationsByDate(TimeRegistrationDataContext dataContext, DateTime date)
		{
			// Ordered by StartTravelToWork. GetPreviousRegistration depends on this order through
			// the session list.
			var registrations = dataContext.Registrations.Where(r => r.RegistrationDate.Date == date.Date).OrderBy(r => r.StartTravelToWork).ToList();
			registrations.ForEach(r => FillRegistrationDetails(dataContext, r));
			return registrations;
		}

		private void FillRegistrationDetails(TimeRegistrationDataContext dataContext, Registration registration)
		{
			// The type is always reloaded; activity, location and object are loaded only when
			// missing.
			registration.RegistrationType = dataContext.RegistrationTypes.FirstOrDefault(t => t.ExternalId == registration.RegistrationTypeId);
			if (registration.Activity == null)
			{
				registration.Activity = dataContext.Activities.FirstOrDefault(a => a.ExternalId == registration.ActivityId);
			}
			if (registration.ActivityLocation == null)
			{
				registration.ActivityLocation = dataContext.ActivityLocations.FirstOrDefault(l => l.ExternalId == registration.ActivityLocationId);
			}
			if (registration.InspectionObject == null)
			{
				var inspectionObject = string.IsNullOrEmpty(registration.InspectionObjectId) ? null : dataContext.InspectionObjects.FirstOrDefault(o => o.ExternalId == registration.InspectionObjectId);
				registration.InspectionObject = inspectionObject != null ? dataContext.GetInspectionObjectChain(inspectionObject.InternalId) : null;
			}
		}

		private bool IsLastOrNewRegistration(Registration registration)
		{
			var currentRegistrations = RegistrationSession.CurrentRegistrations;
			// A registration not in the session, or no session list at all, counts as last.
			// Calamities are left out when deciding which registration is last.
			return currentRegistrations == null || !currentRegistrations.Exists(r => r.Id == registration.Id)
				|| registration.IsLastRegistration(currentRegistrations.Where(r => !r.Calamity).ToList());
		}

		/// <summary>
		/// The registration before the given one on its day; for a new registration the last one of the day.
		/// </summary>
		private Registration GetPreviousRegistration(Registration registration)
		{
			var dayRegistrations = (RegistrationSession.CurrentRegistrations ?? new List<Registration>())
				.Where(r => r.RegistrationDate.Date == registration.RegistrationDate.Date).ToList();
			var index = dayRegistrations.FindIndex(r => r.Id == registration.Id);
			if (index < 0)
			{
				// An id not found in that day's registrations (a new registration) gets the day's
				// last one; the first registration has no predecessor.
				return dayRegistrations.LastOrDefault();
			}
			return index > 0 ? dayRegistrations[index - 1] : null;
		}

		#endregion

		#region Time order checks

		public bool IsEndWorkAfterStartWork(Registration registration)
		{
			// Strict comparisons here and below, so equal times fail the check.
			return registration.EndWork > registration.StartWork;
		}

		public bool isStartWorkAfterStartTravelToWork(Registration registration)
		{
			return registration.StartWork > registration.StartTravelToWork;
		}

		public bool IsStartTravelAfterStartWorkPreviousRegistration(Registration registration)
		{
			var previous = GetPreviousRegistration(registration);
			return previous == null || registration.StartTravelToWork > previous.StartWork;
		}

		public bool IsStartWorkAfterStartWorkPreviousRegistration(Registration registration)
		{
			var previous = GetPreviousRegistration(registration);
			return previous == null || registration.StartWork > previous.StartWork;
		}

		#endregion

		#region Day sums (work hours registrations with an end of work)

		public TimeSpan CalculateSumOfTotalWorkHours(List<Registration> registrations)
		{
			// Gross minus breaks. Example: 08:00–16:30 with a 30-minute break gives 8:30 gross and
			// 8:00 net.
			return CalculateSumOfGrandTotals(registrations) - CalculateSumOfTotalBreaks(registrations);
		}

		public TimeSpan CalculateSumOfTotalBreaks(List<Registration> registrations)
		{
			return Sum(registrations, r => r.TotalBreakDuration);
		}

		public TimeSpan CalculateSumOfGrandTotals(List<Registration> registrations)
		{
			return Sum(registrations, r => r.EndWork - r.StartWork);
		}

		private static TimeSpan Sum(List<Registration> registrations, Func<Registration, TimeSpan> value)
		{
			// Only work-hours registrations with a positive duration count; others contribute
			// nothing, their breaks included.
			return registrations.Where(r => r.IsWorkHoursRegistration() && r.EndWork > r.StartWork)
				.Aggregate(TimeSpan.Zero, (sum, r) => sum + value(r));
		}

		#endregion

		#region Storing and sending

		/// <summary>
		/// Stores the active registration, completes the registrations of its day (each ends where the next starts;
		/// a calamity keeps its own end), optionally confirms the day, and optionally sends the changed registrations
		/// of the day with the customer, project and object they need.
		/// </summary>
		public void SaveAndSendRegistrationTree(bool confirmDay, bool send)
		{
			var registration = ActiveRegistration;
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				registration.IsDirty = true;
				// The ids are derived from the object references before the insert, so the stored
				// row matches; a null reference clears its id.
				registration.InspectionObjectId = registration.InspectionObject != null ? registration.InspectionObject.ExternalId : null;
				registration.ActivityId = registration.Activity != null ? registration.Activity.ExternalId : null;
				registration.ActivityLocationId = registration.ActivityLocation != null ? registration.ActivityLocation.ExternalId : null;
				dataContext.InsertOrUpdateMappedObject(registration);

				// The day's registrations, with the active one as it is in memory.
				var registrations = GetRegistrationsByDate(dataContext, registration.RegistrationDate);
				// The reloaded copy is replaced by the in-memory instance so that completion
				// changes the object the session holds. The registration was just stored under
				// this date, so FindIndex finds it.
				registrations[registrations.FindIndex(r => r.Id == registration.Id)] = registration;
				// ToList copies the list, not the registrations, so completion writes through.
				// Calamities are left out and keep their own end.
				registrations.Where(r => !r.Calamity).ToList().CompleteRegistrations();

				foreach (var dayRegistration in registrations)
				{
					if (confirmDay)
					{
						// Confirming marks every registration of the day dirty, so all of them are
						// rewritten and sent.
						dayRegistration.IsConfirmed = true;
						dayRegistration.IsDirty = true;
					}
					if (dayRegistration.IsDirty)
					{
						dataContext.UpdateMappedObject(dayRegistration);
					}
				}

				if (send)
				{
					// Sending happens after the local writes. SendRegistrations clears IsDirty one
					// registration at a time.
					SendRegistrations(dataContext, registrations.Where(r => r.IsDirty).ToList());
				}
			}
		}

		public void SendDirtyRegistrations()
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				var registrations = dataContext.Registrations.Where(r => r.IsDirty).ToList();
				registrations.ForEach(r => FillRegistrationDetails(dataContext, r));
				SendRegistrations(dataContext, registrations);
			}
		}

		public void SendDirtyLicensePlates()
		{
			using (var dataContext = new TimeRegistrationDataContext(Configuration))
			{
				// Materialized before the loop, so updating rows does not disturb the query. A
				// plate the client rejects stays dirty for the next call.
				foreach (var licensePlate in dataContext.LicensePlates.Where(lp => lp.IsDirty).ToList())
				{
					if (timeRegistrationClient.PersistLicensePlate(licensePlate))
					{
						licensePlate.IsDirty = false;
						dataContext.UpdateMappedObject(licensePlate);
					}
				}
			}
		}

		private void SendRegistrations(TimeRegistrationDataContext dataContext, List<Registration> registrations)
		{
			foreach (var registration in registrations)
			{
				if (registration.InspectionObject != null)
				{
					// The object tree is synchronized before the registration that refers to it is
					// sent.
					timeRegistrationSynchronizationLogic.AssureWorkOrderObjectTreeIsInSync(dataContext, registration.InspectionObject);
				}
				// IsDirty is cleared without looking at the returned id. An exception ends the
				// loop, and registrations handled before it stay stored as not dirty.
				registration.ExternalId = timeRegistrationClient.PersistRegistration(registration);
				registration.IsDirty = false;
				dataContext.UpdateMappedObject(registration);
			}
		}

		#endregion
	}
}
