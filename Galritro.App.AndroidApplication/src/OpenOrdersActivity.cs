/*
 * Lists open orders and acts as the view for OpenOrdersPresenter, which it creates in OnCreate and
 * re-initializes on every resume. The presenter pushes the list back through FillOpenOrders and
 * asks for the order screen through NavigateToOrderScreen; taps on an order and on the new-order
 * button are passed to the presenter, while the back button and the up button simply go back.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;
using System;
using System.Collections.Generic;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OpenOrdersActivity : BaseFragmentActivity, IOpenOrdersPresenter
    {
        private OpenOrdersAdapter adapter;
        private ListView listView;
        private Button backButton;
        private Button newOrderButton;
        private OpenOrdersPresenter openOrdersPresenter;
        /// <summary>
        /// Last list passed in by the presenter; the adapter reads from this same list.
        /// </summary>
        private List<Order> openOrders;

        public OpenOrdersActivity() { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.OpenOrdersLayout);

            // Created before the views are looked up; it is first used in OnResume, after OnCreate
            // has wired every control.
            openOrdersPresenter = new OpenOrdersPresenter(this);

            backButton = FindViewById<Button>(Resource.Id.BackButton);
            newOrderButton = FindViewById<Button>(Resource.Id.NewOrderButton);
            listView = FindViewById<ListView>(Resource.Id.ListView);

            backButton.Click += HandleBackClick;
            newOrderButton.Click += HandleNewOrderClick;
            listView.ItemClick += HandleItemClick;

            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Read again when an order screen returns here
            openOrdersPresenter.Initialize();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:         // (Android.Resource.Id.Home = android.R.id.home) is the up button or app icon in the action bar
                    HandleBackClick(this, null);
                    return true;
            }

            // Other menu items return false without going to the base implementation.
            return false;
        }
        
        private void HandleNewOrderClick(object sender, EventArgs e)
        {
            openOrdersPresenter.GoToNewOrder();
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The adapter is set by FillOpenOrders; out-of-range positions are ignored.
            if (e.Position >= 0 && e.Position < adapter.Count)
                openOrdersPresenter.OrderSelected(adapter[e.Position]);
        }

        private void HandleBackClick(object sender, EventArgs e)
        {
            OnBackPressed();
        }


        #region IOpenOrdersPresenter Implementation

        public void FillOpenOrders(System.Collections.Generic.List<Order> openOrders)
        {
            this.openOrders = openOrders;

            // Each fill builds a new adapter, so a list refreshed in OnResume replaces the old
            // rows completely.
            adapter = new OpenOrdersAdapter(this, openOrders);
            listView.Adapter = adapter;
        }

        public void NavigateToOrderScreen()
        {
            Intent intent = new Intent(this, typeof(OrderActivity));
            intent.PutExtra("openOrdersPresent", true);
            StartActivity(intent);
        }

        #endregion
    }
}
