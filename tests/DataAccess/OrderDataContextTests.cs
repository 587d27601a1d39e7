/*
 * Checks the item queries of OrderDataContext on a throwaway database file that each test creates
 * through TemporaryDatabase and deletes after the context is disposed. CreateItems seeds a fixed
 * catalogue of three items, and Filter turns a column name and a value into the filter object the
 * queries take. The tests then compare several results: filtered item lists and counts, the
 * distinct property values left under other filters, the stored timestamps, and lookup and
 * deletion of child rows by their parent. Expected name lists are written in alphabetical order,
 * so the item query is expected to return items sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.DataAccess
{
	public class OrderDataContextTests
	{
		/// <summary>
		/// Every item gets the same manufacturer, base unit "L" and volume "1", so each result is
		/// expected to show the package "1 liter", built from the volume and the base unit's name.
		/// ItemId equals the name, and the order test later looks the item up by that same string.
		/// </summary>
		private static Item NewItem(string name, string supplierId, string location, string paint)
		{
			return new Item { ItemId = name, Name = name, SupplierId = supplierId, Location = location, Paint = paint, Manufacturer = "Sikkens", BaseUnitId = "L", Volume = "1", Timestamp = new DateTime(2015, 3, 1) };
		}

		/// <summary>
		/// Muurverf (S1, binnen, paint, surface W, pdf), Grondverf (S2, beide, paint, surface H), Kwast (S1, buiten, non-paint).
		/// </summary>
		private static OrderDataContext CreateItems(TemporaryDatabase database)
		{
			// The caller owns the returned context, and the nested using blocks dispose it before
			// the database file is deleted.
			var context = new OrderDataContext(database.Path);
			context.InsertMappedObject(new BaseUnit { Id = "L", Name = "liter" });
			context.InsertOrUpdateSupplier(new Supplier { Id = "S1", Name = "Verfgroothandel" });
			context.InsertOrUpdateSupplier(new Supplier { Id = "S2", Name = "Bouwmarkt" });
			context.InsertMappedObjects(new[] { new SurfaceType { Id = "W", Name = "Muur" }, new SurfaceType { Id = "H", Name = "Hout" } });

			var muurverf = NewItem("Muurverf", "S1", "binnen", "paint");
			context.InsertOrUpdateItem(muurverf);
			context.InsertOrUpdateItem(NewItem("Grondverf", "S2", "beide", "paint"));
			context.InsertOrUpdateItem(NewItem("Kwast", "S1", "buiten", "non-paint"));
			// This link of Muurverf carries the latest timestamp of all seeded rows, which is the
			// value LastUpdatedTimestamp is expected to return.
			context.InsertOrUpdateItemSurfaceType(new ItemSurfaceType { ItemId = "Muurverf", SurfaceTypeId = "W", Timestamp = new DateTime(2015, 3, 2) });
			context.InsertOrUpdateItemSurfaceType(new ItemSurfaceType { ItemId = "Grondverf", SurfaceTypeId = "H", Timestamp = new DateTime(2015, 3, 1) });
			// The PDF is linked through Muurverf's Id, read after its insert, which makes Muurverf
			// the only item with product information.
			context.InsertOrUpdatePdf(new PdfFile { ItemId = muurverf.Id.ToString(), Name = "Productblad", Url = "http://localhost/muurverf.pdf" });
			return context;
		}

		private static IItemProperty Filter(string columnName, string value)
		{
			// Any column name not listed, such as "Manufacturer" in the theory data, falls through
			// to a manufacturer filter.
			switch (columnName)
			{
				case "Location": return new Location { Name = value };
				case "Name": return new SearchName { Name = value };
				case "SupplierId": return new Supplier { Id = value };
				case "SurfaceTypeId": return new SurfaceType { Id = value };
				case "Paint": return new Paint { Name = value };
				default: return new Manufacturer { Name = value };
			}
		}

		/// <summary>
		/// Location matching is expected to ignore case and to count "beide" as both locations, so
		/// "binnen" and "Binnen" both give Grondverf and Muurverf. "verf" matches part of a name.
		/// With hasProductInformation true, only Muurverf, the item with a PDF, remains.
		/// </summary>
		[Theory]
		[InlineData("Location", "binnen", false, new[] { "Grondverf", "Muurverf" })]
		[InlineData("Location", "buiten", false, new[] { "Grondverf", "Kwast" })]
		[InlineData("Location", "Binnen", false, new[] { "Grondverf", "Muurverf" })]
		[InlineData("Name", "verf", false, new[] { "Grondverf", "Muurverf" })]
		[InlineData("SupplierId", "S1", false, new[] { "Kwast", "Muurverf" })]
		[InlineData("SurfaceTypeId", "W", false, new[] { "Muurverf" })]
		[InlineData("Paint", "non-paint", false, new[] { "Kwast" })]
		[InlineData("Manufacturer", "Sikkens", true, new[] { "Muurverf" })]
		public void ItemsAreFoundByTheirFilters(string columnName, string value, bool hasProductInformation, string[] expected)
		{
			using (var database = new TemporaryDatabase())
			using (var context = CreateItems(database))
			{
				var filters = new List<IItemProperty> { Filter(columnName, value) };

				var items = context.GetItemsByFilter(filters, hasProductInformation).ToList();

				Assert.Equal(expected, items.Select(item => item.Name));
				// Every case expects at least one item, so items[0] exists.
				Assert.Equal("1 liter", items[0].Package);
				// The count query must agree with the list query for the same filters and flag.
				Assert.Equal(expected.Length, context.GetItemCount(filters, hasProductInformation));
			}
		}

		[Fact]
		public void FilteredPropertyValuesFollowTheOtherFilters()
		{
			using (var database = new TemporaryDatabase())
			using (var context = CreateItems(database))
			{
				var supplierS1 = new List<IItemProperty> { Filter("SupplierId", "S1") };
				var paint = new List<IItemProperty> { Filter("Paint", "paint") };

				// Each query returns the values found among items that match the other filters.
				// Supplier S1 covers Muurverf (binnen) and Kwast (buiten). The paint filter covers
				// Muurverf and Grondverf, which have suppliers S1 and S2 and surface types W and
				// H. Results are sorted here because their order is not part of the check.
				Assert.Equal(new[] { "binnen", "buiten" }, context.GetFilteredLocation(supplierS1, false).Select(location => location.Name).OrderBy(name => name));
				Assert.Equal(new[] { "S1", "S2" }, context.GetFilteredSuppliers(paint, false).Select(supplier => supplier.Id).OrderBy(id => id));
				Assert.Equal(new[] { "H", "W" }, context.GetFilteredSurfaceTypes(paint, false).Select(surfaceType => surfaceType.Id).OrderBy(id => id));
				// Both S1 items share volume and unit, so only one package value is expected.
				Assert.Equal("1 liter", Assert.Single(context.GetFilteredPackages(supplierS1, false)).Name);
				Assert.Equal(new[] { "non-paint", "paint" }, context.GetFilteredPaintNonPaints(supplierS1, false).Select(p => p.Name).OrderBy(name => name));
			}
		}

		[Fact]
		public void SynchronizationTimestampIsReadBackAsWritten()
		{
			using (var database = new TemporaryDatabase())
			using (var context = CreateItems(database))
			{
				// The suppliers were stored through InsertOrUpdateSupplier while seeding, and the
				// synchronisation time is expected near the current clock, from five minutes
				// before to one minute after.
				var lastSynchronized = context.LastSynchronizedTimestamp();

				Assert.InRange(lastSynchronized, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1));
				// Reading the item back must keep its 2015 timestamp and leave the unset ItemGroup
				// null.
				var item = context.GetItemById(context.Items.First().Id.ToString());
				Assert.Equal(new DateTime(2015, 3, 1), item.Timestamp);
				Assert.Null(item.ItemGroup);
				Assert.Equal(new DateTime(2015, 3, 2), context.LastUpdatedTimestamp());
			}
		}

		[Fact]
		public void SupplierSynchronizationTimestampIsComparedAsADate()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new OrderDataContext(database.Path))
			{
				// S0 is inserted directly with an old SyncTimestamp, bypassing
				// InsertOrUpdateSupplier. The result must be S1's recent time, not S0's date in
				// 2015.
				context.InsertMappedObject(new Supplier { Id = "S0", Name = "Oud", SyncTimestamp = new DateTime(2015, 3, 1) });
				context.InsertOrUpdateSupplier(new Supplier { Id = "S1", Name = "Verfgroothandel" });

				Assert.InRange(context.LastSynchronizedTimestamp(), DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1));
			}
		}

		[Fact]
		public void OrderEntriesAreFoundAndPdfFilesDeletedByTheirParent()
		{
			using (var database = new TemporaryDatabase())
			using (var context = CreateItems(database))
			{
				var registrationId = Guid.NewGuid();
				var order = new Order { RegistrationId = registrationId.ToString(), TimestampLastChanged = DateTime.Now };
				// The second order and its entry check that loading by parent keeps entries of
				// other orders out.
				var otherOrder = new Order();
				context.InsertOrUpdateOrder(order);
				context.InsertOrUpdateOrder(otherOrder);
				var item = context.GetItemByExternalId("Muurverf");
				var entry = new OrderEntry { OrderId = order.Id.ToString(), Item = item, ItemAmount = "2" };
				context.InsertOrUpdateOrderEntry(entry);
				context.InsertOrUpdateOrderEntry(new OrderEntry { OrderId = otherOrder.Id.ToString(), Item = item, ItemAmount = "5" });

				// The order is found by the registration id stored as a string, and its entries
				// are loaded by the parent order's Id; only the entry with amount 2 belongs to it.
				var loaded = context.GetOrderByTimeRegistrationId(registrationId);
				loaded.LoadOrderEntries(context.GetMappedObjectsByMappedParent(typeof(OrderEntry), typeof(Order), loaded.Id).Cast<OrderEntry>().ToList());

				Assert.Equal(order.Id, loaded.Id);
				var loadedEntry = Assert.Single(loaded.OrderEntries);
				Assert.Equal(entry.Id, loadedEntry.Id);
				// The entry was saved with an Item object, and its ItemId is expected to be that
				// item's Id as a string.
				Assert.Equal(item.Id.ToString(), loadedEntry.ItemId);
				Assert.Null(loadedEntry.Specification);

				// Deleting by parent removes the PDF rows whose parent is Muurverf, so the lookup
				// by item then finds none.
				context.DeleteMappedObjectsByMappedParent(typeof(PdfFile), typeof(Item), item.Id);

				Assert.Empty(context.GetPdfFilesByItem(item));
			}
		}
	}
}
