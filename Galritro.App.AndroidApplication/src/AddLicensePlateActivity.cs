/*
 * Hosts the add-license-plate fragment: after setting a layout with a fragment container, it turns
 * on the action bar up button and puts a new AddLicensePlateFragment into the container.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace Galritro.App.AndroidApplication
{
    [Activity(Label = "AddLicensePlateActivity")]
    public class AddLicensePlateActivity : BaseFragmentActivity
    {
        public AddLicensePlateActivity() { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LicensePlateLayout);

            ActionBar.SetDisplayHomeAsUpEnabled(true);  // Sets the back button for this fragment

            var transaction = this.FragmentManager.BeginTransaction();
            // Replace swaps out whatever fragment the container holds rather than stacking
            // another.
            transaction.Replace(Resource.Id.FragmentContainer, new AddLicensePlateFragment());
            transaction.Commit();
        }
    }
}
