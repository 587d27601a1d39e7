/*
 * Adapts the new-order-entry screen, used for items the search did not find, to item registration
 * by supplying the registration entry presenter and the overview to return to.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "NewItemRegistrationEntryActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NewItemRegistrationEntryActivity : NewOrderEntryActivity
    {
        public NewItemRegistrationEntryActivity() { }

        public override OrderEntryPresenter InitializePresenter()
        {
            return new ItemRegistrationEntryPresenter(this);
        }

        public override void NavigateToOrder()
        {
            Intent intent = new Intent(this, typeof(ItemRegistrationActivity));
            // ClearTop goes back to the existing overview and closes the entry screens above it.
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }
    }
}
