/*
 * Coordinates the current order between the static OrderSession, a local store reached through a
 * fresh OrderDataContext for each call, and a remote order service client. ActiveOrder is the
 * single way in to the session order and creates an empty Order on first read. Entries are stored
 * locally through SaveOrderEntry or SaveEntireOrder. SendOrder submits the order to the service
 * and only afterwards deletes its local rows and clears the session. Item lookups fill in base
 * unit, supplier and surface type from the same context, and product PDFs are kept as local files
 * named after their URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.DataAccess.ServiceAccess;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// Order logic.
	/// </summary>
	public class OrderLogic : LogicBase
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="OrderLogic"/> class.
		/// </summary>
		public OrderLogic(BaseAppConfiguration configuration)
			: base(configuration) 
		{
			// The client is given whatever user is current at construction, so a user must be
			// logged in first; a later change of SecuritySession.CurrentUser does not reach this
			// client.
			this.orderClient = new OrderItemClient (SecuritySession.CurrentUser, configuration);
		}

		protected OrderItemClient orderClient;

		#endregion
		public virtual Order ActiveOrder
		{
			get { 
				// Lazy creation means the getter itself does not return null. Setting the property
				// to null only clears the session, and the next read then starts a fresh empty
				// order.
				if(OrderSession.ActiveOrder == null)
				{
					OrderSession.InitializeOrder (new Order ());
				}
			
				return OrderSession.ActiveOrder; }
			set { OrderSession.InitializeOrder (value); }
		}

		public List<Order> GetOrders(bool loadEntries = false)
		{
			List<Order> orderlist;
			using(var _context = GetDataContext())
			{
				orderlist = _context.Orders.ToList();

				if (loadEntries)
				{
					// Each order is replaced by what LoadOrderEntries returns. Every LoadOrder
					// call opens its own second context while the outer one is still open.
					for (int i = 0; i < orderlist.Count; i++)
					{
						orderlist [i] = LoadOrder (orderlist [i]);
					}
				}
			}

			return orderlist;
		}
		public DateTime GetLastSyncTimestamp()
		{
			DateTime retval = DateTime.MinValue;
			using(var _context = GetDataContext ()) 
			{
				retval = _context.LastSynchronizedTimestamp ();
			}

			return retval;
		}
		public DateTime GetLastUpdateTimestamp()
		{
			DateTime retval = DateTime.MinValue;
			using(var _context = GetDataContext ()) 
			{
				retval = _context.LastUpdatedTimestamp ();
			}

			return retval;
		}
		public Item GetItemById(string itemId)
		{
			Item retval;
			// This opens OrderDataContext directly rather than through GetDataContext, so an
			// override of GetDataContext has no effect here or in
			// LoadProductInformationFilesByItem.
			using (var _context = new OrderDataContext(Configuration)) {
				retval = _context.GetItemById (itemId);
			}

			return retval;
		}

		public List<PdfFile> LoadProductInformationFilesByItem(Item item)
		{
			using (var _context = new OrderDataContext(Configuration)) {
				item.PdfFiles = _context.GetPdfFilesByItem (item);
			}
			// Mutates the passed item. FileExists reflects whether the cached copy is on disk now,
			// for example true after a prior DownloadPdfFile for the same URL.
			item.PdfFiles.ForEach (pdfFile => pdfFile.FileExists = File.Exists (GetPdfFilePath (pdfFile)));

			return item.PdfFiles;
		}

		/// <summary>
		/// The local file of a PDF file: one file per PdfFile in the app's data folder, named from its Url.
		/// </summary>
		public string GetPdfFilePath(PdfFile pdfFile)
		{
			// Only the last URL segment is kept, so a Url of "docs/a.pdf" maps to
			// LocalDataPath/a.pdf. Two PdfFiles whose URLs end in the same file name share one
			// local file.
			return Path.Combine (Configuration.LocalDataPath, Path.GetFileName (pdfFile.Url));
		}

		/// <summary>
		/// Downloads the PDF file from the service and stores it as its local file.
		/// </summary>
		public void DownloadPdfFile(PdfFile pdfFile)
		{
			// WriteAllBytes overwrites any existing copy. FileExists is set only when the download
			// and the write both succeed.
			File.WriteAllBytes (GetPdfFilePath (pdfFile), orderClient.DownloadFile (pdfFile.Url));
			pdfFile.FileExists = true;
		}


		public virtual void LoadOrder()
		{ 
			using (var _context = GetDataContext ()) 
			{
				// Entries are found as mapped children of the order by type and Id, then each
				// entry's Item is resolved from its ItemId within the same context.
				ActiveOrder.LoadOrderEntries(_context.GetMappedObjectsByMappedParent (typeof(OrderEntry), ActiveOrder.GetType (), ActiveOrder.Id).Cast<OrderEntry>().ToList ());

				foreach (OrderEntry entry in ActiveOrder.OrderEntries) {
					entry.Item = _context.GetItemById (entry.ItemId);
				}
			}
		}

		/// <summary>
		/// Loads the order entry childs.
		/// </summary>
		/// <returns>The order entry childs.</returns>
		/// <param name="orderEntry">Order entry.</param>
		public OrderEntry LoadOrderEntryChilds(OrderEntry orderEntry)
		{
			using (var _context = GetDataContext ()) 
			{
				// An Item already attached is kept. Lookups that find no match leave BaseUnit,
				// Supplier or SurfaceType null.
				if (orderEntry.Item == null) {
					orderEntry.Item = _context.GetItemById (orderEntry.ItemId);
				}
				orderEntry.Item.BaseUnit = _context.BaseUnits.FirstOrDefault (n => n.Id == orderEntry.Item.BaseUnitId);
				orderEntry.Item.Supplier = _context.Suppliers.FirstOrDefault (n => n.Id == orderEntry.Item.SupplierId);
				orderEntry.Item.SurfaceType = _context.SurfaceTypes.FirstOrDefault (n => n.Id == orderEntry.Item.SurfaceTypeId);
			}
			return orderEntry;
		}

		/// <summary>
		/// Loads the order entry.
		/// </summary>
		/// <returns>The order entry.</returns>
		/// <param name="itemId">Item identifier.</param>
		public OrderEntry LoadOrderEntryByIds(string orderEntryId, string itemId, string baseUnitId, string supplierId, string surfaceTypeId)
		{
			OrderEntry retval = null;
			using (var _context = GetDataContext ()) 
			{
				if (!string.IsNullOrEmpty (orderEntryId)) {
					// A string that is not a valid Guid makes the Guid constructor throw
					// FormatException.
					Guid guid = new Guid (orderEntryId);

					retval = _context.OrderEntries.FirstOrDefault (n => n.Id == guid);
					// The stored entry comes first. An entry added to the active order but never
					// saved is found only in memory, and null is returned if neither source has
					// it.
					if (retval == null) {
						retval = ActiveOrder.OrderEntries.FirstOrDefault (n => n.Id == guid);
					}
				} else {
					// An empty orderEntryId yields a new unsaved entry, so callers can build an
					// entry from item ids alone.
					retval = new OrderEntry ();
				}

				if (!string.IsNullOrEmpty (itemId) && retval != null) {
					// A free entry of a draft has an item that is not stored yet
					var draftItem = retval.Item;
					retval.Item = new Item ();

					retval.ItemId = itemId;
					// Matching compares Id.ToString() with itemId. When no stored item matches,
					// the item the entry already carried is kept.
					retval.Item = _context.Items.FirstOrDefault (n => n.Id.ToString() == retval.ItemId) ?? draftItem;

					// Each of the three details is replaced only when its id is given; an empty id
					// leaves the current value untouched.
					if (!string.IsNullOrEmpty (baseUnitId)) {
						retval.Item.BaseUnit = new BaseUnit ();

						retval.Item.BaseUnitId = baseUnitId;
						retval.Item.BaseUnit = _context.BaseUnits.FirstOrDefault (n => n.Id == retval.Item.BaseUnitId);
					}
					if (!string.IsNullOrEmpty (supplierId)) {
						retval.Item.Supplier = new Supplier ();

						retval.Item.SupplierId = supplierId;
						retval.Item.Supplier = _context.Suppliers.FirstOrDefault (n => n.Id == retval.Item.SupplierId);
					}
					if (!string.IsNullOrEmpty (surfaceTypeId)) {
						retval.Item.SurfaceType = new SurfaceType (); 

						retval.Item.SurfaceTypeId = surfaceTypeId;
						retval.Item.SurfaceType = _context.SurfaceTypes.FirstOrDefault (n => n.Id == retval.Item.SurfaceTypeId);
					}
				}
			}

			return retval;
		}

		public bool SaveEntireOrder()
		{
			bool retval = false;
			using (var _context = GetDataContext ()) 
			{
				// The order is upserted before its entries. The result is true whenever no
				// exception escapes.
				_context.InsertOrUpdateOrder (ActiveOrder);
				foreach (OrderEntry entry in ActiveOrder.OrderEntries) {
					_context.InsertOrUpdateOrderEntry (entry);
				}

				retval = true;
			}

			return retval;
		}

		public bool SaveOrderEntry(OrderEntry orderEntry)
		{
			bool retval = false;
			using (var _context = GetDataContext ()) 
			{
				// The parent order and the item are inserted first when missing so the entry's
				// references exist in the store. TimestampLastChanged is stamped only on that
				// first insert.
				if (_context.Orders.Count(n => n.Id == ActiveOrder.Id) == 0) {
					ActiveOrder.TimestampLastChanged = DateTime.Now;
					_context.InsertNewOrder (ActiveOrder);
				}
				if (_context.Items.Count(n => n.Id == orderEntry.Item.Id) == 0) {
					_context.InsertNewItem (orderEntry.Item);
				}

				// Links the entry to the active order by storing its Id as a string.
				orderEntry.OrderId = ActiveOrder.Id.ToString ();
				_context.InsertOrUpdateOrderEntry (orderEntry);
				retval = true;
			}

			return retval;
		}

		public bool DeleteOrderEntry(OrderEntry orderEntry)
		{
			// The entry leaves the in-memory order even when the store delete returns false. The
			// returned value is only the store result.
			ActiveOrder.OrderEntries.Remove (orderEntry);
			using (var _context = GetDataContext ()) 
			{
				return _context.DeleteMappedObject<OrderEntry> (orderEntry);
			}
		}

		/// <summary>
		/// Gets the item property values for combobox values.
		/// </summary>
		/// <returns>The item property values.</returns>
		public List<TItemProperty> GetItemPropertyValues<TItemProperty>() where TItemProperty : IItemProperty, new()
		{
			// Paint, manufacturer and package are columns of Item, no tables: their values are the items', as the filters give them
			var itemValues = GetFilteredItemPropertyValues (new List<IItemProperty> (), typeof(TItemProperty), false);
			// GetFilteredItemPropertyValues returns null for any type it does not dispatch on, and
			// only then does this fall back to reading every row of TItemProperty.
			if (itemValues != null) {
				return itemValues.Cast<TItemProperty> ().ToList ();
			}

			using (var _context = GetDataContext ()) 
			{
				var retval = _context.GetAll<TItemProperty>();
				return retval == null ? null : retval.ToList ();
			}
		}

		public int GetItemCount(List<IItemProperty> itemProperties, bool hasProductInformation)
		{
			int retval = -1;

			// Null filters are dropped before counting, so { null, supplier } counts the same as {
			// supplier }.
			List<IItemProperty> itemPropertiesValid = new List<IItemProperty>();
			foreach(IItemProperty itemProp in itemProperties)
			{
				if(itemProp != null)
				{
					itemPropertiesValid.Add (itemProp);
				}
			}

			using (var _context = GetDataContext ()) 
			{
				retval = _context.GetItemCount (itemPropertiesValid, hasProductInformation);
			}

			return retval;
		}

		/// <summary>
		/// Searches the items.
		/// </summary>
		/// <returns>The items.</returns>
		/// <param name="itemProperties">Filter Item properties.</param>
		public List<Item> SearchItems(List<IItemProperty> itemProperties, bool hasProductInformation)
		{
			List<Item> retval = new List<Item>();

			using (var _context = GetDataContext ())
			{
				// Unlike GetItemCount, the filter list is passed on as given, nulls included.
				retval = _context.GetItemsByFilter (itemProperties, hasProductInformation).ToList ();

				foreach (Item item in retval) 
				{
					item.BaseUnit = _context.BaseUnits.FirstOrDefault (n => n.Id == item.BaseUnitId);
					item.Supplier = _context.Suppliers.FirstOrDefault (n => n.Id == item.SupplierId);
					// Surface type is resolved through the item's ItemId, while base unit and
					// supplier come from their foreign-key ids.
					item.SurfaceType = _context.GetSurfaceTypeByItemId(item.ItemId);
				}
			}

			return retval;
		}

		public bool FillAllItemDetails(List<Item> items)
		{
			using (var _context = GetDataContext ()) {

				// Items are filled in place; the result is true whenever the loop completes.
				foreach (Item item in items) {
					item.BaseUnit = _context.BaseUnits.FirstOrDefault (n => n.Id == item.BaseUnitId);
					item.Supplier = _context.Suppliers.FirstOrDefault (n => n.Id == item.SupplierId);
					item.SurfaceType = _context.GetSurfaceTypeByItemId (item.ItemId);
				}
			}
				
			return true;
		}
		public List<IItemProperty> GetFilteredItemPropertyValues(List<IItemProperty> itemProperties, Type type, bool hasProductInformation)
		{
			using (var _context = GetDataContext ()) 
			{
				IEnumerable<IItemProperty> retval = null;

				// Dispatch is by exact Type equality, so a subclass of a listed type is not
				// matched and yields null.
				if (type == typeof(Location))
				{ 
					retval = _context.GetFilteredLocation(itemProperties, hasProductInformation); 
				}
				else if (type == typeof(Supplier)) 
				{ 
					retval = _context.GetFilteredSuppliers(itemProperties, hasProductInformation)  
					;
				}
				else if (type == typeof(Manufacturer)) 
				{ 
					retval = _context.GetFilteredManufacturers(itemProperties, hasProductInformation);
				}
				else if (type == typeof(Paint)) 
				{ 
					retval = _context.GetFilteredPaintNonPaints(itemProperties, hasProductInformation);
				}
				else if (type == typeof(SurfaceType)) 
				{ 
					retval = _context.GetFilteredSurfaceTypes(itemProperties, hasProductInformation);
				}
				else if (type == typeof(Package)) 
				{ 
					retval = _context.GetFilteredPackages(itemProperties, hasProductInformation);
				}
				else if (type == typeof(ItemGroup)) 
				{ 
					retval = _context.GetFilteredItemGroups(itemProperties, hasProductInformation);
				}

				if (retval == null) { 
					return null; 
				}

				// Drops values that are empty or the literal text "NULL", so an empty filter list
				// still lists only real choices.
				retval = retval.Where(n => !string.IsNullOrEmpty(n.ColumnValue) && "NULL" != n.ColumnValue);
				return retval.ToList ();
			}
		}

		public string SendOrder()
		{
			// Delivery needs an address. The exception carries the active order, and nothing is
			// sent.
			if (ActiveOrder.ShouldBeDelivered && string.IsNullOrEmpty (ActiveOrder.DeliveryLocation)) {
				throw new OrderServiceException (" Vul adresgegevens in", ActiveOrder);
			}

			// The service is called first; if it throws, the local rows and the session stay as
			// they were, so the order can be sent again.
			orderClient.SendOrder (ActiveOrder);

			using (var _context = GetDataContext ())
			{	
				// Entries are deleted before their parent order. ResetSession then clears the
				// session, so the next ActiveOrder read starts a fresh order.
				foreach (OrderEntry entry in ActiveOrder.OrderEntries) {
					_context.DeleteMappedObject<OrderEntry> (entry);
				}
				_context.DeleteMappedObject<Order> (ActiveOrder);
				ResetSession ();
			}

			return "Bestelling succesvol verzonden aan de door u geselecteerde leveranciers. \n\nEr wordt een email verstuurd met de details van de bestelling.";
		}


		#region Protected

		protected Order LoadOrder(Order order)
		{
			using (var _context = GetDataContext ()) 
			{
				// Same mapped-parent lookup as LoadOrder(), but for any order rather than the
				// session order, and it does not resolve items.
				return order.LoadOrderEntries(_context.GetMappedObjectsByMappedParent (typeof(OrderEntry), order.GetType (), order.Id).Cast<OrderEntry>().ToList ());
			}
		}
		 
		protected virtual OrderDataContext GetDataContext ()
		{ 
			// Each call makes a new context that the caller owns and must dispose, which every
			// caller here does with using.
			return new OrderDataContext (Configuration);
		}

		protected virtual void ResetSession()
		{
			OrderSession.Reset ();
		}

		protected virtual void InitializeSession()
		{ 
			if(ActiveOrder != null)
			{ 
				return; 
			}
			else{ 
				OrderSession.InitializeOrder(new Order ());
			} 
		}

		#endregion
	}
}
