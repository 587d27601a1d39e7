/*
 * Lists the available license plates and lets the user pick one or start creating a new one. The
 * presenter is created in OnCreate and initialized on each resume, and it answers through
 * OnUpdateLicensePlates, which swaps the adapter's list. A tapped row is looked up by position in
 * that list and passed to SelectLicensePlate. The presenter can then call
 * NavigateToAddLicensePlate, which finishes the host activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
    public class LicensePlateSelectionFragment : BaseFragment, ILicensePlateSelectionPresenter
    {
        ListView listView;
        LicensePlateAdapter adapter;
        LicensePlateSelectionPresenter presenter;

        public LicensePlateSelectionFragment()
            : base()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetHasOptionsMenu(true);
            presenter = new LicensePlateSelectionPresenter(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.LicensePlateSelection, container, false);

            listView = view.FindViewById<ListView>(Resource.Id.LicensePlateSelection_ListView);

            adapter = new LicensePlateAdapter(Activity);
            listView.Adapter = adapter;

            listView.ItemClick += (sender, e) =>
            {
                // e.Position indexes the adapter's current list, the same list the rows were drawn
                // from.
                presenter.SelectLicensePlate(adapter.LicensePlates[e.Position]);
            };

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.Items, menu);

            var item = menu.FindItem(Resource.Id.Menu_Status_ButtonItem); 
            // Unlike the add and new screens, this item gets no SetVisible call, so its visibility
            // is left as the menu resource defines it.
            item.SetTitle("Nieuw");

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    // Up acts like the back button and returns to the previous screen without
                    // involving the presenter.
                    Activity.OnBackPressed();
                    return true;
                case Resource.Id.Menu_Status_ButtonItem:
                    presenter.HandleNewLicensePlate();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so the presenter is initialized again after returning from
            // NewLicensePlateActivity.
            presenter.Initialize();
        }

        public void OnUpdateLicensePlates(List<LicensePlate> licensePlates)
        {
            adapter.LicensePlates = licensePlates;
        }

        public void NavigateToAddLicensePlate()
        {
            this.Finish();
        }

        public void NavigateToNewLicensePlate()
        {
            StartActivity(new Intent(Activity, typeof(NewLicensePlateActivity)));
        }
    }
}
