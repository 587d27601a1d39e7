/*
 * Hosts the inspection form, a list of labelled fields whose values are picked from stacked lists.
 * An InspectionObjectSelectionPresenter drives it and takes this activity as its view. OnCreate
 * builds the presenter and initializes it with SelectedInspection, which is taken from
 * ActivityTracker only when an earlier run marked the inspection completed. The presenter sends
 * field rows through ShowInspectionEntityListItems and opens value lists through
 * NavigateToInspectionEntityList, which pushes an InspectionSelectionFragment. That fragment reads
 * values back through the public presenter property. The attach button asks the presenter to
 * complete the inspection, and ReturnInspection stores the result in ActivityTracker and finishes.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;
using Android.Views;
using System.Linq;
using Android.Util;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class InspectionActivity : BaseFragmentActivity, IInspectionPresenter, IObjectSelectionPresenter
    {
        /// <summary>
        /// Public because InspectionSelectionFragment loads its values and reports selections
        /// through this presenter.
        /// </summary>
        public InspectionObjectSelectionPresenter InspectionObjectSelectionPresenter { get; set; }

        public event EventHandler<InspectionSelectedEventArgs> InspectionSelected;

        public Inspection SelectedInspection { get; set; }

        /// <summary>
        /// This and the following public properties record the arguments of the latest
        /// NavigateToInspectionEntityList call; the pushed fragment keeps its own copies from its
        /// constructor.
        /// </summary>
        public InspectionEntity ParentItem { get; private set; }

        public bool EnableEditButton { get; set; }

        public  bool AddEmptyItem { get; set; }

        public  string EmptyItemTitle { get; set; }

        public InspectionEntityListItemAdapter Adapter { get; set; }

        public Type InspectionEntityType { get; set; }

        public string HeaderTitle { get; set; }

        public bool EnableAddButton { get; set; }

        private Type selectedInspectionEntityType;

        private InspectionEntity selectedParent;

        private String selectedTitle;

        private Boolean enableAddButton;

        private Boolean enableEditButton;

        private Boolean addEmptyItem;

        private String emptyItemTitle;

        private Button btnBackInspection;
        private Button btnAttachInspection;
        private TextView tvHeaderInspection;
        private ListView listViewInspection;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Inspection);
            btnBackInspection = FindViewById<Button>(Resource.Id.btnBackInspection);
            btnAttachInspection = FindViewById<Button>(Resource.Id.btnAttachInspection);
            tvHeaderInspection = FindViewById<TextView>(Resource.Id.tvHeaderInspection);
            listViewInspection = FindViewById<ListView>(Resource.Id.listViewInspection);
            btnBackInspection.Click += HandleBackClicked;
            btnAttachInspection.Click += HandleKlaarClicked;
            listViewInspection.ItemClick += HandleItemClick;
            // The presenter gets this activity as its view, so its callbacks arrive in the
            // interface methods below.
            InspectionObjectSelectionPresenter = new InspectionObjectSelectionPresenter(this);

            // After a completed run the inspection left in ActivityTracker is reloaded. Otherwise
            // SelectedInspection keeps its current value, which is null unless assigned.
            if (ActivityTracker.InspectionCompleted)
            {
                SelectedInspection = ActivityTracker.Inspection;
            }

            InspectionObjectSelectionPresenter.Initialize(SelectedInspection);
        }

        public override bool OnKeyDown (global::Android.Views.Keycode keyCode, global::Android.Views.KeyEvent e)
        {
            var currentFragment = FragmentManager.FindFragmentById (Resource.Id.contentInspection);
            if (currentFragment != null) {
                if (keyCode == global::Android.Views.Keycode.Back && FragmentManager.BackStackEntryCount == 1) {
                }
            }
            return base.OnKeyDown (keyCode, e);
        }

        /// <summary>
        /// Going through OnBackPressed makes the on-screen button pop a pushed value list the same
        /// way the hardware key does, before the activity itself closes.
        /// </summary>
        private void HandleBackClicked (object sender, EventArgs e)
        {
            OnBackPressed();
        }

        private void HandleKlaarClicked(object sender, EventArgs e)
        {
            InspectionObjectSelectionPresenter.CompleteInspection();
        }

        /// <summary>
        /// Ignores positions outside the adapter and forwards the tapped row to the presenter.
        /// Adapter must have been set by ShowInspectionEntityListItems before rows can be tapped.
        /// </summary>
        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e.Position >= 0 && e.Position < Adapter.Count)
            {
                var listItem = Adapter[e.Position];
                InspectionObjectSelectionPresenter.OnInspectionEntityListItemSelected(Adapter[e.Position]);
            }
        }

        /// <summary>
        /// Setting InspectionCompleted alongside the inspection is what makes the next OnCreate of
        /// this activity reload it.
        /// </summary>
        public void ReturnInspection(Inspection inspection)
        {
            ActivityTracker.Inspection = inspection;
            ActivityTracker.InspectionCompleted = true;
            Finish();
        }

        /// <summary>
        /// A new adapter replaces the old one on each call, so Adapter always matches the list last
        /// sent and the item click indexes into that list.
        /// </summary>
        public void ShowInspectionEntityListItems(List<InspectionEntityListItem> inspectionEntityListItems)
        {
            Adapter = new InspectionEntityListItemAdapter(this, inspectionEntityListItems);
            listViewInspection.Adapter = Adapter;
        }

		/// <summary>
		/// Stores the arguments, then adds the list fragment over contentInspection with a fade and
		/// a back stack entry. The fragment later removes itself and pops that entry.
		/// </summary>
		public void NavigateToInspectionEntityList (Type inspectionEntityType, String title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle,  InspectionEntity parent)
		{
			InspectionEntityType = inspectionEntityType;
			HeaderTitle = title;
			ParentItem = parent;
			EnableAddButton = enableAddButton;
			EnableEditButton = enableEditButton;
			AddEmptyItem = addEmptyItem;
			EmptyItemTitle = emptyItemTitle;
			var inspectionSelectionFragment = new InspectionSelectionFragment (inspectionEntityType, title, enableAddButton, enableEditButton, addEmptyItem, emptyItemTitle, parent);
			var ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
			ft.Add (Resource.Id.contentInspection, inspectionSelectionFragment);
			ft.AddToBackStack (null);
			ft.Commit ();
		}

        public void NavigateBackToInspectionEntitiesList()
        {
        }

        public void CloseObjectSelection()
        {
            OnBackPressed();
        }

        /// <summary>
        /// The enabled state and the text colour change together, so a disabled attach button also
        /// looks greyed out.
        /// </summary>
        public void EnableDisableAttachButton(bool enabled)
        {
            btnAttachInspection.Enabled = enabled;

            if (enabled)
            {
                btnAttachInspection.SetTextColor(Resources.GetColor(Resource.Color.brand_color));
            }
            else
            {
                btnAttachInspection.SetTextColor(Resources.GetColor(Resource.Color.gray_font));
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Only the logout menu is inflated; returning true shows it.
            MenuInflater.Inflate(Resource.Menu.Logout, menu);
            return true;
        }

        /// <summary>
        /// Every item returns true, so items other than logout are consumed without action. Logout
        /// uses the Configuration from the base activity.
        /// </summary>
        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menuItemLogout:
                    SecurityFacade.Logout(Configuration);
                    break;
            }

            return true;
        }
    }
}
