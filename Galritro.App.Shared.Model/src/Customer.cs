/*
 * A customer list item with an address that belongs to a customer type, linked through the stored
 * CustomerTypeId, while the CustomerType reference lives only in memory.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Customer : ListItemInspectionEntity
	{
		public Customer() { }

		public string Street { get; set; }
		public string HouseNumber { get; set; }
		public string Zipcode { get; set; }
		public string City { get; set; }

		/// <summary>
		/// SqliteNetExtensions reads this attribute, so IsFK is true for this column and
		/// ForeignType is CustomerType.
		/// </summary>
		[ForeignKey(typeof(CustomerType))]
		public Guid CustomerTypeId { get; set; }

		[Ignore]
		public CustomerType CustomerType { get; set; }

		public override InspectionEntity Parent
		{
			get
			{
				return this.CustomerType;
			}
		}

		public override Guid ParentIdentifier
		{
			get
			{
				return this.CustomerTypeId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(CustomerType);
			}
		}
	}
}
