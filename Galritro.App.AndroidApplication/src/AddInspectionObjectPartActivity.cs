/*
 * Lets the user name a new part of an inspection object and hands it to the presenter. OnCreate
 * wires the back and save buttons. Save requires a non-empty name, builds a fresh
 * InspectionObjectPart with a new Guid and the base class's ParentId as InspectionObjectId, and
 * calls Presenter.SaveInspectionEntity. Both the back button and the hardware back key return to
 * ObjectSelectionActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	[Activity (Label = "", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class AddInspectionObjectPartActivity : AddInspectionEntityActivity<InspectionObject, InspectionObjectPart>
	{
		private Button btnBackAddInspectionObjectPart;
		private Button btnSaveAddInspectionObjectPart;
		private EditText etNameAddInspectionObjectPart;

		protected override void OnCreate (global::Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.AddInspectionObjectPart);
			btnBackAddInspectionObjectPart = FindViewById<Button> (Resource.Id.btnBackAddInspectionObjectPart);
			btnSaveAddInspectionObjectPart = FindViewById<Button> (Resource.Id.btnSaveAddInspectionObjectPart);
			etNameAddInspectionObjectPart = FindViewById<EditText> (Resource.Id.etNameAddInspectionObjectPart);
			btnBackAddInspectionObjectPart.Click += HandleBackClicked;
			btnSaveAddInspectionObjectPart.Click += HandleSaveClicked;
		}

		/// <summary>
		/// The name is the only required field. An empty or null text shows an error dialog and
		/// returns false.
		/// </summary>
		public override bool ValidateForm ()
		{
			var valid = true;
			var errorMessage = string.Empty;
			if (string.IsNullOrEmpty (etNameAddInspectionObjectPart.Text)) {
				valid = false;
				errorMessage = string.Format("Vul een naam in", errorMessage);
			}
			if (!valid) {
				ShowErrorDialog("Fout", errorMessage);
			}
			return valid;
		}

		/// <summary>
		/// ClearTop closes this activity and anything above an existing ObjectSelectionActivity
		/// rather than stacking a new one.
		/// </summary>
		private void HandleBackClicked (object sender, EventArgs e)
		{
            var intent = new Intent(this, typeof (ObjectSelectionActivity));
            intent.SetFlags(global::Android.Content.ActivityFlags.ClearTop);
            StartActivity(intent);
		}

		/// <summary>
		/// This screen pushes no fragments, so the hardware back key always takes the same route as
		/// the on-screen back button.
		/// </summary>
		public override void OnBackPressed ()
		{
			HandleBackClicked (null, null);
		}

		/// <summary>
		/// A new part is built on every valid tap, so each accepted save submits a separate entity
		/// with its own InternalId.
		/// </summary>
		private void HandleSaveClicked (object sender, EventArgs e)
		{
			if (ValidateForm ()) {
				var objectPart = new InspectionObjectPart ();
				objectPart.Name = etNameAddInspectionObjectPart.Text;
				objectPart.InternalId = System.Guid.NewGuid ();
				objectPart.InspectionObjectId = ParentId;
				Presenter.SaveInspectionEntity (objectPart);
			}
		}
	}
}
