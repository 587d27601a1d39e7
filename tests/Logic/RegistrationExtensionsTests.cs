/*
 * Checks the Registration extension methods on registrations of a single day; At sets only the
 * date and the start of travel, at a given hour and minute.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.Logic
{
	public class RegistrationExtensionsTests
	{
		private static readonly DateTime Day = new DateTime(2025, 3, 3);

		private static Registration At(int hour, int minute = 0)
		{
			return new Registration { RegistrationDate = Day, StartTravelToWork = Day.AddHours(hour).AddMinutes(minute) };
		}

		[Fact]
		public void CompleteRegistrationsEndsEachRegistrationWhereTheNextStarts()
		{
			var first = At(7);
			var second = At(10);
			var last = At(13);
			second.EndWork = last.StartTravelToWork;
			last.EndWork = Day.AddHours(16);

			// The list is passed out of order, and the result comes back sorted by start of
			// travel. Only a registration without an end gets one, the next registration's start,
			// and is marked dirty. So first ends at 10:00, while second keeps its 13:00 and stays
			// clean, and last keeps 16:00.
			var completed = new List<Registration> { last, first, second }.CompleteRegistrations();

			Assert.Equal(new[] { first, second, last }, completed);
			Assert.Equal(second.StartTravelToWork, first.EndWork);
			Assert.True(first.IsDirty);
			Assert.False(second.IsDirty);
			Assert.Equal(Day.AddHours(16), last.EndWork);
			Assert.False(last.IsDirty);
		}

		/// <summary>
		/// External ids "1" and "11" count as work hours, "2" as illness, "13" as time off and "7"
		/// as other special leave. Each id passes exactly one of the four checks.
		/// </summary>
		[Theory]
		[InlineData("1", true, false, false, false)]
		[InlineData("11", true, false, false, false)]
		[InlineData("2", false, true, false, false)]
		[InlineData("13", false, false, true, false)]
		[InlineData("7", false, false, false, true)]
		public void RegistrationTypeChecksFollowTheExternalId(string externalId, bool workHours, bool illness, bool timeOff, bool otherSpecialLeave)
		{
			var registration = new Registration { RegistrationType = new RegistrationType { ExternalId = externalId } };

			Assert.Equal(workHours, registration.IsWorkHoursRegistration());
			Assert.Equal(illness, registration.IsIllnessRegistration());
			Assert.Equal(timeOff, registration.IsTimeOffRegistration());
			Assert.Equal(otherSpecialLeave, registration.IsOtherSpecialLeaveRegistration());
		}

		[Fact]
		public void IsLastRegistrationGoesByStartTimeAndNeedsTheRegistrationInTheList()
		{
			var first = At(7);
			var last = At(13);
			var registrations = new List<Registration> { last, first };

			Assert.True(last.IsLastRegistration(registrations));
			Assert.False(first.IsLastRegistration(registrations));
			// A registration at 15:00 starts later than both, but it is not in the list, so it is
			// not the last.
			Assert.False(At(15).IsLastRegistration(registrations));
		}
	}
}
