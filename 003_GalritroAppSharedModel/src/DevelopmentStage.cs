using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class DevelopmentStage : ListItemInspectionEntity
	{
		public DevelopmentStage() { }

		[ForeignKey(typeof(Defect))]
		public Guid DefectId { get; set; }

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
