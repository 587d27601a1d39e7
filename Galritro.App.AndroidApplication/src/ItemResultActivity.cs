/*
 * Lists the items found by a search and lets the user pick one. The rows come from the static
 * Items and the follow-up navigation from the static SearchActivity, both set before this screen
 * starts; with the showproductinformation flag a tap opens product information and the add button
 * is hidden, otherwise a tap or the add button hands control back to the search screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "ItemResultActivity")]
    public class ItemResultActivity : Activity
    {
        private RowAdapter<Galritro.App.Shared.Model.Item> adapter;
        private bool showProductInformation;

        public ItemResultActivity() { }

        // Handed over by ItemSearchActivity.NavigateToResults: the items found and the search screen that navigates on
        public static List<Galritro.App.Shared.Model.Item> Items { get; set; }

        public static ItemSearchActivity SearchActivity { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ItemResultLayout);

            showProductInformation = Intent.GetBooleanExtra("showproductinformation", false);

            adapter = new RowAdapter<Galritro.App.Shared.Model.Item>(this, Items, Resource.Layout.ItemResultCell, ShowItem);
            var listView = FindViewById<ListView>(Resource.Id.lvItemResult);
            listView.Adapter = adapter;
            listView.ItemClick += HandleItemClick;

            var addButton = FindViewById<Button>(Resource.Id.btnAddItemResult);
            addButton.Click += HandleAddClick;
            // Gone rather than Invisible: in product-information mode the add button also gives up
            // its space in the layout.
            if (showProductInformation)
                addButton.Visibility = ViewStates.Gone;

            FindViewById<Button>(Resource.Id.btnBackItemResult).Click += HandleBackClick;
        }

        private static void ShowItem(View view, Galritro.App.Shared.Model.Item item)
        {
            view.FindViewById<TextView>(Resource.Id.tvItemResultName).Text = item.Name;
            // Falls back to Package when there is no base unit and to Manufacturer when there is
            // no supplier: Volume 5, a base unit named kg, no supplier and manufacturer M give "5
            // kg - M".
            view.FindViewById<TextView>(Resource.Id.tvItemResultDetail).Text = string.Format("{0} {1} - {2}", item.Volume, item.BaseUnit != null ? item.BaseUnit.Name : item.Package, item.Supplier != null ? item.Supplier.Name : item.Manufacturer);
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Guards against positions the adapter does not hold before indexing it.
            if (e.Position >= 0 && e.Position < adapter.Count)
            {
                if (showProductInformation)
                {
                    Intent intent = new Intent(this, typeof(ProductInformationActivity));
                    intent.PutExtra("itemId", adapter[e.Position].Id.ToString());
                    StartActivity(intent);
                }
                else
                {
                    // The search activity decides which screen follows for the chosen item.
                    SearchActivity.NavigateToAddOrderEntry(adapter[e.Position]);
                }
            }
        }

        private void HandleAddClick(object sender, EventArgs e)
        {
            // Not found: a new entry, described by the user
            SearchActivity.NavigateToNewOrderEntry();
        }

        private void HandleBackClick(object sender, EventArgs e)
        {
            // Behaves exactly as the system back key.
            OnBackPressed();
        }
    }
}
