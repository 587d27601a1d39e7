/*
 * A named project stored with the ids of its customer, calculation, organisation and project type,
 * while the linked objects and the activity list live only in memory. In the entity tree its
 * parent is the customer: Parent, ParentIdentifier and ParentType all point there.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Project : ListItemInspectionEntity
	{
		public Project() { }

		[ForeignKey(typeof(Customer))]
		public Guid CustomerId { get; set; }

		[Ignore]
		public Customer Customer { get; set; }

		public Guid CalculationId { get; set; }

		[Ignore]
		public Calculation Calculation { get; set; }

		public Guid OrganisationId { get; set; }

		[Ignore]
		public Organisation Organisation { get; set; }

		public Guid ProjectTypeId { get; set; }

		[Ignore]
		public ProjectType ProjectType { get; set; }

		[Ignore]
		public List<ProjectActivity> Activities { get; set; }

		public decimal? OrderAmount { get; set; }
		public string PurchaseOrderNumber { get; set; }
		public bool AllowItemRegistration { get; set; }

		/// <summary>
		/// Null until Customer is filled in by a caller, whereas ParentIdentifier is available
		/// straight from the stored CustomerId.
		/// </summary>
		public override InspectionEntity Parent
		{
			get
			{
				return this.Customer;
			}
		}

		public override Guid ParentIdentifier
		{
			get
			{
				return this.CustomerId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(Customer);
			}
		}
	}
}
