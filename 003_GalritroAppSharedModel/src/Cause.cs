using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Cause : ListItemInspectionEntity
	{
		public Cause() { }

		[ForeignKey(typeof(Defect))]
		public Guid DefectId { get; set; }

		[Ignore]
		public Defect Defect { get; set; }

		public override InspectionEntity Parent
		{
			get
			{
				return this.Defect;
			}
		}

		public override Guid ParentIdentifier
		{
			get
			{
				return this.DefectId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(Defect);
			}
		}
	}
}
