/*
 * Refreshes the local order database from the order item synchronization service. Synchronize
 * fetches one response, copies the file at the configured order database path to a separate sync
 * file, applies all deletes and inserts to that copy, and only then copies it over the order
 * database file under the local data path. If the service call fails or applying the data throws,
 * the copy step is never reached. The protected virtual methods supply the client, data contexts,
 * paths and file names, so a subclass can replace each of them. Two fields carry state within one
 * run: the external item IDs already cleared, and the external ID of the last processed item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using System.IO;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Logic
{
	public class OrderItemSynchronizationLogic : LogicBase
	{
		/// <summary>
		/// The order item synchronization client.
		/// </summary>
		private OrderItemSynchronizeClient orderItemSynchronizeClient;
		private bool areThereMultipleItems = false;
		/// <summary>
		/// Set to each item's ItemId after that item is handled, and compared against by
		/// IsThisANewItemId.
		/// </summary>
		private string previousExternalItemId;
	    /// <summary>
	    /// External item IDs whose existing rows were already removed in the current run. It is a
	    /// new list at the start of Synchronize and null afterwards.
	    /// </summary>
	    private List<string> deletedItemIds;

			public OrderItemSynchronizationLogic(Utility.BaseAppConfiguration configuration) : base(configuration)
		{
			// GetClient is virtual and is called from the constructor, so an override runs before
			// any derived constructor body and must not rely on fields that body sets.
			this.orderItemSynchronizeClient = this.GetClient(configuration);
		}

		#region Protected functions
		protected virtual OrderItemSynchronizeClient GetClient(Utility.BaseAppConfiguration configuration)
		{
			// The current user at construction time is passed in, and this one client serves every
			// later Synchronize call on this instance.
			return new OrderItemSynchronizeClient(SecuritySession.CurrentUser, configuration, "OrderItemSynchronize");
		}

		protected virtual OrderDataContext GetDataContext(Utility.BaseAppConfiguration configuration)
		{
			return new OrderDataContext(configuration);
		}

		protected virtual OrderDataContext GetDataContext(String path)
		{
			return new OrderDataContext(path);
		}

		protected virtual String GetDatabasePath(Utility.BaseAppConfiguration configuration)
		{
			return configuration.OrderDatabasePath;
		}

		protected virtual String GetDatabaseName()
		{
			return "GalritroOrder.s3db";
		} 

		protected virtual String GetSyncDatabaseName()
		{
			return "Galritro_Order_sync.s3db";
		}

		#endregion

		/// <summary>
		/// When justUpdate is false, all items and PDF files are cleared before the response is
		/// applied. When it is true, items are left in place and surface types of updated items are
		/// replaced instead.
		/// </summary>
		public void Synchronize(Action<string> progressCallback, DateTime updatedTimestamp, bool justUpdate = false)
		{
            var syncFile = Path.Combine(this.Configuration.LocalDataPath, this.GetSyncDatabaseName());

		    this.deletedItemIds = new List<string>();
		    int numberOfInserts = 0;
		    int numberOfUpdates = 0;
		    int numberOfDeletes = 0;

		    using (var context = this.GetDataContext(this.Configuration))
		    {
		        string message = this.Configuration.GetApplicationMessage(Utility.Message.StartDataSynchronize);
		        progressCallback(message);

                // Select the data that's synchronized
                OrderItemSynchronizeResponse response = this.orderItemSynchronizeClient.GetSynchronizationData(justUpdate, updatedTimestamp);

		        if (!response.Success)
		        {
		            string errorMessage = response.ErrorMessage;
		            // Falls back to a configured message when the service reports failure without
		            // an error text.
		            if (String.IsNullOrWhiteSpace(errorMessage))
		            {
                        errorMessage = this.Configuration.GetApplicationMessage(Utility.Message.ExceptionLocalStorageError);
		            }

                    throw new SynchronizationException(errorMessage);
		        }

                // Create the sync file
                if (File.Exists(syncFile))
                {
                    File.Delete(syncFile);
                }
                // Any leftover sync file is deleted first because File.Copy without overwrite
                // throws when the target already exists.
                File.Copy(this.GetDatabasePath(this.Configuration), syncFile);

                // Now start the synchronization and perform all the operations on the database.
		        message = this.Configuration.GetApplicationMessage(Utility.Message.SynchronizeOrderItems);
		        progressCallback(message);
		        using (var syncContext = this.GetDataContext(syncFile))
		        {
                    // Paired with CloseConnectionForBulkInsert after the surface types are
                    // written.
                    syncContext.OpenConnectionForBulkInsert();

                    // Perform the core item data
		            syncContext.DeleteAll<BaseUnit>();
                    // Base units, surface types and suppliers are replaced wholesale on every run,
                    // in both modes.
                    syncContext.InsertMappedObjects(response.CoreItemData.BaseUnits);

		            syncContext.DeleteAll<SurfaceType>();
                    syncContext.InsertMappedObjects(response.CoreItemData.SurfaceTypes);

		            syncContext.DeleteAll<Supplier>();
                    syncContext.InsertMappedObjects(response.CoreItemData.Suppliers);

		            if (!justUpdate)
		            {
		                syncContext.DeleteAll<Item>();
		                syncContext.DeleteAll<PdfFile>();
		            }

                    // Perform the inserts of the items for the item data
                    Console.WriteLine("Coreitemdata completed " + DateTime.Now.ToString("HH:mm:ss tt zz"));

                    int numberOfRecords = response.DynamicItemData.Items.Count();
                    Console.WriteLine("There are " + numberOfRecords + " items.");
		            foreach (Item item in response.DynamicItemData.Items)
		            {
                        // Every incoming item first loses its PDF rows, looked up by item.Id, so
                        // only the PDFs in the response remain afterwards.
                        syncContext.DeleteMappedObjectsByMappedParent(typeof(PdfFile), typeof(Item), item.Id);

		                // Operations are compared case-insensitively. Any value other than delete
		                // or update, including an unknown one, goes to the insert branch.
		                if (item.Operation.ToLower().Equals("delete"))
		                {
                            syncContext.DeleteMappedObject(item);
                            numberOfDeletes++;
		                }
		                else if (item.Operation.ToLower().Equals("update"))
		                {
                            numberOfUpdates++;
		                    // Delete all items...
                            if (!this.deletedItemIds.Contains(item.ItemId))
		                    {
                                // Only the first update for an external ItemId clears the old
                                // rows. For example, two updates with ItemId "A" in one response:
                                // the first removes every stored "A" row and inserts itself, the
                                // second skips the removal and is added alongside.
                                var items = syncContext.GetItemsByExternalId(item.ItemId).ToList();
                                foreach (Item itemToDelete in items)
                                {
                                    syncContext.DeleteMappedObject(itemToDelete);
                                }
                                this.deletedItemIds.Add(item.ItemId);
		                    }

                            // Check if an item is not just to be inserted for a package....
                            bool checkIfItemExists = syncContext.CheckIfItemAlreadyExistsByItemIdPackageAndItemGroup(item);
                            // An item matching an existing row by item ID, package and item group
                            // is not written again.
                            if (!checkIfItemExists)
                            {
                                syncContext.InsertOrUpdateItem(item);
                            }

					        if (item.PdfFiles != null)
					        {
					            foreach (var pdfFile in item.PdfFiles)
					            {
					                // PDFs are linked to the item's own Id, not to its external
					                // ItemId.
					                pdfFile.ItemId = item.Id.ToString();
					                syncContext.InsertOrUpdatePdf(pdfFile);
					            }
					        }
                                      
		                }
		                else
		                {
                            // Counted as an insert even though InsertOrUpdateItem is used.
                            numberOfInserts++;
		                    syncContext.InsertOrUpdateItem(item);
					        if (item.PdfFiles != null)
					        {
					            foreach (var pdfFile in item.PdfFiles)
					            {
					                pdfFile.ItemId = item.Id.ToString();
					                syncContext.InsertOrUpdatePdf(pdfFile);
					            }
					        }
		                }
		                this.previousExternalItemId = item.ItemId;
		            }
                    Console.Out.WriteLine("Items completed " + DateTime.Now.ToString("HH:mm:ss tt zz"));
                    
                    // In update mode, surface types are replaced per item. ItemIds carrying an
                    // update operation are collected without duplicates, and all their stored
                    // surface types are deleted before the response's surface types are written
                    // below.
                    if (justUpdate)
		            {
                        // Delete all surfacetypes...
		                List<string> itemIdsToBeUpdated = new List<string>();
		                foreach (ItemSurfaceType itemSurfaceType in response.DynamicItemData.ItemSurfaceTypes)
		                {
		                    if (itemSurfaceType.Operation.ToLower().Equals("update"))
		                    {
		                        itemIdsToBeUpdated.Add(itemSurfaceType.ItemId);
		                    }
		                }
                        itemIdsToBeUpdated = itemIdsToBeUpdated.Distinct().ToList();

                        List<ItemSurfaceType> itemSurfaceTypesToDelete = new List<ItemSurfaceType>();
                        foreach (string itemId in itemIdsToBeUpdated)
                        {
                            itemSurfaceTypesToDelete.AddRange(syncContext.GetItemSurfaceTypesByItemId(itemId));
                        }

                        foreach (ItemSurfaceType itemSurfaceType in itemSurfaceTypesToDelete)
                        {
                            syncContext.DeleteMappedObject(itemSurfaceType);
                        }
		            }

                    // Then insert all surfacetypes...
                    foreach (ItemSurfaceType itemSurfaceType in response.DynamicItemData.ItemSurfaceTypes)
                    {
                        // Delete operations remove the row. Every other operation is inserted or
                        // updated.
                        if (itemSurfaceType.Operation.ToLower().Equals("delete"))
                        {
                            syncContext.DeleteMappedObject(itemSurfaceType);
                        }
                        else
                        {
                            syncContext.InsertOrUpdateItemSurfaceType(itemSurfaceType);
                        }

                    }

		            syncContext.CloseConnectionForBulkInsert();

                    Console.Out.WriteLine("item surfacetype completed " + DateTime.Now.ToString("HH:mm:ss tt zz"));
		        }

		    }

            // Cleared so the next run starts with no item IDs marked as already removed.
            this.deletedItemIds = null;

            Console.WriteLine("Inserting completed " + DateTime.Now.ToString("HH:mm:ss tt zz") + " " + numberOfDeletes + " deleted, " + numberOfInserts + " inserted, " + numberOfUpdates + " updated.");
            var dest = Path.Combine(this.Configuration.LocalDataPath, this.GetDatabaseName());
            // Overwrites the order database with the finished copy, then removes the sync file.
            File.Copy(syncFile, dest, true);
            File.Delete(syncFile);
		}

		private bool IsThisANewItemId(string itemId)
		{
		    // True when no item has been processed yet or the given ID differs from the last one.
		    return String.IsNullOrWhiteSpace(this.previousExternalItemId) || !this.previousExternalItemId.Equals(itemId);
		}
	}
}
