/*
 * Lets the user pick a project type from a list and writes the choice into whichever of two host
 * activities owns the fragment, then closes the fragment. OnCreate finds the host by its exact
 * runtime type and keeps it in one of two fields. OnCreateView builds the list from that host
 * presenter's ProjectType picker values. A tap copies the chosen type and its InternalId into the
 * host's Project, relabels the host's button and shows the matching subview. HandleBackClicked
 * closes the fragment without changing the Project.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Galritro.App.Shared.Model;
using System.Linq;

namespace Galritro.App.AndroidApplication
{
	public class ProjectTypeSelectionFragment : Fragment
	{
		public ProjectTypeSelectionFragment ()
		{
		}

		private AddProjectActivity addProjectActivity;
		private AddProjectForTimeRegistrationActivity addProjectForTimeRegistrationActivity;

		private InspectionEntityValueAdapter adapter;

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The check compares exact types, so at most one host field gets set, and a subclass
			// of either activity sets neither. Every later method branches on which field is
			// non-null.
			if (this.Activity.GetType () == typeof(AddProjectActivity)) {
				this.addProjectActivity = this.Activity as AddProjectActivity;
			} else if (this.Activity.GetType () == typeof(AddProjectForTimeRegistrationActivity)) {
				this.addProjectForTimeRegistrationActivity = this.Activity as AddProjectForTimeRegistrationActivity;
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.Fragment_ProjectTypeSelection, container, false);

			TextView textView = view.FindViewById<TextView> (Resource.Id.tvTitle);
			textView.Text = "Projectsoort selecteren"; 

			ListView listView = view.FindViewById<ListView> (Resource.Id.listView);

			if (this.addProjectActivity != null) {
				// The values are cast to InspectionEntity so the shared
				// InspectionEntityValueAdapter can show them. If neither host field is set, the
				// adapter stays null.
				this.adapter = new InspectionEntityValueAdapter (this.addProjectActivity, 
					this.addProjectActivity.Presenter.GetPickerFieldValues<ProjectType> ().Cast<InspectionEntity> ().ToList ());

			} else if (this.addProjectForTimeRegistrationActivity != null) {
				this.adapter = new InspectionEntityValueAdapter (this.addProjectForTimeRegistrationActivity, 
					this.addProjectForTimeRegistrationActivity.Presenter.GetPickerFieldValues<ProjectType> ().Cast<InspectionEntity> ().ToList ());
			}

			listView.Adapter = this.adapter;
			listView.ItemClick += HandleItemClick;

			return view;
		}

		void HandleItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Accepts only positions inside the adapter. For example, with Count 4, positions 0 to
			// 3 are handled and anything else is ignored.
			if (e.Position >= 0 && e.Position < this.adapter.Count) {
				// The adapter was filled from GetPickerFieldValues<ProjectType>, so each item is
				// read back as a ProjectType.
				ProjectType selectedProjectType = this.adapter [e.Position] as ProjectType;

				if (this.addProjectActivity != null) {
					this.addProjectActivity.Project.ProjectType = selectedProjectType;
					this.addProjectActivity.Project.ProjectTypeId = selectedProjectType.InternalId;

					this.addProjectActivity.BtnProjectTypeAddProject.Text = string.Format ("Projectsoort - {0}", 
						this.addProjectActivity.Project.ProjectType.Name);

					this.addProjectActivity.ShowSubView (this.addProjectActivity.Project.ProjectType.Name);

				} else if (this.addProjectForTimeRegistrationActivity != null) {
					this.addProjectForTimeRegistrationActivity.Project.ProjectType = selectedProjectType;
					this.addProjectForTimeRegistrationActivity.Project.ProjectTypeId = selectedProjectType.InternalId;

					this.addProjectForTimeRegistrationActivity.BtnProjectTypeAddProject.Text = string.Format ("Projectsoort - {0}", 
						this.addProjectForTimeRegistrationActivity.Project.ProjectType.Name);

					this.addProjectForTimeRegistrationActivity.ShowSubView (this.addProjectForTimeRegistrationActivity.Project.ProjectType.Name);
					// Only the time-registration host has ToFragment cleared and its options menu
					// rebuilt at this point.
					this.addProjectForTimeRegistrationActivity.ToFragment = false;
					this.addProjectForTimeRegistrationActivity.InvalidateOptionsMenu ();
				}

				// Removes this fragment with a slide-out and pops the back-stack entry that showed
				// it, so Back does not return to the picker.
				FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 
				ft.Remove (this);
				this.FragmentManager.PopBackStack ();
				ft.Commit ();
			}
		}

		/// <summary>
		/// Closes the picker without a selection. It clears ToFragment and rebuilds the options
		/// menu first, so the host's menu returns to its non-fragment state.
		/// </summary>
		public void HandleBackClicked (object sender, EventArgs e)
		{
			BaseFragmentActivity baseActivity = this.Activity as BaseFragmentActivity;

			baseActivity.ToFragment = false;
			baseActivity.InvalidateOptionsMenu ();

			FragmentTransaction ft = this.FragmentManager.BeginTransaction();

			ft.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 

			ft.Remove(this);
			this.FragmentManager.PopBackStack();
			ft.Commit();
		}
	}
}
