/*
 * An inspected object stored with its address and object type name. It hangs under a project
 * through the ProjectId foreign key. The Project, ObjectType and Calculation references are
 * in-memory only, so Parent is null until Project is assigned.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class InspectionObject : InspectionEntity
	{
		public InspectionObject() { }

		public string Street { get; set; }
		public string HouseNumber { get; set; }
		public string Zipcode { get; set; }
		public string City { get; set; }

		public Guid ObjectTypeId { get; set; }
		public string ObjectTypeName { get; set; }

		[Ignore]
		public InspectionObjectType ObjectType { get; set; }

		[ForeignKey(typeof(Project))]
		public Guid ProjectId { get; set; }

		[Ignore]
		public Project Project { get; set; }

		public Guid CalculationId { get; set; }

		[Ignore]
		public Calculation Calculation { get; set; }

		/// <summary>
		/// An object has no name of its own; it is shown by its type and address.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				// Example: type "House", street "Main", number "1", city "X" gives "House Main 1
				// X". Empty parts leave inner double spaces, since Trim removes only the outer
				// ones. When all four parts are null the result is an empty string.
				return string.Format("{0} {1} {2} {3}", this.ObjectTypeName, this.Street, this.HouseNumber, this.City).Trim();
			}
		}

		public override InspectionEntity Parent
		{
			get
			{
				return this.Project;
			}
		}

		public override Guid ParentIdentifier
		{
			get
			{
				return this.ProjectId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(Project);
			}
		}
	}
}
