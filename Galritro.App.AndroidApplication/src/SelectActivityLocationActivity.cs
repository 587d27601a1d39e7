/*
 * Hosts SelectActivityLocationFragment in the Main layout and turns on the Up arrow; the fragment
 * handles the list, the selection and Up.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Android.Content.PM;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "SelectActivityLocationActivity")]			
    public class SelectActivityLocationActivity : BaseFragmentActivity
    {
        public SelectActivityLocationActivity ()
            : base()
        {
        }

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);
            // The layout must be set before the transaction, because the transaction replaces the
            // contents of its content_frame.
            SetContentView (Resource.Layout.Main);
            this.ActionBar.SetDisplayHomeAsUpEnabled(true);
            var firstFragment = new SelectActivityLocationFragment ();
            var transaction = this.FragmentManager.BeginTransaction ();
            transaction.Replace (Resource.Id.content_frame, firstFragment);
            transaction.Commit ();
        }
    }
}
