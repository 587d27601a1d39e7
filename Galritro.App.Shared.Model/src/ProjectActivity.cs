using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// An activity at a location that belongs to a project.
	/// </summary>
	public class ProjectActivity
	{
		public ProjectActivity()
		{
			this.InternalId = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid InternalId { get; set; }
		/// <summary>
		/// Guids, whereas Registration keeps the activity and location as string ExternalIds.
		/// </summary>
		public Guid ProjectId { get; set; }
		public Guid ActivityId { get; set; }
		public Guid ActivityLocationId { get; set; }

		[Ignore]
		public Activity Activity { get; set; }

		[Ignore]
		public ActivityLocation ActivityLocation { get; set; }
	}
}
