/*
 * Drives the app's material-ordering and product-information screens end to end, as a user who
 * holds every permission, through the Device helpers that AppTest inherits. Each test checks the
 * printed screen text, and also the service stub's State or the app's own SQLite file
 * GalritroOrder.s3db. Each test gets a newly installed app, and the constructor has already logged
 * in on it. Reads and changes of Service.State happen inside lock blocks, as the fixture requires.
 * One test changes seeded item 1001 and puts it back in a finally block, so later tests in the
 * shared "Service" collection still see the seed.
 */
using System;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.Tests.Service;
using Galritro.Tests.Start;
using SQLite;
using Xunit;

namespace Galritro.Tests.Orders
{
	/// <summary>Ordering materials and product information, from the menu of a user with every permission (inspecteur).</summary>
	public class OrderTests : AppTest
	{
		/// <summary>
		/// The base constructor has already started the app, so the login screen is showing when
		/// this body runs.
		/// </summary>
		public OrderTests (ServiceFixture service)
			: base (service)
		{
			LogIn ("inspecteur");
			// Closes the dialog that follows the login, so each test begins on the menu.
			Device.Dialog ("OK");
		}

		[Fact]
		public void AnOrderOfAFoundAndAFreeEntryIsDeliveredAndSentToTheService ()
		{
			// A new order has no entries: the order button leads to the item search
			var screen = Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
			// Every screen text Device returns starts with the activity's name, which is how the
			// tests tell which screen is showing.
			Assert.StartsWith ("ItemSearchActivity", screen);
			// Filter row 2 is picked by index rather than by its text, so the test depends on the
			// seed's order of search filters.
			Device.Pick ("lvSearchFilters", 2);
			screen = Pick ("ListView", "Sikkens");
			Assert.Contains ("tvSearchFilterKey TextView \"Leverancier\" | tvSearchFilterValue TextView \"Sikkens\"", screen);
			// The supplier filter alone narrows the catalogue to 2 items before any name is typed.
			Assert.Contains ("tvItemsFound TextView \"2 gevonden\"", screen);
			Device.Type ("searchNameView", "Rub");
			screen = Device.Tap ("btnSearch");
			// The result's detail line joins the item's volume and supplier, which the order row
			// later splits into volume and unit.
			Assert.Contains ("[0] tvItemResultName TextView \"Rubbol BL Satura wit\" | tvItemResultDetail TextView \"2,5 liter - Sikkens\"", screen);
			Device.Pick ("lvItemResult", 0);
			Device.Type ("etAmountAddOrderEntryDetail", "3");
			Device.Type ("etSpecificationAddOrderEntryDetail", "RAL 9010");
			Device.Tap ("btnSaveAddOrderEntryDetail");

			// Not found: a free entry
			Device.Tap ("btnOrderTabItemSearch");
			// This search is expected to find no usable item, so btnAddItemResult opens the form
			// for an entry typed in by hand.
			Device.Type ("searchNameView", "Schuur");
			Device.Tap ("btnSearch");
			Device.Tap ("btnAddItemResult");
			Device.Type ("etItemDescriptionNewOrderEntry", "Kwast plat 40 mm");
			// Paint and unit are not typed: each button opens a pop-up list, and Pick chooses the
			// row by its text.
			Device.Tap ("btnPaintNewOrderEntry");
			Pick ("ListView", "Non-paint");
			Device.Tap ("btnUnitNewOrderEntry");
			Pick ("ListView", "stuks");
			Device.Type ("etVolumeNewOrderEntry", "1");
			Device.Type ("etAmountNewOrderEntry", "4");
			screen = Device.Tap ("btnSaveAddOrderEntryDetail");
			Assert.StartsWith ("OrderActivity", screen);
			// Rows are listed in the order they were added; the found item's volume and unit (2,5
			// liter) come from the catalogue, while those of the free entry come from the form.
			Assert.Contains ("[0] tvDescriptionOrderEntry TextView \"Rubbol BL Satura wit\" | tvAmountOrderEntry TextView \"3\" | tvVolumeOrderEntry TextView \"2,5\" | tvUnitOrderEntry TextView \"liter\"", screen);
			Assert.Contains ("[1] tvDescriptionOrderEntry TextView \"Kwast plat 40 mm\" | tvAmountOrderEntry TextView \"4\" | tvVolumeOrderEntry TextView \"1\" | tvUnitOrderEntry TextView \"stuks\"", screen);

			// Deleting row 0 removes the catalogue item, so the order that is sent holds exactly
			// one entry, the free one.
			screen = Device.Tap ("lvOrder", 0, "btnDeleteOrderEntry");
			Assert.Contains ("lvOrder ListView 1 rows", screen);
			Assert.DoesNotContain ("Rubbol", screen);

			Device.Tap ("SubmitOrderButton");
			Device.Tap ("btnDeliver");
			Device.Type ("etStreetOrderDelivery", "Lindelaan 12");
			Device.Type ("etCityOrderDelivery", "Utrecht");
			Device.Type ("etReceiverOrderDelivery", "Jan de Vries");
			screen = Device.Tap ("btnFinishOrderDelivery");
			Assert.Contains ("tvHeaderOrderDelivered TextView \"Bestelling verzonden\"", screen);

			lock (Service.State) {
				// The stub keeps the delivery as one string of street, city and receiver joined by
				// spaces, and that string singles out this test's order among those that other
				// tests sent.
				var order = Service.State.Orders.Single (o => o.Delivery == "Lindelaan 12 Utrecht Jan de Vries");
				var entry = Assert.Single (order.OrderEntries);
				// The stub receives every field as a string; the unit picked as "stuks" arrives as
				// BaseUnitId "2".
				Assert.Equal (new[] { "Kwast plat 40 mm", "Non-paint", "2", "1", "4" }, new[] { entry.ItemName, entry.Paint, entry.BaseUnitId, entry.Volume, entry.Amount });
			}

			// Sent, the order is no longer open: the order button starts a new one
			Device.Tap ("btnFinishOrderDelivered");
			// Once the order is sent it is no longer open, so the menu goes straight to the item
			// search, and the order overview tab is disabled because the new order is empty.
			screen = Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
			Assert.StartsWith ("ItemSearchActivity", screen);
			Assert.Contains ("btnOrderTabOrder Button \"Overzicht bestelling\" disabled", screen);
		}

		[Fact]
		public void NonPaintTakesOnlyTheFilterForPaintFromTheSearch ()
		{
			Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
			Device.Pick ("lvSearchFilters", 0);
			// Choosing Non-paint in filter row 0 leaves 4 filter rows, the last of which is
			// Verpakking.
			var screen = Pick ("ListView", "Non-paint");
			Assert.Contains ("lvSearchFilters ListView 4 rows", screen);
			Assert.Contains ("[3] tvSearchFilterKey TextView \"Verpakking\"", screen);
		}

		[Fact]
		public void AnOpenOrderIsListedAndOpensWithItsEntriesWhileANewOrderStartsEmpty ()
		{
			Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
			// Leaves an open order that holds one entry, 2 of the first item found for "Rub".
			AddItem ("Rub", "2");

			// Restarts the app with its in-memory sessions cleared, so the open order listed next
			// can only come from the app's stored files.
			Start ();
			var screen = Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
			Assert.StartsWith ("OpenOrdersActivity", screen);
			// An open order is titled with its date in dd-MM-yyyy format.
			Assert.Contains ("[0] TextView TextView \"Bestelling - " + DateTime.Now.ToString ("dd-MM-yyyy") + "\"", screen);
			screen = Device.Pick ("ListView", 0);
			Assert.StartsWith ("OrderActivity", screen);
			Assert.Contains ("[0] tvDescriptionOrderEntry TextView \"Rubbol BL Satura wit\" | tvAmountOrderEntry TextView \"2\"", screen);

			// Back returns to the list of open orders, whose NewOrderButton starts an empty order.
			Device.Back ();
			screen = Device.Tap ("NewOrderButton");
			Assert.StartsWith ("ItemSearchActivity", screen);
			Assert.Contains ("btnOrderTabOrder Button \"Overzicht bestelling\" disabled", screen);
		}

		[Fact]
		public void AnOrderWithoutEntriesOrWithoutADeliveryAddressCannotBeSentAndWithoutInternetIsStoredWithItsAddress ()
		{
			Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
			// With no entries, Back from the search lands on the order screen, where the submit
			// button is disabled.
			var screen = Device.Back ();
			Assert.StartsWith ("OrderActivity", screen);
			Assert.Contains ("lvOrder ListView 0 rows", screen);
			Assert.Contains ("SubmitOrderButton Button \"Bestellen\" disabled", screen);

			Device.Tap ("btnOrderTabItemSearch");
			AddItem ("Rub", "2");
			Device.Tap ("SubmitOrderButton");
			Device.Tap ("btnDeliver");
			// With only the receiver filled in, the send button stays disabled.
			screen = Device.Type ("etReceiverOrderDelivery", "Jan de Vries");
			Assert.Contains ("btnFinishOrderDelivery Button \"Verzenden\" disabled", screen);

			// Counts the stub's orders before the refused send, so the test can show that nothing
			// reached the stub.
			int sent;
			lock (Service.State) {
				sent = Service.State.Orders.Count;
			}
			// Calls the order logic directly, not through the disabled button, so the refusal of a
			// missing address is tested in the logic itself; the expected message starts with a
			// space.
			var refused = Assert.Throws<OrderServiceException> (() => new OrderLogic (Service.Configuration).SendOrder ());
			Assert.Equal (" Vul adresgegevens in", refused.Message);
			lock (Service.State) {
				Assert.Equal (sent, Service.State.Orders.Count);
			}

			Device.Type ("etStreetOrderDelivery", "Lindelaan 12");
			Device.Type ("etCityOrderDelivery", "Utrecht");
			// With the network off, finishing the order stores it instead of sending it, and the
			// header says so.
			Device.Network ("none");
			Assert.Contains ("tvHeaderOrderDelivered TextView \"Bestelling opgeslagen\"", Device.Tap ("btnFinishOrderDelivery"));
			using (var database = new SQLiteConnection (System.IO.Path.Combine (Device.DataFolder, "GalritroOrder.s3db"))) {
				var order = database.Table<Order> ().Single ();
				// The stored row keeps the address in DeliveryLocation and the receiver apart;
				// joined with a space they give the same string the stub receives as Delivery.
				Assert.Equal ("Lindelaan 12 Utrecht Jan de Vries", order.DeliveryLocation + " " + order.Receiver);
			}
		}

		[Fact]
		public void ProductInformationListsThePdfFilesOfAnItemFoundByItsSurfaceAndShowsAPickedOneOnceDownloaded ()
		{
			// Product information opens the same item search screen with its own header.
			var screen = Pick ("menuButtonsGrid", "Productinformatie", "MenuButton_Button");
			Assert.Contains ("tvHeaderItemSearch TextView \"Productinformatie\"", screen);
			Pick ("lvSearchFilters", "Ondergrond");
			screen = Pick ("ListView", "Hout");
			// The surface filter Hout alone matches 1 item.
			Assert.Contains ("tvItemsFound TextView \"1 gevonden\"", screen);
			Device.Tap ("btnSearch");
			screen = Device.Pick ("lvItemResult", 0);

			Assert.StartsWith ("ProductInformationActivity", screen);
			Assert.Contains ("tvProductInformation TextView \"Rubbol BL Satura wit\"", screen);
			// Carriage returns are removed so that the multi-line expected text matches on any
			// platform.
			Assert.Contains ("lvPdfFiles ListView 2 rows\n    [0] imgProductInfoCell ImageView | tvPdfFileName TextView \"Productblad Rubbol BL Satura\"\n    [1] imgProductInfoCell ImageView | tvPdfFileName TextView \"Veiligheidsblad Rubbol BL Satura\"\n", screen.Replace ("\r", ""));

			// Downloaded from the service and shown; picked again without a network, the stored file is shown.
			var served = System.IO.File.ReadAllBytes (System.IO.Path.Combine (AppContext.BaseDirectory, "pdf", "rubbol-bl-satura.pdf"));
			// The app saves the download in its data folder under the URL's file name.
			var file = System.IO.Path.Combine (Device.DataFolder, "rubbol-bl-satura.pdf");
			screen = Device.Pick ("lvPdfFiles", 0);
			Assert.StartsWith ("PdfViewerActivity", screen);
			// The viewer loads the local file URL, and the byte count it prints must equal the
			// size of the file the stub serves.
			Assert.Contains ("webViewer WebView url \"file://" + file + "\" " + served.Length + " bytes", screen);
			Assert.Equal (served, System.IO.File.ReadAllBytes (file));
			screen = Device.Tap ("btnBackToProductInfo");
			// After the download, row 0 shows the download-complete icon.
			Assert.Contains ("[0] imgProductInfoCell ImageView | tvPdfFileName TextView \"Productblad Rubbol BL Satura\" | imgProductInfoCellDownloadComplete ImageView\n", screen);
			Device.Network ("none");
			// With the network off, picking the row still opens the viewer, from the stored file.
			Assert.StartsWith ("PdfViewerActivity", Device.Pick ("lvPdfFiles", 0));
		}

		[Fact]
		public void TheDailyItemUpdateReplacesTheStalePdfFilesOfAnItem ()
		{
			// Keeps the seeded values so the finally block can restore them; State is shared by
			// every test in the collection.
			Item item;
			DateTime seededTimestamp;
			System.Collections.Generic.List<PdfFile> seededPdfFiles;
			lock (Service.State) {
				item = Service.State.Items.Single (i => i.ItemId == "1001");
				seededTimestamp = item.Timestamp;
				seededPdfFiles = item.PdfFiles;
			}
			try {
				lock (Service.State) {
					// A timestamp a minute ahead marks the item as changed since any timestamp the
					// app can hold.
					item.Timestamp = DateTime.Now.AddMinutes (1);
					// Keeps the first PDF and replaces the second one with a file the stub does
					// not serve.
					item.PdfFiles = new[] { item.PdfFiles[0], new PdfFile { Name = "Veiligheidsblad Rubbol BL Satura 2025", Url = "pdf/rubbol-bl-satura-vib-2025.pdf" } }.ToList ();
				}
				// A day later the items are due again
				using (var database = new SQLiteConnection (System.IO.Path.Combine (Device.DataFolder, "GalritroOrder.s3db"))) {
					// Sets every item's SyncTimestamp two days back, in the sortable "s" format,
					// so the app treats the items as due for the update.
					database.Execute ("update Item set SyncTimestamp = ?", DateTime.Now.AddDays (-2).ToString ("s"));
				}

				Pick ("menuButtonsGrid", "Materiaal bestellen", "MenuButton_Button");
				Device.Type ("searchNameView", "Rub");
				Device.Tap ("btnSearch");
				Device.Pick ("lvItemResult", 0);
				var screen = Device.Tap ("btnTabGoToProductInformation");

				// The second row has the new name, so the stale PDF list was replaced.
				Assert.Contains ("lvPdfFiles ListView 2 rows\n    [0] imgProductInfoCell ImageView | tvPdfFileName TextView \"Productblad Rubbol BL Satura\"\n    [1] imgProductInfoCell ImageView | tvPdfFileName TextView \"Veiligheidsblad Rubbol BL Satura 2025\"\n", screen.Replace ("\r", ""));

				// The service has no such file: the download fails and the row stays as it was.
				screen = Device.Pick ("lvPdfFiles", 1);
				Assert.Contains ("dialog \"Fout\": \"Er is een onverwachte fout opgetreden.\" [OK]", screen);
				// After the failed download the row has no download-complete icon.
				Assert.Contains ("[1] imgProductInfoCell ImageView | tvPdfFileName TextView \"Veiligheidsblad Rubbol BL Satura 2025\"\n", screen);
			}
			finally {
				lock (Service.State) {
					item.Timestamp = seededTimestamp;
					item.PdfFiles = seededPdfFiles;
				}
			}
		}
	}
}
