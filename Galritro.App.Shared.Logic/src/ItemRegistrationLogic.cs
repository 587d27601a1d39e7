using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic
{
	public class ItemRegistrationLogic : OrderLogic
	{
		public ItemRegistrationLogic(BaseAppConfiguration configuration)
			: base(configuration)
		{
		}

		/// <summary>
		/// The active order lives in RegistrationSession, not in this object. Assigning
		/// re-initialises the item registration there, and ResetSession passes null.
		/// </summary>
		public override Order ActiveOrder
		{
			get
			{
				return RegistrationSession.ActiveItemRegistration;
			}
			set
			{
				RegistrationSession.InitializeItemRegistration(value);
			}
		}

		protected override OrderDataContext GetDataContext()
		{
			return new ItemRegistrationDataContext(Configuration);
		}

		protected override void ResetSession()
		{
			RegistrationSession.InitializeItemRegistration(null);
		}

		/// <summary>
		/// Gets the time registration context.
		/// </summary>
		/// <returns>The time registration context.</returns>
		public TimeRegistrationDataContext GetTimeRegistrationContext()
		{
			return new TimeRegistrationDataContext(Configuration);
		}

		/// <summary>
		/// Sets the active item registration by the time registration identifier, the header is loaded,
		/// but the orderentries may not be loaded, since the Time registration lists this id and not the other way around.
		/// Because the SaveEntireItemRegistration creates an empty registration and assigns the time registration to the order after it.
		/// </summary>
		/// <param name="timeRegistrationId">Time registration identifier.</param>
		public void SetActiveItemRegistrationByTimeRegistrationId(Guid timeRegistrationId)
		{
			using (var dataContext = GetDataContext ())
			{
				ActiveOrder = dataContext.GetOrderByTimeRegistrationId(timeRegistrationId);
				if(ActiveOrder != null)
				{
					// Entries are matched on the foreign key to the order's runtime type, using
					// its Id. Each entry's Item is then resolved by ItemId.
					ActiveOrder.LoadOrderEntries (dataContext.GetMappedObjectsByMappedParent(typeof(OrderEntry), ActiveOrder.GetType (), ActiveOrder.Id).Cast<OrderEntry> ().ToList ());
					foreach(var entry in ActiveOrder.OrderEntries)
					{
						entry.Item = dataContext.GetItemById(entry.ItemId);
					}
				}
				else {
					// When no order is linked, a new empty order becomes active with an empty
					// entry list.
					ActiveOrder = new Order ();
					LoadOrder ();
				}	
			}
		}

		/// <summary>
		/// Itemes the registration by time registration exists.
		/// </summary>
		/// <returns><c>true</c>, if registration by time registration exists was itemed, <c>false</c> otherwise.</returns>
		/// <param name="timeRegistrationId">Time registration identifier.</param>
		public bool ItemRegistrationByTimeRegistrationExists(Guid timeRegistrationId)
		{
			var itemRegistrationExists = false;
			using (var dataContext = GetDataContext ())
			{
				var order = dataContext.GetOrderByTimeRegistrationId(timeRegistrationId);
				if(order != null)
				{
					itemRegistrationExists = true;
				}
			}

			return itemRegistrationExists;
		}

		/// <summary>
		/// Special logic for the Item registration only. No matter what registration, it is loaded first and placed in the session,
		/// then a check is done whether the draft order needs to be loaded or the new registration. This can vary because the Vehicle registration
		/// is loaded separately and the header is not loaded by a parent.
		/// </summary>
		public override void LoadOrder()
		{
			// Only ensures OrderEntries is not null. SaveEntireItemRegistration reads its Count.
			if(ActiveOrder.OrderEntries == null)
			{
				ActiveOrder.OrderEntries = new List<OrderEntry>();
			}
		}

		/// <summary>
		/// Saves all the orders in the currentorder. Since this is a draft, all the entries are known.
		/// A more elaborate implementation would allow for partial order, than the header and
		/// some only of the entries.
		/// </summary>
		/// <returns><c>true</c>, if item registration was saved, <c>false</c> otherwise.</returns>
		public bool SaveEntireItemRegistration()
		{
			// Stays false when there is no active order or it has no entries. In that case nothing
			// is written.
			var registrationCreated = false;

			//Save if there is at least 1 order entry
			if(ActiveOrder != null && ActiveOrder.OrderEntries.Count > 0)
			{
				//Register
				ActiveOrder.Registration = RegistrationSession.ActiveRegistration;
				// RegistrationSession.ActiveRegistration must be set. Its Id is stored as text and
				// matched that way in SendConfirmedItemRegistrations.
				ActiveOrder.RegistrationId = RegistrationSession.ActiveRegistration.Id.ToString();
				if(ActiveOrder.LicensePlate != null)
					ActiveOrder.LicensePlateId = ActiveOrder.LicensePlate.Id.ToString();

				//Save to the database
				using(var dataContext = GetDataContext())
				{
					//Save Order draft
					dataContext.InsertOrUpdateOrder(ActiveOrder);

					//Save entries
					foreach(var orderEntry in ActiveOrder.OrderEntries)
					{
						// The order is saved before its entries. Any item missing locally is
						// inserted before the entry that refers to it.
						orderEntry.OrderId = ActiveOrder.Id.ToString();
						if(dataContext.Items.Count(n => n.Id == orderEntry.Item.Id) == 0)
							dataContext.InsertNewItem(orderEntry.Item);
						dataContext.InsertOrUpdateOrderEntry(orderEntry);
					}
				}
				registrationCreated = true;
			}

			return registrationCreated;
		}

		/// <summary>
		/// Sends the confirmed item registrations after completing the time registration.
		/// </summary>
		public bool SendConfirmedItemRegistrations()
		{
			// Orders are sent one at a time. Only an order whose reply is exactly "OK" is deleted
			// along with its entries. Others stay for a later call. Returns true if at least one
			// was deleted.
			var sent = false;
			var orders = GetItemRegistrationsOfConfirmedTimeRegistrations();

			using (var dataContext = GetDataContext ())
			{
				var completeOrders = new List<Order>();

				//First load everything that is required to send the Time Registration.
				if (orders.Any()) {
					foreach (var orderFragment in orders.ToList()) {
						completeOrders.Add(LoadOrder (orderFragment));
						foreach (var orderEntry in orderFragment.OrderEntries.ToList ()) {
							LoadOrderEntryChilds (orderEntry);
						}
					}
				}

				//Then send the Time Registration to IntriSys with the well known service.
				foreach (var order in completeOrders) {
					// A separate time registration context per order resolves the registration and
					// plate by comparing Id text.
					using (var dataScope = GetTimeRegistrationContext ()) {
						order.Registration = dataScope.Registrations.FirstOrDefault (r => r.Id.ToString ().Equals (order.RegistrationId));
						order.LicensePlate = dataScope.LicensePlates.FirstOrDefault (lp => lp.Id.ToString ().Equals (order.LicensePlateId));
					}

					string responseString;
					try {
						responseString = this.orderClient.SendItemRegistration (order);
					} catch (ServiceException) {
						// The exception is replaced by one with a fixed message. Orders already
						// deleted before it stay deleted.
						throw new ServiceException ("Error interacting with the IntriSys service.");
					}

					if (responseString.Equals ("OK")) {
						//Remove the information that has been send
						foreach (var orderEntry in order.OrderEntries)
							dataContext.DeleteMappedObject (orderEntry);
						dataContext.DeleteMappedObject (order);
						sent = true;
					}
				}
			}

			return sent;
		}

		/// <summary>
		/// Gets the item registrations of confirmed time registrations.
		/// </summary>
		/// <returns>The item registrations of confirmed time registrations.</returns>
		public List<Order> GetItemRegistrationsOfConfirmedTimeRegistrations()
		{
			List<Order> useableOrders;
			using (var dataContext = new TimeRegistrationDataContext (Configuration))
			{
				//Can ignore the missing outer join, because every Item registration (AKA Order) must be linked with a registration
				useableOrders = dataContext.Orders.SelectMany (o => dataContext.Registrations, (o, r) => new {o, r})
					.Where (a => a.o.RegistrationId.Equals (a.r.Id.ToString ()) && a.r.IsConfirmed)
					.Select (a => a.o)
					.ToList ();
			}
			return useableOrders;
		}
	}
}
