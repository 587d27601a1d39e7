/*
 * Shows the selectable values for one inspection field as a filterable list inside
 * InspectionActivity. The constructor captures the entity type, title, button flags, empty-item
 * option and parent. OnCreate finds the host activity, OnCreateView builds the header, buttons and
 * quick search box, and OnResume loads the list. Values come from the host's
 * InspectionObjectSelectionPresenter on every refresh, so typing in the search box or returning
 * from AddCauseActivity rebuilds the adapter. Choosing a row reports it to the presenter and
 * closes the fragment. The add button opens AddCauseActivity for the parent.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;
using System.Linq;
using Android.Text;

namespace Galritro.App.AndroidApplication
{
	public class InspectionSelectionFragment : Fragment
	{
		private InspectionActivity inspectionActivity;
		
		public ListView ListView { get; set;}
		
		private InspectionEntityValueAdapter adapter;
		
		private Type inspectionEntityType;

		private string title;

		private bool enabledAddButton;

		private bool enableEditButton;

		private bool addEmptyItem;

		private string emptyItemTitle;

		private InspectionEntity parent;

		/// <summary>
		/// Not assigned anywhere in this class.
		/// </summary>
		private InspectionEntity selectedValueForEdit;

		/// <summary>
		/// Kept from OnCreateView so UpdateItems can find the list again on later refreshes.
		/// </summary>
		View view;

        public InspectionSelectionFragment(Type inspectionEntityType, String title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle, InspectionEntity parent)
		{
			this.inspectionEntityType = inspectionEntityType;
			this.title = title;
			this.enabledAddButton = enableAddButton;
			this.enableEditButton = enableEditButton;
			this.addEmptyItem = addEmptyItem;
			this.emptyItemTitle = emptyItemTitle;
			this.parent = parent;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			// The fragment depends on an InspectionActivity host; any other host leaves this null.
			inspectionActivity = Activity as InspectionActivity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate (Resource.Layout.InspectionListFragment, container, false);
			ListView = view.FindViewById<ListView> (Resource.Id.lvInspectionSelection);
			var tvHeader = view.FindViewById<TextView> (Resource.Id.tvHeaderInspectionListFragment);
			var btnAddInspectionListItemValue = view.FindViewById<Button> (Resource.Id.btnAddInspectionListItemValue);
			var btnBackInspectionList = view.FindViewById<Button> (Resource.Id.btnBackInspectionList);
			var editText = view.FindViewById<EditText> (Resource.Id.etQuickSearchInspectionList);
			// Any non-empty text is passed on as a filter, and clearing the box reloads the
			// unfiltered list.
			editText.TextChanged += ( object sender, TextChangedEventArgs e) => {
				if (e.Text != null && e.Text.Count() > 0) {
					UpdateItems(e.Text.ToString());
				} else {
					UpdateItems();
				}
			};
			// Enabled state and colour are set together so a disabled add button looks greyed out.
			btnAddInspectionListItemValue.Enabled = enabledAddButton;
			if (enabledAddButton) {
				btnAddInspectionListItemValue.SetTextColor(Resources.GetColor(Resource.Color.brand_color));
			} else {
				btnAddInspectionListItemValue.SetTextColor(Resources.GetColor(Resource.Color.gray_font));
			}
			ListView.ItemClick += HandleItemClick;
			btnBackInspectionList.Click += HandleBackClicked;
			btnAddInspectionListItemValue.Click += HandleAddClicked;
			tvHeader.Text = title;
            return view;
		}

        /// <summary>
        /// Loading here rather than in OnCreateView refreshes the list each time the fragment comes
        /// back into view, for instance after adding a cause.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            UpdateItems();
        }

		/// <summary>
		/// A null filter asks for every value. The empty item is inserted at position 0 after
		/// filtering, so a search with no matches still leaves one row showing emptyItemTitle when
		/// addEmptyItem is set.
		/// </summary>
		private void UpdateItems(string filter = null)
		{
			ListView = view.FindViewById<ListView>(Resource.Id.lvInspectionSelection);
			var inspectionEntities = inspectionActivity.InspectionObjectSelectionPresenter.GetInspectionEntityTypeValues (inspectionEntityType, parent, filter).ToList();
			if (addEmptyItem) {
				inspectionEntities.Insert(0, null);	
			}
			adapter = new InspectionEntityValueAdapter (inspectionActivity, inspectionEntities, enableEditButton, parent, emptyItemTitle);
			ListView.Adapter = adapter;
		}

		/// <summary>
		/// Only the parent's id and name are passed, with no cause id, which distinguishes adding
		/// from the edit path in InspectionEntityValueAdapter.
		/// </summary>
		void HandleAddClicked (object sender, EventArgs e)
		{
            var intent = new Intent(inspectionActivity, typeof (AddCauseActivity));
			var guid = parent.InternalId.ToString();
			var parentname = parent.DisplayName;
			intent.PutExtra ("guid", guid);
			intent.PutExtra ("parentname", parentname);
			StartActivity (intent);
		}

		/// <summary>
		/// The selected value, null for the empty choice, goes to the presenter. The fragment then
		/// removes itself and pops the back stack entry that NavigateToInspectionEntityList added.
		/// </summary>
		void HandleItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < adapter.Count) {
				var item = adapter [e.Position];
				inspectionActivity.InspectionObjectSelectionPresenter.OnInspectionEntityValueSelected (inspectionEntityType, adapter [e.Position]);
				var ft = FragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
				ft.Remove(this);
				FragmentManager.PopBackStack();
				ft.Commit ();
			}
		}

		/// <summary>
		/// Closes the list without a selection, removing the fragment and popping its back stack
		/// entry with the same fade used on entry.
		/// </summary>
		void HandleBackClicked (object sender, EventArgs e)
		{
			var ft = FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
			ft.Remove (this);
			FragmentManager.PopBackStack();
			ft.Commit ();
		}
	}
}
