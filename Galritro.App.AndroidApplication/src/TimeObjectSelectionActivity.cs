/*
 * Lets the user choose what a time registration is for, driven by TimeObjectSelectionPresenter.
 * The main list shows the current choices. Clicks on the list or on the illness, special leave and
 * time off buttons go to the presenter, which answers through the ITimeObjectSelectionPresenter
 * methods. Lists to pick from open as fragments stacked over the screen. While one is open
 * ToFragment is true, which hides the Verder action through RightBarButtonVisible; Back or a
 * special leave pick clears it again. Verder gives SelectedObject to the presenter and then stores
 * the selection.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The choice of what a registration is for: a customer, project and object (through ListItemSelectionFragment),
	/// or illness, time off or special leave.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class TimeObjectSelectionActivity : RightBarButtonActivity, ITimeObjectSelectionPresenter
	{
		#region Properties

		public TimeObjectSelectionPresenter TimeObjectSelectionPresenter { get; private set; }

		/// <summary>
		/// Each read builds a new delegate to the presenter's GetInspectionEntityTypeValues, taking
		/// a type, a parent entity and a string.
		/// </summary>
		public Func<Type, InspectionEntity, string, IEnumerable<InspectionEntity>> DataRetrievalDelegate
		{
			get { return new Func<Type, InspectionEntity, string, IEnumerable<InspectionEntity>>(TimeObjectSelectionPresenter.GetInspectionEntityTypeValues); }
		}

		/// <summary>
		/// Set together with ParentItem by NavigateToInspectionEntityList for the list being
		/// opened.
		/// </summary>
		public Type InspectionEntityType { get; set; }

		public InspectionEntity ParentItem { get; set; }

		public InspectionObject SelectedObject { get; set; }

		public Project SelectedProject { get; set; }

		public Customer SelectedCustomer { get; set; }

		private ListView lvTimeObjectSelection;

		private InspectionEntityListItemAdapter adapter;

		private Button btnIllness, btnSpecialLeave, btnTimeoff;

		#endregion

		#region User Interface

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.TimeObjectSelection);
			ActionBar.SetDisplayHomeAsUpEnabled(true);

			lvTimeObjectSelection = FindViewById<ListView>(Resource.Id.lvTimeObjectSelection);
			btnIllness = FindViewById<Button>(Resource.Id.btnIllnessTimeObjectSelection);
			btnSpecialLeave = FindViewById<Button>(Resource.Id.btnSpecialLeaveTimeObjectSelection);
			btnTimeoff = FindViewById<Button>(Resource.Id.btnTimeoffTimeObjectSelection);

			lvTimeObjectSelection.ItemClick += HandleItemClick;
			btnIllness.Click += (sender, e) => TimeObjectSelectionPresenter.OnIllnessSelected();
			btnSpecialLeave.Click += (sender, e) => TimeObjectSelectionPresenter.OnSpecialLeaveSelected();
			btnTimeoff.Click += (sender, e) => TimeObjectSelectionPresenter.OnTimeOffSelected();

			// Created after the views are found and the handlers wired, so anything Initialize
			// calls back finds the list and buttons in place.
			TimeObjectSelectionPresenter = new TimeObjectSelectionPresenter(this);
			TimeObjectSelectionPresenter.Initialize();
		}

		private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Only positions inside the adapter reach the presenter.
			if (e.Position >= 0 && e.Position < adapter.Count)
			{
				TimeObjectSelectionPresenter.OnInspectionEntityListItemSelected(adapter[e.Position]);
			}
		}

		protected override string RightBarButtonTitle { get { return "Verder"; } }

		/// <summary>
		/// Verder shows only when the presenter has enabled it and no selection fragment is open.
		/// </summary>
		protected override bool RightBarButtonVisible { get { return base.RightBarButtonVisible && !ToFragment; } }

		protected override void HandleRightBarButtonClick()
		{
			// The registration gets the chosen object before the choice is stored.
			TimeObjectSelectionPresenter.RefreshRegistrationObject(SelectedObject);
			TimeObjectSelectionPresenter.SaveCurrentInspectionEntitySelection();
		}

		public override void OnBackPressed()
		{
			// Back closes an open selection list first.
			if (FragmentManager.BackStackEntryCount > 0)
			{
				ToFragment = false;
				InvalidateOptionsMenu();
			}

			base.OnBackPressed();
		}

		#endregion

		#region ITimeObjectSelectionPresenter

		public void ShowInspectionEntityListItems(List<InspectionEntityListItem> inspectionEntityList)
		{
			adapter = new InspectionEntityListItemAdapter(this, inspectionEntityList);
			lvTimeObjectSelection.Adapter = adapter;
		}

		public void NavigateToInspectionEntityList(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle = null, InspectionEntity parent = null)
		{
			InspectionEntityType = inspectionEntityType;
			ParentItem = parent;

			ShowSelectionFragment(new ListItemSelectionFragment(inspectionEntityType, title, enableAddButton, enableEditButton, addEmptyItem, emptyItemTitle, parent));
		}

		public void NavigateBackToTimeObjectSelection()
		{
			// The selection fragment removes itself.
		}

		public void NavigateToIndirectHoursSelection(List<RegistrationType> specialLeaveTypes)
		{
			ShowSelectionFragment(new SpecialLeaveSelectionFragment(specialLeaveTypes));
		}

		public void NavigateToAdvancedTimeRegistration()
		{
			StartActivity(new Intent(this, typeof(AdvancedTimeRegistrationActivity)));
		}

		/// <summary>
		/// The presenter's attach button is the Verder action in the bar.
		/// </summary>
		public void EnableDisableAttachButton(bool enabled)
		{
			EnableDisableRightBarButton(enabled);
		}

		public void EnableDisableSpecialLeaves(bool enabled)
		{
			btnIllness.Enabled = enabled;
			btnSpecialLeave.Enabled = enabled;
			btnTimeoff.Enabled = enabled;
		}

		#endregion

		private void ShowSelectionFragment(Fragment fragment)
		{
			// ToFragment is set and the menu rebuilt before the fragment is added, so Verder is
			// hidden while the list is up.
			ToFragment = true;
			InvalidateOptionsMenu();

			var transaction = FragmentManager.BeginTransaction();
			transaction.SetCustomAnimations(global::Android.Resource.Animator.FadeIn, global::Android.Resource.Animator.FadeOut);
			transaction.Add(Resource.Id.fragment_container_timeobject_selection, fragment);
			// AddToBackStack lets Back close the list, and OnBackPressed resets ToFragment for it.
			transaction.AddToBackStack(null);
			transaction.Commit();
		}

		#region Nested Classes

		/// <summary>
		/// The list of special leave types; picking one makes it the type of the registration.
		/// </summary>
		class SpecialLeaveSelectionFragment : Fragment
		{
			List<RegistrationType> specialLeaveTypes;

			public SpecialLeaveSelectionFragment(List<RegistrationType> specialLeaveTypes)
			{
				this.specialLeaveTypes = specialLeaveTypes;
			}

			public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
			{
				var view = inflater.Inflate(Resource.Layout.SelectInpectionObject, container, false);
				var listView = view.FindViewById<ListView>(Resource.Id.SelectInspectionObject_ListView);

				// Each row shows only the type's Name.
				listView.Adapter = new RowAdapter<RegistrationType>(Activity, specialLeaveTypes, Resource.Layout.ActivityFragment_ListItem,
					(row, registrationType) => row.FindViewById<TextView>(Resource.Id.ActivityFragment_ListItem_Text).Text = registrationType.Name);
				listView.ItemClick += HandleItemClick;
				return view;
			}

			void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
			{
				// A pick closes the fragment the way Back does: ToFragment is cleared, the menu
				// rebuilt, the fragment removed and the back stack popped. Only after that does
				// the presenter receive the chosen type.
				if (e.Position >= 0 && e.Position < specialLeaveTypes.Count)
				{
					var activity = (TimeObjectSelectionActivity)Activity;
					activity.ToFragment = false;
					activity.InvalidateOptionsMenu();

					var transaction = FragmentManager.BeginTransaction();
					transaction.SetCustomAnimations(global::Android.Resource.Animator.FadeIn, global::Android.Resource.Animator.FadeOut);
					transaction.Remove(this);
					FragmentManager.PopBackStack();
					transaction.Commit();

					activity.TimeObjectSelectionPresenter.OnSpecialLeaveSelected(specialLeaveTypes[e.Position]);
				}
			}
		}

		#endregion
	}
}
