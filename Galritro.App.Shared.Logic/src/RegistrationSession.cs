/*
 * Holds the registration state shared across the app in static properties that only the Initialize
 * methods and Reset write. Reset always clears the active registration and item registration; only
 * a complete reset also clears the week and day schedules. CurrentRegistrations and Finishing are
 * left untouched by either kind of Reset.
 */
using Galritro.App.Shared.Model;
using System.Collections.Generic;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// Registration session.
	/// </summary>
	public static class RegistrationSession
	{
		public static List<Registration> CurrentRegistrations { get; private set; }

		public static Registration ActiveRegistration { get; private set; }
		public static WeekSchedule ActiveWeekSchedule { get; private set; }
		public static DaySchedule ActiveDaySchedule { get; private set; }
		public static Order ActiveItemRegistration { get; private set; }
		public static bool Finishing { get; set; }

		public static void InitializeRegistrations(List<Registration> registrations) 
		{ 
			CurrentRegistrations = registrations; 
		}

		public static void InitializeRegistration(Registration registration) 
		{ 
			ActiveRegistration = registration; 
		}

		public static void InitializeWeekSchedule(WeekSchedule weekSchedule) 
		{ 
			ActiveWeekSchedule = weekSchedule; 
		}

		public static void InitializeDaySchedule(DaySchedule daySchedule) 
		{ 
			ActiveDaySchedule = daySchedule; 
		}

		public static void InitializeItemRegistration(Order order) 
		{
			ActiveItemRegistration = order; 
		}

		/// <summary>
		/// Reset(false) keeps the selected week and day, so another registration can start within
		/// the same schedule. The result is always true.
		/// </summary>
		public static bool Reset(bool completeReset = true) 
		{
			if (completeReset) 
			{
				ActiveWeekSchedule = null;
				ActiveDaySchedule = null;
			}

			ActiveRegistration = null; 
			ActiveItemRegistration = null;
			return true;
		}
	}
}
