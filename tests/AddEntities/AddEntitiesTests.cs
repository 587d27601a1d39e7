/*
 * Drives the app through the device stub as the inspecteur user to check adding entities. Each
 * test first runs OpenObjectSelection, then taps, types and picks on the add screens, and asserts
 * on the screen text that Tap, Type, Pick and Dialog return. Leaving a screen with unsent work
 * shows Badge. TapMenu (2) then synchronises, and the test locks Service.State to check what the
 * stub received. The cause test needs ChoosePart and btnVerder before OpenCauses and Synchronise.
 * The random name suffix keeps rows looked up by name from matching rows that other tests made in
 * the same stub.
 */
using System;
using System.Linq;
using System.Text;
using Galritro.Tests.Service;
using Galritro.Tests.Start;
using Xunit;

namespace Galritro.Tests.AddEntities
{
	/// <summary>
	/// Adding customers, projects, objects and object parts in object selection, and causes in the inspection list, as
	/// the inspecteur against the service stub; what is added is sent at the next synchronisation from the menu.
	/// </summary>
	public class AddEntitiesTests : AppTest
	{
		// Names told apart from the other tests' in the stub.
		readonly string name = Guid.NewGuid ().ToString ("N").Substring (0, 8);

		public AddEntitiesTests (ServiceFixture service)
			: base (service)
		{
		}

		/// <summary>
		/// Adds a customer, then a project, an object and a part, each new row becoming the
		/// selection for the next level. One synchronisation then has to deliver the whole chain
		/// with its foreign keys linked.
		/// </summary>
		[Fact]
		public void ACustomerProjectObjectAndPartAddedWhileSelectingAreSelectableAtOnceAndSentInOrder ()
		{
			OpenObjectSelection ();
			Choose ("Klantsoort", "Bedrijf");

			Pick ("listView", "Klant");
			Device.Tap ("AddButton");
			Device.Type ("etNameAddCustomer", "Bakkerij " + name);
			Device.Type ("etCityAddCustomer", "Zeist");
			Device.Tap ("btnSaveAddCustomer");
			// Picking the new row from the list must fill the Klant field at once, with no
			// synchronisation in between.
			Assert.Contains ("\"Klant\" | tvValueInspectionListItem TextView \"Bakkerij " + name + "\"", Pick ("ListView", "Bakkerij " + name));

			// A regiewerk project with painting outside.
			Pick ("listView", "Project");
			Device.Tap ("AddButton");
			Device.Tap ("btnAddOrganisationAddProject");
			Pick ("lvOrganisationSelectionFragment", "Galritro Onderhoud");
			Device.Tap ("BtnProjectTypeAddProject");
			Pick ("listView", "Regiewerk");
			// The first activity row's switch turns light_orange when tapped, which selects
			// Schilderwerk. The stub later receives this as the activity|location pair 1|2.
			Assert.Contains ("llActivitySwitch LinearLayout background light_orange | tvActivity TextView \"Schilderwerk\"",
				Device.Tap ("linearLayoutActivities/1", 0, "llActivitySwitch"));
			Device.Tap ("btnSaveAddProject");
			Assert.Contains ("\"Project\" | tvValueInspectionListItem TextView \"Nieuw project 1\"", Pick ("ListView", "Nieuw project 1"));

			Pick ("listView", "Gebouwsoort");
			Device.Tap ("AddButton");
			Device.Tap ("btnObjectTypeAddInspectionObject");
			Assert.Contains ("btnObjectTypeAddInspectionObject Button \"Gebouwsoort - Bedrijfspand\"", Pick ("lvObjectTypeSelection", "Bedrijfspand"));
			Device.Type ("etStreetAddInspectionObject", "Kerkstraat");
			Device.Type ("etStreetNumberAddInspectionObject", "3");
			Device.Type ("etZipAddInspectionObject", "3701 AB");
			Device.Type ("etCityAddInspectionObject", "Zeist");
			Device.Tap ("btnSaveAddInspectionObject");
			// The new object's list label joins type, street, number and city, so this pick also
			// checks the fields typed above.
			Pick ("ListView", "Bedrijfspand Kerkstraat 3 Zeist");

			Pick ("listView", "Gebouwdeel");
			Device.Tap ("AddButton");
			Device.Type ("etNameAddInspectionObjectPart", "Voorgevel");
			Device.Tap ("btnSaveAddInspectionObjectPart");
			var screen = Pick ("ListView", "Voorgevel");
			Assert.Contains ("\"Gebouwdeel\" | tvValueInspectionListItem TextView \"Voorgevel\"", screen);
			// Once a part is chosen, all levels are filled and Koppelen must not be disabled.
			Assert.DoesNotContain ("\"Koppelen\" disabled", screen);

			// Leaving with unsent additions shows the Badge. After a successful synchronisation
			// and dismissing its dialog the Badge is gone, meaning everything was sent.
			Assert.Contains (Badge, Device.Tap ("btnBack"));
			Assert.Contains (Success, TapMenu (2));
			Assert.DoesNotContain (Badge, Device.Dialog ("OK"));
			lock (Service.State)
			{
				// Single also fails on zero or duplicate rows, so a double post of any level fails
				// the test. Each lookup follows the previous one's Id.
				var customer = Service.State.Customers.Single (c => c.Name == "Bakkerij " + name);
				var project = Service.State.Projects.Single (p => p.CustomerId == customer.Id);
				var inspectionObject = Service.State.Objects.Single (o => o.ProjectId == project.Id);
				var part = Service.State.ObjectParts.Single (p => p.ObjectId == inspectionObject.Id);
				// Bedrijf, chosen as Klantsoort above, is expected to arrive as CustomerTypeId 3.
				Assert.Equal ("3 Zeist", customer.CustomerTypeId + " " + customer.City);
				Assert.Equal ("2 2 Nieuw project 1 1|2", string.Join (" ", project.OrganisationId, project.ProjectTypeId, project.Name,
					string.Join (",", project.Activities.Select (a => a.ActivityId + "|" + a.LocationId))));
				Assert.Equal ("2 Kerkstraat 3 3701 AB Zeist", string.Join (" ", inspectionObject.ObjectTypeId, inspectionObject.Street,
					inspectionObject.HouseNumber, inspectionObject.Zipcode, inspectionObject.City));
				Assert.Equal ("Voorgevel", part.Name);
				// Posted one after the other: each got the stub's next id.
				Assert.Equal (new[] { 1, 2, 3 }, new[] { project.Id, inspectionObject.Id, part.Id }.Select (id => int.Parse (id) - int.Parse (customer.Id)));
			}
		}

		/// <summary>
		/// An Offerte project needs a calculation. After synchronisation, the object of that
		/// calculation must point at the new project.
		/// </summary>
		[Fact]
		public void AnOfferProjectTakesOverTheObjectsOfTheCustomersCalculation ()
		{
			OpenObjectSelection ();
			Choose ("Klantsoort", "Woningcorporatie");
			Choose ("Klant", "Woonstichting De Linde");
			Pick ("listView", "Project");
			Device.Tap ("AddButton");
			Device.Tap ("btnAddOrganisationAddProject");
			Pick ("lvOrganisationSelectionFragment", "Galritro Schilders");
			Device.Tap ("BtnProjectTypeAddProject");
			Pick ("listView", "Offerte");
			Device.Tap ("btnCalculationAddProject");
			Pick ("lvCalculationSelection", "Calculatie schilderwerk Lindelaan 16");
			Device.Tap ("btnSaveAddProject");
			Pick ("ListView", "Nieuw project 1");
			// Once the project is chosen, the object list already offers the calculation's object,
			// before any synchronisation.
			Assert.Contains ("\"Woning Lindelaan 16 Utrecht\"", Pick ("listView", "Gebouwsoort"));

			Device.Tap ("BackButton");
			Device.Tap ("btnBack");
			Assert.Contains (Success, TapMenu (2));
			lock (Service.State)
			{
				// Customer "102" with calculation "201" identifies the new project. Object "405"
				// must carry that project's Id as its ProjectId.
				var project = Service.State.Projects.Single (p => p.CustomerId == "102" && p.CalculationId == "201");
				Assert.Equal (project.Id, Service.State.Objects.Single (o => o.Id == "405").ProjectId);
			}
		}

		/// <summary>
		/// Each add form is saved with its required fields empty. The test checks the exact error
		/// text and finally that nothing is left to send.
		/// </summary>
		[Fact]
		public void SavingWithAMandatoryFieldEmptyShowsTheScreensMessageAndSavesNothing ()
		{
			OpenObjectSelection ();
			Pick ("listView", "Project");
			// A project cannot be added before a customer is chosen, so the error appears on
			// AddButton, before the form opens.
			Assert.Contains ("dialog \"Fout\": \"Selecteer bij een nieuw project eerst een klant.\" [OK]", Device.Tap ("AddButton"));
			Device.Dialog ("OK");
			Device.Tap ("BackButton");

			Choose ("Klantsoort", "Particulier");
			Pick ("listView", "Klant");
			Device.Tap ("AddButton");
			Assert.Contains ("dialog \"Fout\": \"Vul een naam in\" [OK]", Device.Tap ("btnSaveAddCustomer"));
			Device.Dialog ("OK");
			Device.Tap ("btnBackAddCustomer");
			Pick ("ListView", "Fam. de Vries");

			Pick ("listView", "Project");
			Device.Tap ("AddButton");
			// The expected text is exact, including the leading space and the newline that join
			// the two messages. Both organisation and project type are missing here.
			Assert.Contains ("\"Fout\": \" Kies een Organisatie \nKies een Projectsoort\" [OK]", Device.Tap ("btnSaveAddProject"));
			Device.Dialog ("OK");
			Device.Tap ("btnAddOrganisationAddProject");
			Pick ("lvOrganisationSelectionFragment", "Galritro Schilders");
			// Back closes an open selection list and keeps what the form holds.
			Device.Tap ("BtnProjectTypeAddProject");
			Assert.Contains ("\"Organisatie - Galritro Schilders\"", Device.Back ());
			Assert.DoesNotContain ("Projectsoort selecteren", Device.Screen);
			Device.Tap ("BtnProjectTypeAddProject");
			Pick ("listView", "Offerte");
			// With the organisation kept and Offerte chosen, only the missing calculation is
			// reported. The line before it stays blank.
			Assert.Contains ("\"Fout\": \" \nKies een Offerte\" [OK]", Device.Tap ("btnSaveAddProject"));
			Device.Dialog ("OK");
			Device.Tap ("BtnProjectTypeAddProject");
			Pick ("listView", "Regiewerk");
			Assert.Contains ("\"Fout\": \" \nSelecteer 1 of meerdere werkzaamheden\" [OK]", Device.Tap ("btnSaveAddProject"));
			Device.Dialog ("OK");
			// Back from the project, object and part screens (ClearTop) the object selection starts anew, as on Android.
			Assert.Contains ("\"Klantsoort\" | tvValueInspectionListItem TextView \"\"", Device.Tap ("btnBackAddProjectOfferte"));
			// The selection was cleared, so the levels needed for the object list are chosen
			// again.
			ChooseLevels (3);

			Pick ("listView", "Gebouwsoort");
			Device.Tap ("AddButton");
			Device.Type ("etStreetAddInspectionObject", "Kerkstraat");
			Device.Tap ("btnObjectTypeAddInspectionObject");
			// Back from the type list returns to the form with the typed street still there.
			Assert.Contains ("etStreetAddInspectionObject EditText \"Kerkstraat\"", Device.Back ());
			Assert.DoesNotContain ("lvObjectTypeSelection", Device.Screen);
			Assert.Contains ("dialog \"Fout\": \"Kies een Gebouw Type\" [OK]", Device.Tap ("btnSaveAddInspectionObject"));
			Device.Dialog ("OK");
			Device.Tap ("btnBackAddInspectionObject");
			ChooseLevels (4);

			Pick ("listView", "Gebouwdeel");
			Device.Tap ("AddButton");
			Assert.Contains ("dialog \"Fout\": \"Vul een naam in\" [OK]", Device.Tap ("btnSaveAddInspectionObjectPart"));
			Device.Dialog ("OK");
			Device.Tap ("btnBackAddInspectionObjectPart");

			// Nothing was saved, so leaving shows no Badge.
			Assert.DoesNotContain (Badge, Device.Tap ("btnBack"));
		}

		/// <summary>
		/// A cause added in the inspection is sent and gets the stub's id. After its name is
		/// edited, the next synchronisation must change that same row rather than add a new one.
		/// </summary>
		[Fact]
		public void ACauseAddedInTheInspectionIsSentAndItsNameEditedLaterIsUpdatedUnderItsOwnId ()
		{
			OpenObjectSelection ();
			ChoosePart ();
			Device.Tap ("btnVerder");

			OpenCauses ();
			Device.Tap ("btnAddInspectionListItemValue");
			Assert.Contains ("dialog \"Fout\": \"Vul een oorzaak in\" [OK]", Device.Tap ("btnSaveAddCause"));
			Device.Dialog ("OK");
			Device.Type ("etNameAddCause", "Vorst " + name);
			Assert.Contains ("TextView \"Vorst " + name + "\" | btnEditInspectionListItemValue Button \"Wijzigen\"", Device.Tap ("btnSaveAddCause"));
			Assert.Contains (Success, Synchronise ());
			string id;
			lock (Service.State)
			{
				// Keeps the id the stub assigned so the later check can find the same cause after
				// its rename.
				id = Service.State.Defects ().Single (d => d.Name == "Scheurvorming").Causes.Single (c => c.Name == "Vorst " + name).Id;
			}

			// The cause as the stub sent it back: edit its name.
			Device.Dialog ("OK");
			OpenCauses ();
			// The third argument taps the row's Wijzigen button, which opens the edit form filled
			// with the current name.
			var screen = Pick ("lvInspectionSelection", "Vorst " + name, "btnEditInspectionListItemValue");
			Assert.Contains ("etNameAddCause EditText \"Vorst " + name + "\"", screen);
			Device.Type ("etNameAddCause", "Nachtvorst " + name);
			Device.Tap ("btnSaveAddCause");
			Assert.Contains (Success, Synchronise ());
			lock (Service.State)
			{
				// The row with the first id now holds the new name. Single would fail if the edit
				// had created a second cause.
				Assert.Equal ("Nachtvorst " + name, Service.State.Defects ().SelectMany (d => d.Causes).Single (c => c.Id == id).Name);
			}
		}

		// Logs in and opens object selection as the user does: chooses a picture and changes its object part.
		void OpenObjectSelection ()
		{
			// The OK dismisses the dialog shown after login. Picture (1, ...) attaches the ASCII
			// bytes "JPEG" as the picture's content.
			LogIn ("inspecteur");
			Device.Dialog ("OK");
			Picture (1, Encoding.ASCII.GetBytes ("JPEG"));
			Device.Tap ("btnVerder");
			Device.Tap ("buttonWijzigenObjectPart");
		}

		// From the attached picture: starts the inspection of a crack in the brickwork and opens its causes.
		void OpenCauses ()
		{
			Device.Tap ("btnThree");
			// Chunk (2) pairs each list with the value picked in it: Element gets Gevel,
			// Ondergrond gets Metselwerk, and Gebrek gets Scheurvorming.
			foreach (var choice in new[] { "Element", "Gevel", "Ondergrond", "Metselwerk", "Gebrek", "Scheurvorming" }.Chunk (2))
			{
				Pick ("listViewInspection", choice[0]);
				Pick ("lvInspectionSelection", choice[1]);
			}
			Pick ("listViewInspection", "Oorzaak");
		}

		// From the causes back to the menu, and synchronise there.
		string Synchronise ()
		{
			Device.Tap ("btnBackInspectionList");
			// The added or edited cause is unsent, so leaving the inspection must show the Badge
			// before the menu.
			Assert.Contains (Badge, Device.Tap ("btnBackInspection"));
			return TapMenu (2);
		}
	}
}
