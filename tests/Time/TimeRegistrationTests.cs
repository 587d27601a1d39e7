/*
 * Tests time registration as the monteur. The tests cover the calendar, choosing a customer,
 * project and object, adding new ones, entering hours and confirming the day. OpenCalendar and
 * RegisterHours lead the app to these screens. Registrations reads the app's local
 * time-registration data, and Sent looks up what the service stub received for one registration
 * through its ExternalId. Service.State is shared with the stub and is read or changed under a
 * lock on it. The tests that change it put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;
using Galritro.Tests.Service;
using Galritro.Tests.Start;
using Xunit;

namespace Galritro.Tests.Time
{
	/// <summary>
	/// Time registration from the menu (monteur): the calendar, choosing the work, adding a customer, project or object,
	/// registering hours and confirming the day. Days are chosen relative to today: the stub's week schedule covers the
	/// weeks around today, Monday to Friday (Friday until 12:00, the other days until 16:00).
	/// </summary>
	public class TimeRegistrationTests : AppTest
	{
		public TimeRegistrationTests (ServiceFixture service)
			: base (service)
		{
		}

		string OpenCalendar ()
		{
			// OpenCalendar logs in and closes the dialog that follows the login.
			LogIn ("monteur");
			Device.Dialog ("OK");
			// For the monteur the menu is "Synchroniseren", "Uren registreren", so row 1 opens the
			// calendar.
			return TapMenu (1);
		}

		/// <summary>On the calendar: a new registration for the object Lindelaan 12 of Schilderwerk Lindelaan, then its hours.</summary>
		string RegisterHours (string travel, string work, string breakMinutes = "0")
		{
			NewRegistration (travel, work);
			// Break minutes default to "0".
			Device.Type ("etBreakAdvancedRegistration", breakMinutes);
			// Saving may show the "Nu de dag afsluiten?" dialog, so callers answer it after this
			// returns.
			return Device.Menu ("Menu_Status_ButtonItem");
		}

		/// <summary>The registrations the app keeps, in order.</summary>
		List<Registration> Registrations ()
		{
			// ToList materialises the ordered list before the using block disposes the data. The
			// lazy OrderBy alone would be enumerated only after disposal.
			using (var data = TimeRegistrationData ()) {
				// Ordering by the travel start puts the day's earliest registration first.
				return data.Registrations.OrderBy (r => r.StartTravelToWork).ToList ();
			}
		}

		/// <summary>What the service received for the registration.</summary>
		CreateTimeRegistrationRequest Sent (Registration registration)
		{
			lock (Service.State) {
				// The key is the id the service returned for the registration, stored locally as
				// ExternalId.
				return Service.State.Registrations[registration.ExternalId];
			}
		}

		[Fact]
		public void TheCalendarOpensOnTodayAnnouncesUnconfirmedDaysAndOffersNewRegistrationsWithinThreeDays ()
		{
			// Today is read once so that every relative day in the test comes from the same date.
			var today = DateTime.Today;
			var screen = OpenCalendar ();

			Assert.StartsWith ("CalendarActivity", screen);
			// "MMMM yyyy" with nl-NL gives the full Dutch month name and a four-digit year, as in
			// the calendar title.
			Assert.Contains ("title TextView \"" + today.ToString ("MMMM yyyy", new CultureInfo ("nl-NL")) + "\"", screen);
			Assert.Contains ("background tile_selectedday | calItemText TextView \"" + today.Day + "\"", screen);
			Assert.Contains ("menu: Menu_Status_ButtonItem \"Toevoegen\"", screen);
			Assert.DoesNotContain ("dialog", screen);

			// New registrations are offered only within three days back: four days ago shows no
			// menu, three days ago shows "Toevoegen".
			Assert.DoesNotContain ("menu:", PickDay (today.AddDays (-4)));
			Assert.Contains ("menu: Menu_Status_ButtonItem \"Toevoegen\"", PickDay (today.AddDays (-3)));
			// Three months ahead lies outside the stub's contract weeks, so picking that day gives
			// a warning instead.
			Assert.Contains ("dialog \"Let op\": \"Geen contractgegevens bekend voor deze datum\" [OK]", PickDay (today.AddMonths (3)));
			Device.Dialog ("OK");

			// An illness registration on the weekday before today, not confirmed: announced when the calendar opens again.
			PickDay (WeekdayBefore (today));
			Device.Menu ("Menu_Status_ButtonItem");
			Device.Tap ("btnIllnessTimeObjectSelection");
			Device.Type ("etTimeStartWorkAdvancedRegistration", "07:30");
			// Saving without confirming the day asks whether to close it; "Nee" below keeps the
			// day unconfirmed.
			Assert.Contains ("dialog \"Let op\": \"Nu de dag afsluiten?\"", Device.Menu ("Menu_Status_ButtonItem"));
			screen = Device.Dialog ("Nee");
			Assert.Contains ("[0] tvProjectHoursOverview TextView \"Ziek\" | tvHoursHoursOverview TextView \"07:30 - ", screen);

			// After a restart the calendar announces the unconfirmed earlier day, and OK opens its
			// registration with the 07:30 start.
			Start ();
			screen = TapMenu (1);
			Assert.Contains ("dialog \"Let op\": \"  Er zijn niet afgesloten dagen in het verleden.", screen);
			screen = Device.Dialog ("OK");
			Assert.StartsWith ("AdvancedTimeRegistrationActivity", screen);
			Assert.Contains ("etTimeStartWorkAdvancedRegistration EditText \"07:30\"", screen);
		}

		[Fact]
		public void ChoosingTheWorkFiltersTheListsAndKeepsTheObjectAsTheLastUsedOne ()
		{
			OpenCalendar ();
			PickDay (Workday ());
			Device.Menu ("Menu_Status_ButtonItem");

			// On a contract day the special leave types are offered.
			var screen = Device.Tap ("btnSpecialLeaveTimeObjectSelection");
			Assert.Contains ("[0] ActivityFragment_ListItem_Text TextView \"Bijzonder verlof\"", screen);
			Assert.Contains ("[1] ActivityFragment_ListItem_Text TextView \"Cursus\"", screen);
			Assert.Contains ("[2] ActivityFragment_ListItem_Text TextView \"Doktersbezoek\"", screen);
			Device.Back ();
			// Row 0 chooses the customer, row 1 the project and row 2 the object.
			ChooseTimeObject (0, "Vries");
			ChooseTimeObject (1, "Onderhoud");

			// Another customer: without a project its own objects are listed.
			Device.Pick ("lvTimeObjectSelection", 0);
			screen = Device.Type ("SearchTextView", "linde");
			Assert.Contains ("ListView ListView 1 rows", screen);
			Device.Pick ("ListView", 0);
			Assert.DoesNotContain ("Dorpsstraat", Device.Pick ("lvTimeObjectSelection", 2));
			Device.Tap ("BackButton");
			// The project list now offers the new customer's project and no longer offers the
			// project of De Vries.
			screen = Device.Pick ("lvTimeObjectSelection", 1);
			Assert.Contains ("tvLabelInspectionListItemValue TextView \"Schilderwerk Lindelaan\"", screen);
			Assert.DoesNotContain ("Onderhoud woning De Vries", screen);
			Device.Type ("SearchTextView", "Schilderwerk");
			Device.Pick ("ListView", 0);
			// With the project chosen, the objects are limited to that project's objects on the
			// Lindelaan.
			screen = Device.Pick ("lvTimeObjectSelection", 2);
			Assert.Contains ("tvLabelInspectionListItemValue TextView \"Woning Lindelaan 12 Utrecht\"", screen);
			Assert.Contains ("tvLabelInspectionListItemValue TextView \"Woning Lindelaan 14 Utrecht\"", screen);
			Assert.DoesNotContain ("Dorpsstraat", screen);
			Device.Type ("SearchTextView", "14");
			screen = Device.Pick ("ListView", 0);
			Assert.Contains ("[2] tvLabelInspectionListItem TextView \"Gebouwsoort\" | tvValueInspectionListItem TextView \"Woning Lindelaan 14 Utrecht\"", screen);
			// Once an object is chosen, "Ziek" is disabled.
			Assert.Contains ("btnIllnessTimeObjectSelection Button \"Ziek\" disabled", screen);

			screen = Device.Menu ("Menu_Status_ButtonItem");
			Assert.StartsWith ("AdvancedTimeRegistrationActivity", screen);
			Assert.Contains ("tvCustomerAdvancedTimeRegistration TextView \"Woonstichting De Linde\"", screen);
			Assert.Contains ("tvProjectAdvancedTimeRegistration TextView \"Schilderwerk Lindelaan\"", screen);
			using (var data = TimeRegistrationData ()) {
				// The setting stores the local InternalId of object 402, the one just chosen, as a
				// string.
				var lastUsed = data.Settings.Single (s => s.Name == "LastUsedInternalInspectionObjectId").Value;
				Assert.Equal (data.InspectionObjects.Single (o => o.ExternalId == "402").InternalId.ToString (), lastUsed);
			}
		}

		[Fact]
		public void ACustomerProjectAndObjectAddedWhileChoosingAreSentAtOnceAndSelectable ()
		{
			OpenCalendar ();
			PickDay (Workday ());
			Device.Menu ("Menu_Status_ButtonItem");

			Device.Pick ("lvTimeObjectSelection", 0);
			// Each "AddButton" opens the add form for the list picked just before it: customer,
			// then project, then object.
			Device.Tap ("AddButton");
			Device.Type ("etNameAddCustomer", "Fam. Urenregistratie");
			Device.Type ("etCityAddCustomer", "Zeist");
			var screen = Device.Tap ("btnSaveAddCustomer");
			Assert.Contains ("tvLabelInspectionListItemValue TextView \"Fam. Urenregistratie\"", screen);
			Device.Type ("SearchTextView", "Urenregistratie");
			Device.Pick ("ListView", 0);

			Device.Pick ("lvTimeObjectSelection", 1);
			Device.Tap ("AddButton");
			Device.Tap ("btnAddOrganisationAddProject");
			Device.Pick ("lvOrganisationSelectionFragment", 0);
			screen = Device.Tap ("BtnProjectTypeAddProject");
			// Project type row 1 is "Regiewerk", and the listView pick below chooses it.
			Assert.Contains ("[1] tvLabelInspectionListItemValue TextView \"Regiewerk\"", screen);
			Device.Pick ("listView", 1);
			Device.Tap ("linearLayoutActivities/0", 0, "llActivitySwitch");
			screen = Device.Tap ("linearLayoutActivities/1", 2, "llActivitySwitch");
			// A selected activity switch gets the light_orange background.
			Assert.Contains ("llActivitySwitch LinearLayout background light_orange | tvActivity TextView \"Schilderwerk\"", screen);
			screen = Device.Tap ("btnSaveAddProject");
			Assert.Contains ("ListView ListView 1 rows", screen);
			Device.Pick ("ListView", 0);

			Device.Pick ("lvTimeObjectSelection", 2);
			Device.Tap ("AddButton");
			Device.Tap ("btnObjectTypeAddInspectionObject");
			Device.Pick ("lvObjectTypeSelection", 2);
			Device.Type ("etStreetAddInspectionObject", "Schoolweg");
			Device.Type ("etStreetNumberAddInspectionObject", "8");
			screen = Device.Tap ("btnSaveAddInspectionObject");
			// A new object's display name is its type name, then street and number.
			Assert.Contains ("tvLabelInspectionListItemValue TextView \"School Schoolweg 8\"", screen);
			Device.Pick ("ListView", 0);

			screen = Device.Menu ("Menu_Status_ButtonItem");
			Assert.StartsWith ("AdvancedTimeRegistrationActivity", screen);
			Assert.Contains ("tvCustomerAdvancedTimeRegistration TextView \"Fam. Urenregistratie\"", screen);
			// A project added without a name gets "Nieuw project 1".
			Assert.Contains ("tvProjectAdvancedTimeRegistration TextView \"Nieuw project 1\"", screen);

			lock (Service.State) {
				var customer = Service.State.Customers.Single (c => c.Name == "Fam. Urenregistratie");
				var project = Service.State.Projects.Single (p => p.CustomerId == customer.Id);
				Assert.Equal (new[] { "1", "2", "Nieuw project 1" }, new[] { project.OrganisationId, project.ProjectTypeId, project.Name });
				// The activities reach the stub as ActivityId|LocationId pairs, in the order they
				// were switched on.
				Assert.Equal (new[] { "1|1", "3|2" }, project.Activities.Select (a => a.ActivityId + "|" + a.LocationId));
				var inspectionObject = Service.State.Objects.Single (o => o.ProjectId == project.Id);
				Assert.Equal (new[] { "3", "Schoolweg", "8" }, new[] { inspectionObject.ObjectTypeId, inspectionObject.Street, inspectionObject.HouseNumber });
				using (var data = TimeRegistrationData ()) {
					// The local ExternalIds equal the stub's ids, so the customer and the object
					// were sent when saved and the returned ids were kept.
					Assert.Equal (customer.Id, data.Customers.Single (c => c.Name == "Fam. Urenregistratie").ExternalId);
					Assert.Equal (inspectionObject.Id, data.InspectionObjects.Single (o => o.Street == "Schoolweg").ExternalId);
				}
			}
		}

		[Fact]
		public void ObjectsOfNoOrAnUnknownTypeAreTakenInBySynchronisation ()
		{
			// One object has no type and one has type 99, which the stub does not know.
			var untyped = new[] {
				new Galritro.Service.ObjectRow { Id = "491", ProjectId = "301", Street = "Lindelaan", HouseNumber = "18", City = "Utrecht" },
				new Galritro.Service.ObjectRow { Id = "492", ProjectId = "301", ObjectTypeId = "99", Street = "Lindelaan", HouseNumber = "20", City = "Utrecht" }
			};
			lock (Service.State) {
				Service.State.Objects.AddRange (untyped);
			}
			// The finally block removes the rows again, so the other tests using the same fixture
			// never see them.
			try {
				Assert.Contains (Success, LogIn ("monteur"));
				using (var data = TimeRegistrationData ()) {
					// Without a known type, the display name is just street, number and city, as
					// in "Lindelaan 18 Utrecht".
					Assert.Equal (new[] { "Lindelaan 18 Utrecht", "Lindelaan 20 Utrecht" },
						data.InspectionObjects.Where (o => o.ExternalId.StartsWith ("49")).OrderBy (o => o.ExternalId).Select (o => o.DisplayName));
				}
			} finally {
				lock (Service.State) {
					Service.State.Objects.RemoveAll (untyped.Contains);
				}
			}
		}

		[Fact]
		public void RegisteredHoursAreStoredSentWithTheObjectAndKeepTheirLinksAcrossASynchronisation ()
		{
			var day = WeekdayBefore (DateTime.Today);
			OpenCalendar ();
			PickDay (day);
			// Two registrations on one day: the first travels at 07:30 and starts work at 08:00,
			// the second travels at 09:45 and starts at 10:00.
			foreach (var times in new[] { new[] { "07:30", "08:00" }, new[] { "09:45", "10:00" } }) {
				NewRegistration (times[0], times[1]);
				Device.Tap ("btnSelectActivityLocation");
				// Row 0 of the activity location list is chosen; the stub receives it as
				// LocationId "1".
				Device.Pick ("SelectInspectionObject_ListView", 0);
				Device.Type ("etBreakAdvancedRegistration", "30");
				Assert.Contains ("dialog \"Let op\": \"Nu de dag afsluiten?\" [Ja] [Nee] [Annuleer]", Device.Menu ("Menu_Status_ButtonItem"));
				Device.Dialog ("Nee");
			}

			Assert.StartsWith ("CalendarActivity", Device.Screen);
			// The first registration's work ends where the next one's travel starts. Work starts
			// at 08:00 and the next leaves at 09:45, so its row reads "08:00 - 09:45".
			Assert.Contains ("[0] tvProjectHoursOverview TextView \"Schilderwerk Lindelaan\" | tvHoursHoursOverview TextView \"08:00 - 09:45\" | imgHoursOverviewItem ImageView", Device.Screen);
			var sent = Sent (Registrations ().First ());
			Assert.Equal (new[] { "1", "401", "2", "1" }, new[] { sent.RegistrationTypeId, sent.ObjectId, sent.ActivityId, sent.LocationId });
			// AddHours(7.5) gives 07:30 on that day, and AddHours(8) gives 08:00.
			Assert.Equal (new[] { day.AddHours (7.5), day.AddHours (8) }, new[] { sent.StartTravelToWork, sent.StartWork });
			Assert.Equal ("30", sent.Break);
			Assert.False (sent.DayConfirmed);

			// Started again and synchronised (objects, activities and locations get new local ids), the day's last
			// registration opens from the announcement of the unconfirmed day with its object, activity and location, as
			// the day's second registration; confirming the day sends both with them.
			Start ();
			// Menu row 0 synchronises, which gives objects, activities and locations new local
			// ids; the test then checks that the registration's links survive.
			TapMenu (0);
			Device.Dialog ("OK");
			TapMenu (1);
			var screen = Device.Dialog ("OK");
			Assert.StartsWith ("AdvancedTimeRegistrationActivity", screen);
			// The second registration's travel field carries the label for the end time of the
			// previous project.
			Assert.Contains ("tvTimeLeaveSimpleRegistration TextView \"EINDTIJD VORIG PROJECT\"", screen);
			Assert.Contains ("tvCustomerAdvancedTimeRegistration TextView \"Woonstichting De Linde\"", screen);
			Assert.Contains ("btnSelectActivity Button \"Werkzaamheid - Glaszetten\"", screen);
			Assert.Contains ("btnSelectActivityLocation Button \"Locatie - Binnen\"", screen);
			Device.Menu ("Menu_Status_ButtonItem");
			// Both registrations must now be confirmed and still point to object 401, activity 2
			// and location 1.
			foreach (var registration in Registrations ()) {
				sent = Sent (registration);
				Assert.True (sent.DayConfirmed);
				Assert.Equal (new[] { "401", "2", "1" }, new[] { sent.ObjectId, sent.ActivityId, sent.LocationId });
			}
		}

		[Fact]
		public void MistakesInTheTimesGiveTheirMessageAndSaveNothing ()
		{
			var day = Workday ();
			OpenCalendar ();
			PickDay (day);
			RegisterHours ("07:30", "08:00");
			Device.Dialog ("Nee");

			// Travel at 10:00 with work starting at 09:45 is refused, because work must start
			// after leaving.
			Assert.Contains ("dialog \"Fout\": \"Aanvang werk moet later zijn dan vertrektijd.\" [OK]", RegisterHours ("10:00", "09:45"));
			Device.Dialog ("OK");
			// Travel at 07:45 comes before the previous registration's 08:00 work start, so it is
			// refused: projects must follow each other.
			Device.Type ("etTimeLeaveAdvancedRegistration", "07:45");
			Device.Type ("etTimeStartWorkAdvancedRegistration", "10:00");
			Assert.Contains ("dialog \"Fout\": \"Vertrektijd voor dit project moet later zijn dan de aanvang werk van het voorgaand project. Projecten dienen na elkaar geregistreerd te worden.\" [OK]",
				Device.Menu ("Menu_Status_ButtonItem"));
			Device.Dialog ("OK");
			// 18:00 lies outside the contract hours (until 16:00, or 12:00 on Friday), so the app
			// asks about the on-call service; "Annuleer" saves nothing.
			Device.Type ("etTimeLeaveAdvancedRegistration", "18:00");
			Device.Type ("etTimeStartWorkAdvancedRegistration", "18:30");
			Assert.Contains ("dialog \"Let op\": \"Geen contracturen op dit tijdstip. Is dit een storingsdienst?\" [Ja] [Nee] [Annuleer]",
				Device.Menu ("Menu_Status_ButtonItem"));
			Device.Dialog ("Annuleer");

			// Two Backs return to the calendar, which still holds only the first registration.
			var screen = Device.Back ();
			screen = Device.Back ();
			Assert.StartsWith ("CalendarActivity", screen);
			Assert.Contains ("lvOverviewHours ListView 1 rows", screen);
			Assert.Single (Registrations ());
		}

		[Fact]
		public void ARegistrationTheServiceRefusesGivesItsErrorAndStaysOnTheScreen ()
		{
			OpenCalendar ();
			PickDay (Workday ());
			var monteur = Service.State.Users.Single (u => u.Username == "monteur");
			try {
				lock (Service.State) {
					// Changing the stub's password makes the service refuse the app's stored
					// credentials when it sends.
					monteur.Password = "gewijzigd";
				}
				RegisterHours ("07:30", "08:00");
				// Answering "Nee" saves and sends the registration; the refusal shows the error
				// and leaves the registration screen open.
				var screen = Device.Dialog ("Nee");
				Assert.StartsWith ("AdvancedTimeRegistrationActivity", screen);
				Assert.Contains ("dialog \"Fout\": \"Er is een onverwachte fout opgetreden.", screen);
			}
			finally {
				lock (Service.State) {
					// "geheim" is restored for the later tests that log in as monteur.
					monteur.Password = "geheim";
				}
			}
		}

		[Fact]
		public void ConfirmingTheDayCompletesConfirmsAndSendsItsRegistrations ()
		{
			var day = Workday ();
			// The stub's contract ends at 12:00 on Friday and at 16:00 on the other weekdays.
			var endOfContract = day.DayOfWeek == DayOfWeek.Friday ? "12:00" : "16:00";
			OpenCalendar ();
			PickDay (day);
			RegisterHours ("07:30", "08:00");
			Device.Dialog ("Nee");
			RegisterHours ("09:45", "10:00");

			// "Ja" on the close-day question opens "Dag afsluiten", with the end of work filled in
			// with the contract end.
			var screen = Device.Dialog ("Ja");
			Assert.Contains ("viewTitle TextView \"Dag afsluiten\"", screen);
			Assert.Contains ("etTimeEndWorkAdvancedRegistration EditText \"" + endOfContract + "\"", screen);
			screen = Device.Menu ("Menu_Status_ButtonItem");

			Assert.StartsWith ("CalendarActivity", screen);
			Assert.Contains ("[0] tvProjectHoursOverview TextView \"Schilderwerk Lindelaan\" | tvHoursHoursOverview TextView \"08:00 - 09:45\"\n", screen);
			// Confirming sets the last registration's end to the contract end. The earlier one
			// still ends at the next registration's 09:45 travel start.
			Assert.Contains ("[1] tvProjectHoursOverview TextView \"Schilderwerk Lindelaan\" | tvHoursHoursOverview TextView \"10:00 - " + endOfContract + "\"\n", screen);
			var sent = Registrations ().Select (Sent).ToList ();
			Assert.All (sent, r => Assert.True (r.DayConfirmed));
			// AddHours(9.75) is 09:45 on that day; TimeSpan.Parse turns "12:00" or "16:00" into
			// the time added to the day.
			Assert.Equal (new[] { day.AddHours (9.75), day + TimeSpan.Parse (endOfContract) }, sent.Select (r => r.EndWork));

			// A new registration on the confirmed day is a calamity registration.
			Assert.Contains ("dialog \"Let op\": \"Dag reeds afgesloten, storing registreren?\" [Ja] [Nee]", Device.Menu ("Menu_Status_ButtonItem"));
			// A calamity registration cannot be illness, so "Ziek" is disabled; the work must be
			// chosen in full.
			screen = Device.Dialog ("Ja");
			Assert.Contains ("btnIllnessTimeObjectSelection Button \"Ziek\" disabled", screen);
			ChooseTimeObject (0, "Linde");
			ChooseTimeObject (1, "Schilderwerk");
			ChooseTimeObject (2, "Lindelaan 12");
			screen = Device.Menu ("Menu_Status_ButtonItem");
			Assert.Contains ("viewTitle TextView \"Storingsdienst registreren\"", screen);
		}
	}
}
