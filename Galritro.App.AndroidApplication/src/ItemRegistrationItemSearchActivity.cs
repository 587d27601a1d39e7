/*
 * Item search for item registration: the base search screen runs the registration search presenter
 * and calls these overrides to return to the overview, open the entry screen for a found item, or
 * start a free-form new entry. The menu button here leads to the advanced time registration
 * screen.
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
using System;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "ItemRegistrationItemSearchActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ItemRegistrationItemSearchActivity : ItemSearchActivity
    {
        public ItemRegistrationItemSearchActivity() { }

        public override SearchItemPresenter InitializePresenter()
        {
            return new ItemRegistrationSearchItemPresenter(this);
        }

        protected override void HandleGoToMenuClick(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(AdvancedTimeRegistrationActivity));
            // ClearTop closes the screens stacked above an existing instance of the target instead
            // of adding another one.
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        public override void NavigateToOrder()
        {
            Intent intent = new Intent(this, typeof(ItemRegistrationActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        public override void NavigateToAddOrderEntry(Item selectedItem)
        {
            Intent intent = new Intent(this, typeof(AddItemRegistrationEntryActivity));
            // No orderEntryId extra is set here, unlike when an existing entry is opened from the
            // overview; the item id goes as a string.
            intent.PutExtra("itemId", selectedItem.Id.ToString());
            intent.PutExtra("baseUnitId", selectedItem.BaseUnitId);
            intent.PutExtra("supplierId", selectedItem.SupplierId);
            intent.PutExtra("surfaceTypeId", selectedItem.SurfaceTypeId);
            StartActivity(intent);
        }

        public override void NavigateToNewOrderEntry()
        {
            Intent intent = new Intent(this, typeof(NewItemRegistrationEntryActivity));
            StartActivity(intent);
        }
    }
}
