/*
 * Collects the address and building type for a new inspection object under a project and hands it
 * to the presenter for saving. OnCreate creates an empty InspectionObject and wires the back, save
 * and type buttons. The type button stacks ObjectTypeSelectionFragment over the form in
 * contentAddInspectionObject. Nothing in this class sets ObjectType, yet ValidateForm rejects the
 * form until it is non-null, so it is filled in from outside through the public InspectionObject
 * property. Saving copies the text fields into the object, stamps it with a new Guid and the base
 * class's ParentId, and calls Presenter.SaveInspectionEntity. Back navigation unwinds pushed
 * fragments before leaving for ObjectSelectionActivity.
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
	public class AddInspectionObjectActivity : AddInspectionEntityActivity<Project, InspectionObject>
	{
		/// <summary>
		/// The object being built: created empty in OnCreate and filled from the text fields only
		/// when save passes validation.
		/// </summary>
		public InspectionObject InspectionObject { get; set; }
		private Button btnBackAddInspectionObject;
		private Button btnSaveAddInspectionObject;
		private TextView tvHeaderAddInspectionObject;
		/// <summary>
		/// Public, unlike the other views, so code outside this activity can reach the building
		/// type button.
		/// </summary>
		public Button BtnObjectTypeAddInspectionObject { get; set; }
        private EditText etStreetAddInspectionObject;
        private EditText etStreetNumberAddInspectionObject;
		private EditText etZipAddInspectionObject;
		private EditText etCityAddInspectionObject;

		protected override void OnCreate (global::Android.OS.Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.AddInspectionObject);
			// Created before any handler can fire, because ValidateForm and HandleSaveClicked both
			// dereference it.
			InspectionObject = new InspectionObject ();
			btnBackAddInspectionObject = FindViewById<Button> (Resource.Id.btnBackAddInspectionObject);
			btnSaveAddInspectionObject = FindViewById<Button> (Resource.Id.btnSaveAddInspectionObject);
			tvHeaderAddInspectionObject = FindViewById<TextView> (Resource.Id.tvHeaderAddInspectionObject);
			BtnObjectTypeAddInspectionObject = FindViewById<Button>(Resource.Id.btnObjectTypeAddInspectionObject);
			etStreetAddInspectionObject = FindViewById<EditText> (Resource.Id.etStreetAddInspectionObject);
			etStreetNumberAddInspectionObject = FindViewById<EditText> (Resource.Id.etStreetNumberAddInspectionObject);
			etZipAddInspectionObject = FindViewById<EditText> (Resource.Id.etZipAddInspectionObject);
			etCityAddInspectionObject = FindViewById<EditText> (Resource.Id.etCityAddInspectionObject);
			btnBackAddInspectionObject.Click += HandleBackClicked;
			btnSaveAddInspectionObject.Click += HandleSaveClicked;
			BtnObjectTypeAddInspectionObject.Click += HandleObjectTypeClicked;
		}

		/// <summary>
		/// Returns false and shows an error dialog titled "Fout" while no building type is chosen;
		/// the text fields play no part in the check.
		/// </summary>
		public override bool ValidateForm ()
		{
			var valid = true;
			var errorMessage = string.Empty;
			if (InspectionObject.ObjectType == null) {
				valid = false;
				errorMessage = "Kies een Gebouw Type";
			}
			if (valid && !string.IsNullOrEmpty (etZipAddInspectionObject.Text) && !valid) {
				errorMessage = "Vul een geldige postcode in";
			}
			if (!valid) {
				ShowErrorDialog("Fout", errorMessage);
			}
			return valid;
		}

		/// <summary>
		/// ClearTop finishes the activities above an already running ObjectSelectionActivity, this
		/// one included, instead of stacking a new copy on top. Virtual so a subclass can send the
		/// user elsewhere.
		/// </summary>
		protected virtual void HandleBackClicked (object sender, EventArgs e)
		{
            var intent = new Intent(this, typeof (ObjectSelectionActivity));
            intent.SetFlags(global::Android.Content.ActivityFlags.ClearTop);
            StartActivity(intent);
		}

		/// <summary>
		/// The hardware back key first closes a type selection fragment left on the back stack, and
		/// only leaves the screen once the stack is empty.
		/// </summary>
		public override void OnBackPressed ()
		{
			if (FragmentManager.BackStackEntryCount > 0) {
				FragmentManager.PopBackStack ();
			} else {
				HandleBackClicked (null, null);
			}
		}

		/// <summary>
		/// Fields are copied only after validation, and text is stored as typed, so an untouched
		/// field saves as an empty string. Each accepted tap generates a new InternalId. ParentId
		/// comes from the base activity and links the object to its project.
		/// </summary>
		private void HandleSaveClicked (object sender, EventArgs e)
		{
			if (ValidateForm ()) {
				InspectionObject.Street = etStreetAddInspectionObject.Text;
				InspectionObject.HouseNumber = etStreetNumberAddInspectionObject.Text;
				InspectionObject.InternalId = System.Guid.NewGuid ();
				InspectionObject.City = etCityAddInspectionObject.Text;
				InspectionObject.Zipcode = etZipAddInspectionObject.Text;
				InspectionObject.ProjectId = ParentId;
				SaveInspectionObject ();
			}
		}

		/// <summary>
		/// Virtual hook so a subclass can change how the finished object is persisted.
		/// </summary>
		protected virtual void SaveInspectionObject ()
		{
			Presenter.SaveInspectionEntity (InspectionObject);
		}

		/// <summary>
		/// Adds the fragment on top of the form with a fade and records it on the back stack, which
		/// is what lets OnBackPressed pop it.
		/// </summary>
		void HandleObjectTypeClicked (object sender, EventArgs e)
		{
			var ft = this.FragmentManager.BeginTransaction ();
			var objectTypeSelectionFragment = new ObjectTypeSelectionFragment ();
			ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
			ft.Add (Resource.Id.contentAddInspectionObject, objectTypeSelectionFragment);
			ft.AddToBackStack (null);
			ft.Commit ();
		}
	}
}
