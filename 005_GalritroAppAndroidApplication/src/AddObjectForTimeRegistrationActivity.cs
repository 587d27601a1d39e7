using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Adds an object (building type and address) to a project while registering time; the caller passes the project id as "guid".
	/// </summary>
	[Activity (Label = "", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class AddObjectForTimeRegistrationActivity : BaseFragmentActivity, IAddTimeRegistrationEntityPresenter<InspectionObject>
	{
		public AddObjectForTimeRegistrationPresenter Presenter { get; private set; }
		public Guid ParentId { get; set; }
		public InspectionObject InspectionObject { get; set; }
		public Button BtnObjectTypeAddInspectionObject { get; set; }
		private Button btnBackAddInspectionObject;
		private Button btnSaveAddInspectionObject;
		private EditText etStreetAddInspectionObject;
		private EditText etStreetNumberAddInspectionObject;
		private EditText etZipAddInspectionObject;
		private EditText etCityAddInspectionObject;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView(Resource.Layout.AddInspectionObject);
			Presenter = new AddObjectForTimeRegistrationPresenter (this);
			var parentId = Intent.GetStringExtra ("guid");
			if (parentId != null) {
				ParentId = new Guid (parentId);
			}
			InspectionObject = new InspectionObject ();
			btnBackAddInspectionObject = FindViewById<Button> (Resource.Id.btnBackAddInspectionObject);
			btnSaveAddInspectionObject = FindViewById<Button> (Resource.Id.btnSaveAddInspectionObject);
			BtnObjectTypeAddInspectionObject = FindViewById<Button>(Resource.Id.btnObjectTypeAddInspectionObject);
			etStreetAddInspectionObject = FindViewById<EditText> (Resource.Id.etStreetAddInspectionObject);
			etStreetNumberAddInspectionObject = FindViewById<EditText> (Resource.Id.etStreetNumberAddInspectionObject);
			etZipAddInspectionObject = FindViewById<EditText> (Resource.Id.etZipAddInspectionObject);
			etCityAddInspectionObject = FindViewById<EditText> (Resource.Id.etCityAddInspectionObject);
			btnBackAddInspectionObject.Click += HandleBackClicked;
			btnSaveAddInspectionObject.Click += HandleSaveClicked;
			BtnObjectTypeAddInspectionObject.Click += HandleObjectTypeClicked;
		}

		public bool ValidateForm ()
		{
			if (InspectionObject.ObjectType == null) {
				ShowErrorDialog ("Fout", "Kies een Gebouw Type");
				return false;
			}
			return true;
		}

		private void HandleBackClicked (object sender, EventArgs e)
		{
			var intent = new Intent (this, typeof (TimeObjectSelectionActivity));
			intent.SetFlags (ActivityFlags.ClearTop);
			StartActivity (intent);
		}

		public override void OnBackPressed ()
		{
			HandleBackClicked (null, null);
		}

		private void HandleSaveClicked (object sender, EventArgs e)
		{
			if (ValidateForm ()) {
				InspectionObject.Street = etStreetAddInspectionObject.Text;
				InspectionObject.HouseNumber = etStreetNumberAddInspectionObject.Text;
				InspectionObject.Zipcode = etZipAddInspectionObject.Text;
				InspectionObject.InternalId = Guid.NewGuid ();
				InspectionObject.City = etCityAddInspectionObject.Text;
				InspectionObject.ProjectId = ParentId;
				Presenter.SaveInspectionEntity (InspectionObject);
			}
		}

		void HandleObjectTypeClicked (object sender, EventArgs e)
		{
			var ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
			ft.Add (Resource.Id.contentAddInspectionObject, new ObjectTypeSelectionFragment ());
			ft.AddToBackStack (null);
			ft.Commit ();
		}

		public void NavigateToInspectionEntitiesList ()
		{
			Finish ();
		}
	}
}
