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
        private ItemResultAdapter adapter;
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

            adapter = new ItemResultAdapter(this, Items);
            var listView = FindViewById<ListView>(Resource.Id.lvItemResult);
            listView.Adapter = adapter;
            listView.ItemClick += HandleItemClick;

            var addButton = FindViewById<Button>(Resource.Id.btnAddItemResult);
            addButton.Click += HandleAddClick;
            if (showProductInformation)
                addButton.Visibility = ViewStates.Gone;

            FindViewById<Button>(Resource.Id.btnBackItemResult).Click += HandleBackClick;
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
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
            OnBackPressed();
        }
    }
}
