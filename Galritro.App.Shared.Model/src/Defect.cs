/*
 * A defect list item under a surface; SurfaceId is both its foreign key and parent identifier.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Defect : ListItemInspectionEntity
	{
		public Defect() { }

		/// <summary>
		/// Carries no ForeignKey attribute, so IsFK is false for this column.
		/// </summary>
		public Guid DefectTypeId { get; set; }

		[ForeignKey(typeof(Surface))]
		public Guid SurfaceId { get; set; }

		public override Guid ParentIdentifier
		{
			get
			{
				return this.SurfaceId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(Surface);
			}
		}
	}
}
