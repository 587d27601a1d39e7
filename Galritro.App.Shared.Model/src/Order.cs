/*
 * An order stored in SQLite under a fresh Guid key, with its delivery details and the string ids
 * of its registration and license plate.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Order
	{
		public Order()
		{
			this.Id = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid Id { get; set; }
		public string DeliveryLocation { get; set; }
		public string Receiver { get; set; }
		public bool ShouldBeDelivered { get; set; }
		public DateTime TimestampLastChanged { get; set; }
		/// <summary>
		/// Only the string ids are columns; the linked objects and entries below are ignored by
		/// SQLite, so callers must fill them in after a load.
		/// </summary>
		public string RegistrationId { get; set; }
		public string LicensePlateId { get; set; }

		[Ignore]
		public Registration Registration { get; set; }

		[Ignore]
		public LicensePlate LicensePlate { get; set; }

		[Ignore]
		public List<OrderEntry> OrderEntries { get; set; }

		/// <summary>
		/// Replaces the entries and returns the same order, so loading can be chained onto a query
		/// result.
		/// </summary>
		public Order LoadOrderEntries(List<OrderEntry> orderEntries)
		{
			this.OrderEntries = orderEntries;
			return this;
		}
	}
}
