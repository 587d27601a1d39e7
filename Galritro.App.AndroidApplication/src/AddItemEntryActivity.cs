/*
 * Portrait-only activity that sets the order-entry layout as its whole content after the base
 * setup; it adds no fragment, presenter or handlers of its own.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddItemEntryActivity : BaseFragmentActivity
    {
        public AddItemEntryActivity() { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Open_OrderEntryLayout);
        }
    }
}
