using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// The contracted working hours of one day of a week schedule.
	/// </summary>
	public class DaySchedule
	{
		public DaySchedule() { }

		[PrimaryKey]
		public Guid Id { get; set; }
		public string WeekScheduleId { get; set; }

		/// <summary>
		/// The Dutch day of the week.
		/// </summary>
		public string DayOfWeek { get; set; }
		public DateTime StartWork { get; set; }
		public DateTime EndWork { get; set; }

		/// <summary>
		/// The break in minutes.
		/// </summary>
		public int BreakDuration { get; set; }

		[Ignore]
		public TimeSpan TotalBreak
		{
			get
			{
				return TimeSpan.FromMinutes(this.BreakDuration);
			}
		}

		[Ignore]
		public TimeSpan GrandTotal
		{
			get
			{
				// Only the time of day counts, so 08:00 to 16:30 gives 8:30, and a shift ending
				// past midnight gives a negative span.
				return this.EndWork.TimeOfDay - this.StartWork.TimeOfDay;
			}
		}

		[Ignore]
		public TimeSpan TotalWorkingHours
		{
			get
			{
				// Example: a GrandTotal of 8:30 with a BreakDuration of 30 gives 8:00.
				return this.GrandTotal - this.TotalBreak;
			}
		}
	}
}
