/*
 * Shows organisations for picking inside either AddProjectActivity or
 * AddProjectForTimeRegistrationActivity. OnCreate records which of the two is the host by exact
 * type. OnCreateView fetches the organisations from that host's presenter and shows them through
 * InspectionEntityValueAdapter without edit buttons. A tap writes the organisation and its id into
 * the host's Project, updates the host's organisation button text, and removes the fragment. The
 * time registration host also has ToFragment reset and its options menu rebuilt.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using System.Linq;

namespace Galritro.App.AndroidApplication
{
	public class OrganisationSelectionFragment : Fragment
	{
		private AddProjectActivity addProjectActivity;

		private AddProjectForTimeRegistrationActivity addProjectForTimeRegistrationActivity;
		
		private InspectionEntityValueAdapter adapter;
		
		/// <summary>
		/// A parameterless constructor, which Android uses when it recreates the fragment.
		/// </summary>
		public OrganisationSelectionFragment()
		{

		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The types are compared exactly, so a subclass of either activity matches neither
			// branch and both fields stay null.
			if (Activity.GetType () == typeof(AddProjectActivity)) {
				addProjectActivity = Activity as AddProjectActivity;
			} else if (Activity.GetType () == typeof(AddProjectForTimeRegistrationActivity)) {
				addProjectForTimeRegistrationActivity = Activity as AddProjectForTimeRegistrationActivity;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.OrganisationSelectionFragment, container, false);
			var textView = view.FindViewById<TextView> (Resource.Id.tvHeaderOrganisationSelectionFragment);
			var listView = view.FindViewById<ListView> (Resource.Id.lvOrganisationSelectionFragment);
			textView.Text = "Organisatie selecteren";

			if (addProjectActivity != null) {
				// The picker values are cast to InspectionEntity so the shared value adapter can
				// show them by DisplayName.
				var organisations = addProjectActivity.Presenter.GetPickerFieldValues<Organisation> ().Cast<InspectionEntity> ().ToList();
				adapter = new InspectionEntityValueAdapter (addProjectActivity, organisations);
			} else if (addProjectForTimeRegistrationActivity != null) {
				var organisations = addProjectForTimeRegistrationActivity.Presenter.GetPickerFieldValues<Organisation> ().Cast<InspectionEntity> ().ToList();
				adapter = new InspectionEntityValueAdapter (addProjectForTimeRegistrationActivity, organisations);
			}

			listView.Adapter = adapter;
			listView.ItemClick  += HandleItemClick;
			return view;
		}

		/// <summary>
		/// Example: tapping an organisation named "X" sets the project's Organisation and
		/// OrganisationId and changes the button to "Organisatie - X". The fragment then removes
		/// itself and pops its back stack entry.
		/// </summary>
		void HandleItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < adapter.Count) {
				var item = adapter [e.Position];
				var organisation = item as Organisation;
				if (addProjectActivity != null) {
					addProjectActivity.Project.Organisation = organisation;
					addProjectActivity.Project.OrganisationId = organisation.InternalId;
					addProjectActivity.BtnOrganisationAddProject.Text = string.Format("Organisatie - {0}",addProjectActivity.Project.Organisation.Name);
				} else if (addProjectForTimeRegistrationActivity != null) {
					addProjectForTimeRegistrationActivity.Project.Organisation = organisation;
					addProjectForTimeRegistrationActivity.Project.OrganisationId = organisation.InternalId;
					addProjectForTimeRegistrationActivity.BtnOrganisationAddProject.Text = string.Format("Organisatie - {0}",addProjectForTimeRegistrationActivity.Project.Organisation.Name);
					// Resetting ToFragment and invalidating the menu lets the host rebuild its
					// options menu now that the fragment is closing.
					addProjectForTimeRegistrationActivity.ToFragment = false;
					addProjectForTimeRegistrationActivity.InvalidateOptionsMenu ();
				}
				var ft = FragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
				ft.Remove (this);
				FragmentManager.PopBackStack ();
				ft.Commit ();
			}
		}
		
		/// <summary>
		/// Closes the picker without a choice, resetting the host's ToFragment and menu first. The
		/// host must be a BaseFragmentActivity.
		/// </summary>
		public void HandleBackClicked (object sender, EventArgs e)
		{
			var activity = Activity as BaseFragmentActivity;
			activity.ToFragment = false;
			activity.InvalidateOptionsMenu ();
			var ft = FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
			ft.Remove (this);
			FragmentManager.PopBackStack();
			ft.Commit ();
		}	
	}
}
