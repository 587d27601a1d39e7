using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// The hours registered for one day and one project or absence.
	/// </summary>
	public class Registration
	{
		public Registration()
		{
			this.Id = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid Id { get; set; }
		public string ExternalId { get; set; }
		public bool IsDirty { get; set; }

		public DateTime RegistrationDate { get; set; }
		public DateTime StartTravelToWork { get; set; }
		public DateTime StartWork { get; set; }
		public DateTime EndWork { get; set; }

		/// <summary>
		/// The break in minutes.
		/// </summary>
		public string Break { get; set; }
		public bool Calamity { get; set; }
		public bool IsConfirmed { get; set; }

		public string RegistrationTypeId { get; set; }

		[Ignore]
		public RegistrationType RegistrationType { get; set; }

		/// <summary>
		/// The ExternalIds of the activity and location: a synchronisation keeps them, not the InternalIds.
		/// </summary>
		public string ActivityId { get; set; }
		public string ActivityLocationId { get; set; }

		[Ignore]
		public Activity Activity { get; set; }

		[Ignore]
		public ActivityLocation ActivityLocation { get; set; }

		/// <summary>
		/// The ExternalId of the object.
		/// </summary>
		public string InspectionObjectId { get; set; }

		[Ignore]
		public InspectionObject InspectionObject { get; set; }

		public string WeekScheduleId { get; set; }

		[Ignore]
		public WeekSchedule WeekSchedule { get; set; }

		[Ignore]
		public TimeSpan TotalBreakDuration
		{
			get
			{
				// A missing or non-numeric Break gives no break: "30" gives 0:30, while "" or
				// "half" gives zero.
				int minutes;
				return int.TryParse(this.Break, out minutes) ? TimeSpan.FromMinutes(minutes) : TimeSpan.Zero;
			}
		}

		/// <summary>
		/// The same registration, also when loaded again.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Only Id counts, so a copy of the same row with edited fields still compares equal.
			var registration = obj as Registration;
			return registration != null && registration.Id == this.Id;
		}

		public override int GetHashCode()
		{
			// Hashes the same Id that Equals compares, keeping both consistent for sets and
			// dictionary keys.
			return this.Id.GetHashCode();
		}
	}
}
