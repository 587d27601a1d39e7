using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.Tests.Service;
using Galritro.Tests.Start;
using Xunit;

namespace Galritro.Tests.SyncPhoto
{
	/// <summary>
	/// Synchronising from the menu, attaching a picture to an object part and inspecting it, as the inspecteur (every
	/// permission) against the service stub. Menu rows: 0 take a picture, 1 choose one, 2 synchronise.
	/// </summary>
	public class SyncPhotoTests : AppTest
	{
		// This test's picture file, told apart from the other tests' pictures in the stub by its bytes.
		readonly byte[] picture = Encoding.ASCII.GetBytes ("JPEG " + Guid.NewGuid ());

		public SyncPhotoTests (ServiceFixture service)
			: base (service)
		{
		}

		[Fact]
		public void SynchronisingFromTheMenuSendsTheAttachedPictureAfterTheFirstLoginBroughtTheStubsData ()
		{
			var screen = LogIn ("inspecteur");
			Assert.Contains (Success, screen);
			// No badge: after the first synchronisation nothing waits to be sent.
			Assert.DoesNotContain (Badge, Device.Dialog ("OK"));

			// The gallery offers pictures of any kind. The stub's customers are in object selection; the attached picture waits to be sent.
			Assert.Contains ("GET_CONTENT image/* ", TapMenu (1));
			// Leaves the gallery without choosing, so the next step starts again from the menu.
			Device.Back ();
			AttachPicture (1);
			Assert.Contains (Badge, Device.Tap ("btnVerder"));
			// Attaching stores the picture only; the stub has received nothing until the
			// synchronisation.
			Assert.Null (Received ().Value);

			screen = TapMenu (2);
			Assert.Contains (Success, screen);
			// The wait dialog must be closed once the synchronisation has finished.
			Assert.DoesNotContain ("(busy)", screen);
			Assert.DoesNotContain (Badge, Device.Dialog ("OK"));
			// 505 is the id of the object part Dakkapel chosen in AttachPicture.
			Assert.Equal ("505", Received ().Value.ObjectPartId);
		}

		[Fact]
		public void WithoutInternetNothingRunsAndOnMobileDataOnlyYesSynchronises ()
		{
			LogIn ("inspecteur");
			Device.Dialog ("OK");

			Device.Network ("none");
			Assert.Contains ("dialog \"Verzoek in behandeling\": \"Er is op dit moment geen internetverbinding beschikbaar.\" [OK]", TapMenu (2));
			Assert.DoesNotContain ("dialog", Device.Dialog ("OK"));

			Device.Network ("mobile");
			Assert.Contains ("dialog \"Bevestiging\": \"Er is alleen een mobiele internetverbinding beschikbaar. Weet u zeker dat u nu wilt synchroniseren?\" [Ja] [Nee]", TapMenu (2));
			// Nee closes the confirmation without synchronising, so the menu is tapped again to
			// get it back.
			Assert.DoesNotContain ("dialog", Device.Dialog ("Nee"));
			TapMenu (2);
			Assert.Contains (Success, Device.Dialog ("Ja"));
		}

		[Fact]
		public void APictureTakenAndAttachedToTheChosenObjectPartIsUploadedNow ()
		{
			LogIn ("inspecteur");
			Device.Dialog ("OK");

			// The taken picture is shown with its size: this test's bytes, not a real image.
			Assert.Contains ("single_img ImageView picture " + picture.Length + " bytes", Picture (0, picture));

			// Without an object part there is nothing to attach to: no Verder, and object selection cannot attach yet.
			var screen = Device.Tap ("btnVerder");
			Assert.Contains ("tvObjectPart TextView \"Er is nog geen objectdeel gekozen.\"", screen);
			Assert.DoesNotContain ("btnVerder", screen);
			Assert.Contains ("btnAttach Button \"Koppelen\" disabled", Device.Tap ("buttonWijzigenObjectPart"));

			Assert.Contains ("- TextView \"> Dakkapel\"", ChoosePart ());
			Assert.Contains ("tvSubmitted TextView \"De foto is gekoppeld.\"", Device.Tap ("btnVerder"));
			// Uploading from step 3 sends the picture at once and removes the synchronise button.
			screen = Device.Tap ("btnSynchronizeTab3");
			Assert.Contains ("tvSubmitted TextView \"De synchronisatie is geslaagd.\"", screen);
			Assert.DoesNotContain ("btnSynchronizeTab3", screen);
			Assert.Equal ("505", Received ().Value.ObjectPartId);
			Assert.DoesNotContain (Badge, Device.Tap ("btnVerder"));
		}

		[Theory]
		[InlineData ("Gevel", "Metselwerk", "Scheurvorming", "Zetting", "Haarscheur", "2", "2 21 211 5 1 1 5 505")]
		[InlineData ("Kozijn", "Hout", "Afbladderen", null, null, "Geen advies beschikbaar", "1 11 111  1 1  505")]
		public void AnInspectionOfThePictureShowsItsScoreAndIsUploadedWithTheChosenValues (string element, string surface, string defect, string cause, string stage, string score, string ids)
		{
			LogIn ("inspecteur");
			Device.Dialog ("OK");
			AttachPicture (0);

			var screen = Inspect (element, surface, defect, cause, "Gering", "Plaatselijk", stage);
			Assert.Contains ("tvScoreWaarde TextView \"" + score + "\"", screen);
			Assert.Contains ("tvSubmitted TextView \"Het gebrek is gekoppeld.\"", Device.Tap ("btnCameraUpload"));
			Assert.Contains ("tvSubmitted TextView \"De synchronisatie is geslaagd.\"", Device.Tap ("btnSynchronizeTab6"));

			var pictureId = Received ().Key;
			// The stub's state is read and changed only under its lock in these tests.
			lock (Service.State)
			{
				// Single also fails when the stub stored the inspection twice.
				var inspection = Service.State.Inspections.Single (i => i.PictureId == pictureId);
				Assert.Equal (ids, string.Join (" ", inspection.ElementId, inspection.SurfaceId, inspection.DefectId, inspection.CauseId,
					inspection.IntensityId, inspection.ScopeId, inspection.DevelopmentStageId, inspection.ObjectPartId));
			}
			Assert.DoesNotContain (Badge, Device.Tap ("btnKlaarTab6"));
		}

		[Fact]
		public void AnInspectionLeftWithoutAttachingLeavesTheNextOneWithAllItsValues ()
		{
			LogIn ("inspecteur");
			Device.Dialog ("OK");
			AttachPicture (0);
			Device.Tap ("btnThree");
			// Chunk(2) pairs each field label with the value picked for it.
			foreach (var choice in new[] { "Element", "Kozijn", "Ondergrond", "Kunststof", "Gebrek", "Verkleuring" }.Chunk (2))
			{
				Pick ("listViewInspection", choice[0]);
				Pick ("lvInspectionSelection", choice[1]);
			}

			// Verkleuring has no stages: Fase is hidden, but not on the next inspection.
			Assert.DoesNotContain ("\"Fase\"", Device.Screen);
			Device.Tap ("btnBackInspection");
			Assert.Contains ("[6] tvLabelInspectionListItem TextView \"Fase\"", Device.Tap ("btnThree"));
		}

		[Fact]
		public void ASynchronisationThatFailsShowsItsErrorAndClosesTheWaitDialog ()
		{
			LogIn ("inspecteur");
			Device.Dialog ("OK");
			AttachPicture (0);
			// Synchronised first, so the stub already holds the picture whose id the inspection
			// refers to.
			Device.Tap ("btnSynchronizeTab3");
			Inspect ("Gevel", "Metselwerk", "Scheurvorming", null, "Gering", "Plaatselijk", null);
			Device.Tap ("btnCameraUpload");
			// The badge shows the completed inspection is waiting to be sent.
			Assert.Contains (Badge, Device.Tap ("btnKlaarTab6"));

			// The back end no longer knows the picture the kept inspection refers to: it refuses the inspection.
			lock (Service.State)
			{
				// Removing the picture makes the stub refuse the inspection that points to it.
				Service.State.Pictures.Remove (Received ().Key);
			}
			var screen = TapMenu (2);
			Assert.Contains ("dialog \"Fout\": \"Er is een fout opgetreden. ", screen);
			Assert.Contains ("PictureId", screen);
			Assert.DoesNotContain ("(busy)", screen);
			// After the failure the inspection is still kept and still waiting.
			Assert.Contains (Badge, Device.Dialog ("OK"));
		}

		// Takes (row 0) or chooses (row 1) this test's picture, attaches it to the object part Dakkapel (id 505) and goes on to step 3.
		string AttachPicture (int row)
		{
			Picture (row, picture);
			Device.Tap ("btnVerder");
			Device.Tap ("buttonWijzigenObjectPart");
			ChoosePart ();
			return Device.Tap ("btnVerder");
		}

		// From step 3: starts the inspection, picks the values (null: none) and completes it.
		string Inspect (string element, string surface, string defect, string cause, string intensity, string scope, string stage)
		{
			Device.Tap ("btnThree");
			// Labels and values alternate, so the array length is always even and i + 1 stays in
			// range.
			var choices = new[] { "Element", element, "Ondergrond", surface, "Gebrek", defect, "Oorzaak", cause, "Intensiteit", intensity, "Omvang", scope, "Fase", stage };
			for (int i = 0; i < choices.Length; i += 2)
			{
				// A null value skips both picking the label and picking a value, leaving that
				// field as the app sets it.
				if (choices[i + 1] != null)
				{
					Pick ("listViewInspection", choices[i]);
					Pick ("lvInspectionSelection", choices[i + 1]);
				}
			}
			return Device.Tap ("btnAttachInspection");
		}

		// The picture with this test's bytes that the stub received, with its id (a null value when there is none).
		KeyValuePair<string, AttachPictureRequest> Received ()
		{
			lock (Service.State)
			{
				// The picture is matched by the Base64 text of its bytes. SingleOrDefault throws
				// when the stub holds this picture twice. When it holds none, the result is a
				// default pair with a null key and value.
				return Service.State.Pictures.SingleOrDefault (p => p.Value.PictureData == Convert.ToBase64String (picture));
			}
		}
	}
}
