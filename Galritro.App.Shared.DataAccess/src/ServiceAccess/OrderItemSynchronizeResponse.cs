/*
 * Synchronization reply for order items, carrying a success flag and an error message. Core data
 * holds surface types, base units and suppliers, and dynamic data holds items and item surface
 * types. Each part is required only when its refresh flag is set, and Validate enforces that.
 */
using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class OrderItemSynchronizeResponse {
		public OrderItemSynchronizeResponse () {
		}

		public bool Success { get; set; }
		public string ErrorMessage { get; set; }
		public bool RefreshCoreItemData { get; set; }

		public CoreData CoreItemData { get; set; }

		public bool RefreshDynamicItemData { get; set; }
		public DynamicData DynamicItemData { get; set; }

		/// <summary>
		/// Checks nothing when Success is false. Otherwise each part whose refresh flag is set must
		/// be present, and then its own Validate runs; core data is checked before dynamic data.
		/// </summary>
		public void Validate () {
			if (Success) {
				if (RefreshCoreItemData) {
					if (CoreItemData == null) {
						throw new ServiceException ("No CoreItemData supplied in the synchronization response.");
					}
					CoreItemData.Validate ();
				}

				if (RefreshDynamicItemData) {
					if (DynamicItemData == null) {
						throw new ServiceException ("No DynamicItemData supplied in the synchronization response.");
					}
					DynamicItemData.Validate ();
				}
			}
		}

		public class CoreData {
			public CoreData () {
			}
			public IEnumerable<SurfaceType> SurfaceTypes { get; set; }
			public IEnumerable<BaseUnit> BaseUnits { get; set; }
			public IEnumerable<Supplier> Suppliers { get; set; }


			/// <summary>
			/// Only null collections fail, so an empty list passes. Suppliers are checked first,
			/// then SurfaceTypes, then BaseUnits, so the first missing one decides the message.
			/// </summary>
			public void Validate () {
				if (Suppliers == null) {
					throw new ServiceException ("No Suppliers supplied in the synchronization response.");
				}
				if (SurfaceTypes == null) {
					throw new ServiceException ("No SurfaceTypes supplied in the synchronization response.");
				}
				if (BaseUnits == null) {
					throw new ServiceException ("No BaseUnits supplied in the synchronization response.");
				}
			}
		}

		public class DynamicData {
			public DynamicData () { }
			public IEnumerable<Item> Items { get; set; }
			public IEnumerable<ItemSurfaceType> ItemSurfaceTypes { get; set; }
			/// <summary>
			/// Same rule as CoreData: Items and then ItemSurfaceTypes must be non-null.
			/// </summary>
			public void Validate () {
				if (Items == null) {
					throw new ServiceException ("No Items supplied in the synchronization response.");
				}
				if (ItemSurfaceTypes == null) {
					throw new ServiceException ("No ItemSurfaceTypes supplied in the synchronization response.");
				}
			}
		}
	}
}
