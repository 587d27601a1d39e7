using System;
using Android.App;
using Android.Content;
using Android.OS;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Adds an object (building type and address) to a project while registering time: the form of AddInspectionObjectActivity,
	/// saved by the time registration presenter; the caller passes the project id as "guid".
	/// </summary>
	[Activity (Label = "", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class AddObjectForTimeRegistrationActivity : AddInspectionObjectActivity, IAddTimeRegistrationEntityPresenter<InspectionObject>
	{
		public AddObjectForTimeRegistrationPresenter TimeRegistrationPresenter { get; private set; }

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Created after base.OnCreate, so it exists before any save. SaveInspectionObject
			// sends saves here instead of to the base presenter.
			TimeRegistrationPresenter = new AddObjectForTimeRegistrationPresenter (this);
		}

		/// <summary>
		/// Back returns to TimeObjectSelectionActivity. OnBackPressed reaches this override when no
		/// picker fragment is open.
		/// </summary>
		protected override void HandleBackClicked (object sender, EventArgs e)
		{
			var intent = new Intent (this, typeof (TimeObjectSelectionActivity));
			intent.SetFlags (ActivityFlags.ClearTop);
			StartActivity (intent);
		}

		protected override void SaveInspectionObject ()
		{
			TimeRegistrationPresenter.SaveInspectionEntity (InspectionObject);
		}
	}
}
