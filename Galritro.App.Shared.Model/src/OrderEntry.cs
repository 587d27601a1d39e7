/*
 * One line of an order: the item id, amount and specification as text, tied to its order through
 * OrderId, while the Item object stays in memory only.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class OrderEntry
	{
		public OrderEntry()
		{
			this.Id = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid Id { get; set; }

		[ForeignKey(typeof(Order))]
		public string OrderId { get; set; }
		public string ItemId { get; set; }
		public string ItemAmount { get; set; }
		public string Specification { get; set; }

		[Ignore]
		public Item Item { get; set; }
	}
}
