/*
 * Item-registration overview built on the general order screen: the base activity drives the
 * presenter returned here and calls the navigation overrides, which send the user to the
 * license-plate step, to editing an existing entry, or to item search. OnCreate relabels the title
 * and submit button after the base setup has run.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Galritro.App.Android.Presentation;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "ItemRegistrationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ItemRegistrationActivity : OrderActivity
    {
        public ItemRegistrationActivity() { }

        public override OrderPresenter InitializePresenter()
        {
            return new ItemRegistrationPresenter(this);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Extensions.SetText(Resource.Id.TitleTextView, this, "Overzicht boeking");
            Extensions.SetText(Resource.Id.SubmitOrderButton, this, "Klaar met invoeren");
        }

        public override void NavigateToOrderDelivery()
        {
            // Finishing the order goes through the license-plate screen rather than straight to a
            // delivery screen.
            StartActivity(new Intent(this, typeof(AddLicensePlateActivity)));
        }

        public override void NavigateToAddOrderEntry(OrderEntry orderEntry)
        {
            // The entry id goes as a string; the item id and the item's base unit, supplier and
            // surface type ids are passed as they are.
            Intent intent = new Intent(this, typeof(AddItemRegistrationEntryActivity));
            intent.PutExtra("orderEntryId", orderEntry.Id.ToString());
            intent.PutExtra("itemId", orderEntry.ItemId);
            intent.PutExtra("baseUnitId", orderEntry.Item.BaseUnitId);
            intent.PutExtra("supplierId", orderEntry.Item.SupplierId);
            intent.PutExtra("surfaceTypeId", orderEntry.Item.SurfaceTypeId);
            StartActivity(intent);
        }

        public override void NavigateToItemSearch(bool showProductInformation)
        {
            Intent intent = new Intent(this, typeof(ItemRegistrationItemSearchActivity));
            intent.PutExtra("showproductinformation", showProductInformation);
            StartActivity(intent);
        }

        /// <summary>
        /// Handles the search icon and the action-bar up button; any other item returns false, so
        /// the menu event is left unhandled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.SearchImageView:
                    HandleGoToSearchClick(this, null);
                    return true;
                case global::Android.Resource.Id.Home:         // (Android.Resource.Id.Home = android.R.id.home) is the up button or app icon in the action bar
                    HandleBackClicked(this, null);
                    return true;
            }

            return false;
        }
    }
}
