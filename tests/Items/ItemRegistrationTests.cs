/*
 * UI tests of item registration, run through AppTest and Device, whose calls return a text dump of
 * the resulting screen. The asserts match the activity name, list rows, menu items and dialogs in
 * that text. The constructor logs in as "inspecteur". The helpers lead from the menu to a day, a
 * new time registration and its item registration, or add a license plate. After the UI steps, the
 * tests open the app's data with TimeRegistrationData and read the fixture's service state to
 * check what was stored on the device and what was sent.
 */
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.Tests.Service;
using Galritro.Tests.Start;
using Xunit;

namespace Galritro.Tests.Items
{
	/// <summary>
	/// Item registration (inspecteur): materials booked on a time registration of Schilderwerk Lindelaan (a Regiewerk
	/// project), its license plate, and sending both once the day is confirmed.
	/// </summary>
	public class ItemRegistrationTests : AppTest
	{
		public ItemRegistrationTests (ServiceFixture service)
			: base (service)
		{
			// Login leaves a dialog open, and it is dismissed with OK before any test starts.
			LogIn ("inspecteur");
			Device.Dialog ("OK");
		}

		/// <summary>From the menu: the calendar, on today or on a weekend the Friday before (a contract day).</summary>
		string OpenDay ()
		{
			TapMenu (4);
			return PickDay (Workday ());
		}

		/// <summary>On the day: a new registration for Lindelaan 12 with its times, then its item registration.</summary>
		string OpenItemRegistration ()
		{
			// The new registration runs from 07:30 to 08:00 on that day, and the returned screen
			// is whatever the item registration button opens.
			OpenDay ();
			NewRegistration ("07:30", "08:00");
			return Device.Tap ("btnItemRegistration");
		}

		/// <summary>From the license plate screen of the item registration: a new license plate.</summary>
		string NewLicensePlate (string name)
		{
			// The selection button opens the plate list, and the status menu there opens the
			// new-plate screen. The same menu item then saves the typed plate and returns to the
			// plate screen.
			Device.Tap ("AddLicensePlate_SelectButton");
			Device.Menu ("Menu_Status_ButtonItem");
			Device.Type ("NewLicensePlate_NameEditText", name);
			return Device.Menu ("Menu_Status_ButtonItem");
		}

		[Fact]
		public void BookedMaterialsAreKeptWithTheRegistrationAndShownWhenItIsOpenedAgain ()
		{
			// The new item registration has no entries: it opens on the item search (of the item registration data)
			var screen = OpenItemRegistration ();
			Assert.StartsWith ("ItemRegistrationItemSearchActivity", screen);
			Assert.Contains ("[2] tvSearchFilterKey TextView \"Verpakking\"", screen);
			Assert.DoesNotContain ("dialog", screen);
			// Booking "Rub" with amount 3 yields the entry shown as "Rubbol BL Satura wit".
			AddItem ("Rub", "3");

			// The second entry is filled in by hand from the search result: a description, the
			// second paint and unit choices (the unit shows as "stuks"), volume 1 and amount 4.
			Device.Tap ("btnOrderTabItemSearch");
			Device.Type ("searchNameView", "Schuur");
			Device.Tap ("btnSearch");
			Device.Tap ("btnAddItemResult");
			Device.Type ("etItemDescriptionNewOrderEntry", "Kwast plat 40 mm");
			Device.Tap ("btnPaintNewOrderEntry");
			Device.Pick ("ListView", 1);
			Device.Tap ("btnUnitNewOrderEntry");
			Device.Pick ("ListView", 1);
			Device.Type ("etVolumeNewOrderEntry", "1");
			Device.Type ("etAmountNewOrderEntry", "4");
			screen = Device.Tap ("btnSaveAddOrderEntryDetail");
			Assert.StartsWith ("ItemRegistrationActivity", screen);
			Assert.Contains ("TitleTextView TextView \"Overzicht boeking\"", screen);
			Assert.Contains ("[0] tvDescriptionOrderEntry TextView \"Rubbol BL Satura wit\" | tvAmountOrderEntry TextView \"3\"", screen);
			Assert.Contains ("[1] tvDescriptionOrderEntry TextView \"Kwast plat 40 mm\" | tvAmountOrderEntry TextView \"4\" | tvVolumeOrderEntry TextView \"1\" | tvUnitOrderEntry TextView \"stuks\"", screen);

			// A free entry of the draft, not stored yet, opens for editing
			screen = Device.Pick ("lvOrder", 1);
			Assert.StartsWith ("AddItemRegistrationEntryActivity", screen);
			Assert.Contains ("\"Kwast plat 40 mm\"", screen);
			Device.Back ();

			// Deleting row 0 removes the Rubbol entry and leaves only the free one.
			screen = Device.Tap ("lvOrder", 0, "btnDeleteOrderEntry");
			Assert.Contains ("lvOrder ListView 1 rows", screen);
			Assert.DoesNotContain ("Rubbol", screen);

			// Back in the registration, saving it saves the draft with it
			Device.Back ();
			// Answering "Nee" saves the registration without confirming the day; the last test
			// answers "Ja" to confirm it.
			Device.Menu ("Menu_Status_ButtonItem");
			Device.Dialog ("Nee");

			// Start restarts the app, so the entry shown afterwards must come from storage.
			Start ();
			OpenDay ();
			Device.Pick ("lvOverviewHours", 0);
			screen = Device.Tap ("btnItemRegistration");
			Assert.StartsWith ("ItemRegistrationActivity", screen);
			// Carriage returns are stripped because the expected text joins the list and its row
			// with a bare newline.
			Assert.Contains ("lvOrder ListView 1 rows\n    [0] tvDescriptionOrderEntry TextView \"Kwast plat 40 mm\" | tvAmountOrderEntry TextView \"4\" | tvVolumeOrderEntry TextView \"1\" | tvUnitOrderEntry TextView \"stuks\"", screen.Replace ("\r", ""));
			Assert.DoesNotContain ("dialog", screen);
		}

		[Fact]
		public void ALicensePlateIsChosenFromTheSynchronisedListOrAdded ()
		{
			OpenItemRegistration ();
			AddItem ("Rub", "3");
			// Submitting opens the plate screen, which shows no save menu until a plate is chosen.
			var screen = Device.Tap ("SubmitOrderButton");
			Assert.StartsWith ("AddLicensePlateActivity", screen);
			Assert.Contains ("AddLicensePlate_SelectButton Button \"Kenteken selecteren\"", screen);
			Assert.DoesNotContain ("menu:", screen);

			screen = Device.Tap ("AddLicensePlate_SelectButton");
			Assert.Contains ("[0] ActivityFragment_ListItem_Text TextView \"12-ABC-3\"", screen);
			// Picking the synchronised plate VX-123-Z shows it on the button and makes the save
			// menu appear.
			screen = Pick ("LicensePlateSelection_ListView", "VX-123-Z");
			Assert.StartsWith ("AddLicensePlateActivity", screen);
			Assert.Contains ("AddLicensePlate_SelectButton Button \"Kenteken: VX-123-Z\"", screen);
			Assert.Contains ("menu: Menu_Status_ButtonItem \"Opslaan\"", screen);

			screen = NewLicensePlate ("34-XYZ-5");
			Assert.StartsWith ("AddLicensePlateActivity", screen);
			Assert.Contains ("AddLicensePlate_SelectButton Button \"Kenteken: 34-XYZ-5\"", screen);
			// A plate added by hand also appears in the selection list.
			screen = Device.Tap ("AddLicensePlate_SelectButton");
			Assert.Contains ("ActivityFragment_ListItem_Text TextView \"34-XYZ-5\"", screen);
			Device.Back ();

			// Saving the plate returns to the time registration, which is then saved without
			// confirming the day.
			screen = Device.Menu ("Menu_Status_ButtonItem");
			Assert.StartsWith ("AdvancedTimeRegistrationActivity", screen);
			Device.Menu ("Menu_Status_ButtonItem");
			Device.Dialog ("Nee");
			using (var data = TimeRegistrationData ()) {
				// The new plate is stored dirty, since it is not yet synchronised, and the stored
				// order points to it by Id.
				var plate = data.LicensePlates.Single (p => p.Name == "34-XYZ-5");
				Assert.True (plate.IsDirty);
				Assert.Equal (plate.Id.ToString (), data.Orders.Single ().LicensePlateId);
			}
		}

		[Fact]
		public void AnEmptyOrBlankLicensePlateCannotBeSaved ()
		{
			OpenItemRegistration ();
			AddItem ("Rub", "3");
			Device.Tap ("SubmitOrderButton");
			Device.Tap ("AddLicensePlate_SelectButton");
			var screen = Device.Menu ("Menu_Status_ButtonItem");
			Assert.StartsWith ("NewLicensePlateActivity", screen);
			Assert.DoesNotContain ("menu:", screen);
			// The save menu shows for "34" but not for blanks only or for empty text, so a plate
			// name needs at least one non-space character.
			Assert.Contains ("menu: Menu_Status_ButtonItem \"Opslaan\"", Device.Type ("NewLicensePlate_NameEditText", "34"));
			Assert.DoesNotContain ("menu:", Device.Type ("NewLicensePlate_NameEditText", "   "));
			Assert.DoesNotContain ("menu:", Device.Type ("NewLicensePlate_NameEditText", ""));

			screen = Device.Back ();
			Assert.StartsWith ("LicensePlateSelectionActivity", screen);
			using (var data = TimeRegistrationData ()) {
				// Leaving the new-plate screen without saving must store no new plate.
				Assert.DoesNotContain (data.LicensePlates, p => p.IsDirty);
			}
		}

		[Fact]
		public void ConfirmingTheDaySendsTheItemRegistrationAndTheSynchronisationTheNewLicensePlate ()
		{
			OpenItemRegistration ();
			AddItem ("Rub", "3");
			Device.Tap ("SubmitOrderButton");
			NewLicensePlate ("56-KLM-7");
			// This saves the plate. The following menu steps, with "Ja", confirm the day and send
			// the item registration.
			Device.Menu ("Menu_Status_ButtonItem");

			Device.Menu ("Menu_Status_ButtonItem");
			Device.Dialog ("Ja");
			var screen = Device.Menu ("Menu_Status_ButtonItem");
			Assert.Contains ("dialog \"Verzonden\": \"De materialen zijn geboekt en de gegevens zijn verwijderd van uw toestel.\" [OK]\n", screen);
			screen = Device.Dialog ("OK");
			Assert.StartsWith ("CalendarActivity", screen);

			// After sending, the registration is confirmed on the device and the order with its
			// entries is removed. The service holds the item registration with the plate name, the
			// registration's external id and the one booked entry.
			using (var data = TimeRegistrationData ()) {
				var registration = data.Registrations.Single ();
				Assert.True (registration.IsConfirmed);
				Assert.Empty (data.Orders);
				Assert.Empty (data.GetAll<OrderEntry> ());
				// The fixture's service state is read under its own lock.
				lock (Service.State) {
					var sent = Service.State.ItemRegistrations.Single (r => r.LicensePlate == "56-KLM-7");
					Assert.Equal (registration.ExternalId, sent.RegistrationId);
					var entry = Assert.Single (sent.OrderEntries);
					Assert.Equal (new[] { "Rubbol BL Satura wit", "3" }, new[] { entry.ItemName, entry.Amount });
					// Sending the item registration does not send the new plate itself; that is
					// left to synchronisation.
					Assert.DoesNotContain ("56-KLM-7", Service.State.LicensePlates);
				}
			}

			Device.Back ();
			// Menu item 2 runs the synchronisation, which reports "Gelukt", delivers the plate to
			// the service and clears its dirty flag on the device.
			Assert.Contains ("dialog \"Gelukt\"", TapMenu (2));
			lock (Service.State) {
				Assert.Contains ("56-KLM-7", Service.State.LicensePlates);
			}
			using (var data = TimeRegistrationData ()) {
				Assert.False (data.LicensePlates.Single (p => p.Name == "56-KLM-7").IsDirty);
			}
		}
	}
}
