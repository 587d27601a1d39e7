/*
 * A part of an inspection object, linked by the InspectionObjectId foreign key. Parent returns the
 * in-memory InspectionObject, which is not a column and stays null until set.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class InspectionObjectPart : ListItemInspectionEntity
	{
		public InspectionObjectPart() { }

		[ForeignKey(typeof(InspectionObject))]
		public Guid InspectionObjectId { get; set; }

		[Ignore]
		public InspectionObject InspectionObject { get; set; }

		public override InspectionEntity Parent
		{
			get
			{
				return this.InspectionObject;
			}
		}

		public override Guid ParentIdentifier
		{
			get
			{
				return this.InspectionObjectId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(InspectionObject);
			}
		}
	}
}
