using Galritro.App.Shared.Model;
using System.Collections.Generic;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// Order session.
	/// </summary>
	public static class OrderSession
	{
		public static Order ActiveOrder { get; private set; }

		public static void InitializeOrder(Order order) 
		{ 
			ActiveOrder = order; 
		}

		/// <summary>
		/// Adds the order entry.
		/// </summary>
		/// <returns><c>true</c>, if order entry was added, <c>false</c> otherwise.</returns>
		/// <param name="orderEntry">Order entry.</param>
		public static bool AddOrderEntry(OrderEntry orderEntry)
		{
			bool retval = false;
			{
				// Requires InitializeOrder to have set ActiveOrder. A missing list is created even
				// when the entry is null.
				if (ActiveOrder.OrderEntries == null) {
					ActiveOrder.OrderEntries = new List<OrderEntry> ();
				}
				// Null entries are skipped and return false.
				if (orderEntry != null)
				{
					ActiveOrder.OrderEntries.Add (orderEntry);
					retval = true;
				}
			}
			return retval;
		}
			
		public static bool Reset() 
		{
			ActiveOrder = null;
			return true;
		}
	}
}
