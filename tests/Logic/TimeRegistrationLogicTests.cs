/*
 * Checks TimeRegistrationLogic against a seeded week schedule and the static RegistrationSession.
 * It covers time order within a registration and against the previous one of the day, the day's
 * sums, calamity and contract-day checks, end of work by contract, and saving with confirmation.
 * The constructor writes the schedule and registration types through a context, initialises the
 * security session and clears the registration session. Dispose clears the session again, so no
 * test sees another's registrations. The collection attribute keeps these tests from running in
 * parallel with others in the same collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.Logic
{
	/// <summary>
	/// TimeRegistrationLogic on a time registration database with a week schedule of 3 to 9 March 2025:
	/// Monday to Friday 07:30-16:00 with a break of 30 minutes, no contract in the weekend.
	/// </summary>
	[Collection("RegistrationSession")]
	public sealed class TimeRegistrationLogicTests : IDisposable
	{
		private static readonly DateTime Monday = new DateTime(2025, 3, 3);
		private static readonly DateTime Saturday = new DateTime(2025, 3, 8);

		private readonly TestConfiguration configuration = new TestConfiguration();
		private readonly TimeRegistrationLogic logic;

		public TimeRegistrationLogicTests()
		{
			using (var context = new TimeRegistrationDataContext(configuration))
			{
				// The week schedule runs Monday to Sunday, but only the five weekdays, named in
				// Dutch, get a day schedule, so Saturday has no contract.
				var weekSchedule = new WeekSchedule { StartDate = Monday, EndDate = Monday.AddDays(6) };
				context.InsertMappedObject(weekSchedule);
				foreach (var day in new[] { "maandag", "dinsdag", "woensdag", "donderdag", "vrijdag" })
				{
					// The day schedules are dated today, yet the tests expect Monday-based ends
					// such as 16:00, so only their time of day is expected to matter.
					context.InsertMappedObject(new DaySchedule { Id = Guid.NewGuid(), WeekScheduleId = weekSchedule.InternalId.ToString(), DayOfWeek = day, StartWork = DateTime.Today.AddHours(7.5), EndWork = DateTime.Today.AddHours(16), BreakDuration = 30 });
				}
				foreach (var type in new[] { "1", "2", "11", "13" })
				{
					// Types "1", "2", "11" and "13" are the external ids the tests give their
					// registrations.
					context.InsertMappedObject(new RegistrationType { ExternalId = type, Name = "Type " + type });
				}
			}
			SecuritySession.Initialize(new User { Domain = "localhost", Username = "test", Password = "test" });
			logic = new TimeRegistrationLogic(configuration);
			RegistrationSession.Reset();
			RegistrationSession.InitializeRegistrations(null);
		}

		public void Dispose()
		{
			RegistrationSession.Reset();
			RegistrationSession.InitializeRegistrations(null);
			configuration.Dispose();
		}

		/// <summary>
		/// Times are hours after midnight of the given day. An endWork of 0 leaves EndWork at
		/// DateTime.MinValue, the form an open registration takes in these tests.
		/// </summary>
		private static Registration Registration(DateTime day, double startTravel, double startWork, double endWork = 0, string type = "1", bool calamity = false)
		{
			return new Registration
			{
				RegistrationDate = day,
				StartTravelToWork = day.AddHours(startTravel),
				StartWork = day.AddHours(startWork),
				EndWork = endWork > 0 ? day.AddHours(endWork) : DateTime.MinValue,
				Break = "0",
				RegistrationTypeId = type,
				RegistrationType = new RegistrationType { ExternalId = type },
				Calamity = calamity
			};
		}

		[Fact]
		public void TimeOrderWithinARegistration()
		{
			var registration = Registration(Monday, 7, 7);
			// Both checks are strict: a start of work equal to the start of travel fails, and so
			// does the unset end.
			Assert.False(logic.isStartWorkAfterStartTravelToWork(registration));
			Assert.False(logic.IsEndWorkAfterStartWork(registration));

			registration.StartWork = Monday.AddHours(7.5);
			registration.EndWork = Monday.AddHours(8);
			Assert.True(logic.isStartWorkAfterStartTravelToWork(registration));
			Assert.True(logic.IsEndWorkAfterStartWork(registration));
		}

		[Fact]
		public void TimeOrderAgainstThePreviousRegistrationOfTheDay()
		{
			var first = Registration(Monday, 7, 7.5);
			var second = Registration(Monday, 12, 12.25);
			// The session holds two Monday registrations and one on Tuesday, and the Tuesday one
			// must be ignored for Monday checks.
			RegistrationSession.InitializeRegistrations(new List<Registration> { first, second, Registration(Monday.AddDays(1), 13, 13.5) });

			// A new registration follows the last one of its day (not the one of the next day).
			var added = Registration(Monday, 12.25, 12.25);
			// The added registration starts exactly at 12:15, the second's start of work, so equal
			// times fail while 12:30 passes.
			Assert.False(logic.IsStartTravelAfterStartWorkPreviousRegistration(added));
			Assert.False(logic.IsStartWorkAfterStartWorkPreviousRegistration(added));
			added.StartTravelToWork = added.StartWork = Monday.AddHours(12.5);
			Assert.True(logic.IsStartTravelAfterStartWorkPreviousRegistration(added));
			Assert.True(logic.IsStartWorkAfterStartWorkPreviousRegistration(added));

			// An edited registration is checked against the one before it; the first one has none.
			second.StartTravelToWork = second.StartWork = Monday.AddHours(7.25);
			// Moved to 07:15, the second starts before the first's start of work at 07:30. The
			// first, moved to 05:00, has no predecessor and passes.
			Assert.False(logic.IsStartTravelAfterStartWorkPreviousRegistration(second));
			Assert.False(logic.IsStartWorkAfterStartWorkPreviousRegistration(second));
			first.StartTravelToWork = first.StartWork = Monday.AddHours(5);
			Assert.True(logic.IsStartTravelAfterStartWorkPreviousRegistration(first));
			Assert.True(logic.IsStartWorkAfterStartWorkPreviousRegistration(first));
		}

		[Fact]
		public void DaySumsCountCompletedWorkHoursRegistrationsOnly()
		{
			var morning = Registration(Monday, 7, 7.5, 12);
			morning.Break = "30";
			var open = Registration(Monday, 12, 12.5);
			open.Break = "15";
			var registrations = new List<Registration>
			{
				morning,
				open,
				Registration(Monday, 13, 13, 16, "2"),
				Registration(Monday, 20, 20, 22, "11", true)
			};

			// Only the morning (type 1, ending 12:00) and the calamity (type 11, ending 22:00)
			// count. The open registration has no end and type 2 is not work hours, so the open
			// one's 15 minutes are left out and breaks total 30 minutes. Here work hours equal the
			// grand total minus breaks: 6.5 − 0.5 = 6.
			Assert.Equal(TimeSpan.FromHours(6.5), logic.CalculateSumOfGrandTotals(registrations));
			Assert.Equal(TimeSpan.FromMinutes(30), logic.CalculateSumOfTotalBreaks(registrations));
			Assert.Equal(TimeSpan.FromHours(6), logic.CalculateSumOfTotalWorkHours(registrations));
		}

		[Theory]
		[InlineData(0, 7.5, false, true)]
		[InlineData(0, 15.9, false, true)]
		[InlineData(0, 6, true, true)]
		[InlineData(0, 16, true, true)]
		[InlineData(5, 10, true, false)]
		public void StartOutsideTheContractHoursIsACalamity(int dayOffset, double startWork, bool calamity, bool contractDay)
		{
			logic.ActiveRegistration = Registration(Monday.AddDays(dayOffset), startWork, startWork);

			Assert.Equal(calamity, logic.DetermineActiveRegistrationCalamity());
			Assert.Equal(contractDay, logic.IsActiveRegistrationOnContractDay());
		}

		[Theory]
		[InlineData(0, 12, 16)]
		[InlineData(0, 20, 20)]
		[InlineData(5, 10, 10)]
		public void EndOfWorkByContractIsTheContractEndButNeverBeforeTheStart(int dayOffset, double startWork, double expectedEnd)
		{
			var day = Monday.AddDays(dayOffset);
			var registration = Registration(day, startWork, startWork);

			logic.CalculateEndWorkByContract(registration);

			Assert.Equal(day.AddHours(expectedEnd), registration.EndWork);
		}

		[Fact]
		public void EndOfWorkByContractForTheDayScheduleOnlyForTheLastRegistration()
		{
			var daySchedule = logic.GetCurrentDaySchedule(Monday, logic.GetWeekScheduleByDate(Monday));
			var notLast = Registration(Monday, 7, 7.5, 12);
			var last = Registration(Monday, 12, 12.5);

			// With the flag false, the existing 12:00 end stays; with it true, the open last
			// registration gets the day's contract end of 16:00.
			logic.CalculateEndWorkByContract(false, daySchedule, notLast);
			logic.CalculateEndWorkByContract(true, daySchedule, last);

			Assert.Equal(Monday.AddHours(12), notLast.EndWork);
			Assert.Equal(Monday.AddHours(16), last.EndWork);
		}

		[Fact]
		public void SavingWithConfirmationCompletesAndConfirmsTheDay()
		{
			// The open morning and the calamity are stored before the afternoon is set as the
			// active registration.
			var morning = Registration(Monday, 7, 7.5);
			var calamity = Registration(Monday, 20, 20, 22, "11", true);
			using (var context = new TimeRegistrationDataContext(configuration))
			{
				context.InsertMappedObject(morning);
				context.InsertMappedObject(calamity);
			}
			var afternoon = Registration(Monday, 12, 12.5, 16);
			logic.ActiveRegistration = afternoon;

			// Saving with the first flag true is expected to complete and confirm the whole day,
			// not only the active registration.
			logic.SaveAndSendRegistrationTree(true, false);

			var stored = logic.InitializeCurrentRegistrations(Monday);
			// Stored registrations come back sorted by start. The morning gets the afternoon's
			// start of travel, 12:00, as its end, and all three are confirmed and dirty.
			Assert.Equal(new[] { morning.Id, afternoon.Id, calamity.Id }, stored.Select(r => r.Id));
			Assert.Equal(new[] { 12.0, 16, 22 }, stored.Select(r => (r.EndWork - Monday).TotalHours));
			Assert.All(stored, r => Assert.True(r.IsConfirmed && r.IsDirty));
			Assert.True(logic.IsDayConfirmed(Monday));
			// The active registration is still the same instance after the save.
			Assert.Same(afternoon, logic.ActiveRegistration);
		}
	}
}
