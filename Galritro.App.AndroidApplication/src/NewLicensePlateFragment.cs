/*
 * Collects a new license plate name in one text field and shows the save item only while the
 * presenter judges the text valid. On each text change, the presenter is asked whether the text is
 * valid. When that answer flips, it is stored in saveButtonEnabled and the menu is invalidated, so
 * OnCreateOptionsMenu rebuilds it. Saving passes the current text to the presenter. Up also goes
 * through the presenter, toward NavigateBackToLicensePlateSelection.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;
using Galritro.App.Shared.Utility;

namespace Galritro.App.AndroidApplication
{
    public class NewLicensePlateFragment : BaseFragment, INewLicensePlatePresenter
    {
        NewLicensePlatePresenter presenter;
        EditText etLicensePlate;
        /// <summary>
        /// Starts false, so the save item is hidden until the text first validates.
        /// </summary>
        private bool saveButtonEnabled;

        public NewLicensePlateFragment()
            : base()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetHasOptionsMenu(true);
            presenter = new NewLicensePlatePresenter(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.NewLicensePlate, container, false);

            etLicensePlate = view.FindViewById<EditText>(Resource.Id.NewLicensePlate_NameEditText);

            etLicensePlate.TextChanged += (sender, e) =>
            { 
                var newSaveButtonEnabled = presenter.IsValidateLicensePlate(etLicensePlate.Text);
                // The menu is rebuilt only when validity changes; for example, typing more into a
                // name that is already valid causes no rebuild.
                if (saveButtonEnabled != newSaveButtonEnabled)
                {
                    saveButtonEnabled = newSaveButtonEnabled;
                    InvalidateOptionsMenu();
                }
            };
            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.Items, menu);

            var item = menu.FindItem(Resource.Id.Menu_Status_ButtonItem); 
            item.SetTitle("Opslaan");
            item.SetVisible(saveButtonEnabled);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    presenter.HandleBackToLicensePlateSelection();
                    return true;
                case Resource.Id.Menu_Status_ButtonItem:
                    // Passes the text as it is at the moment of the tap, not the text seen by the
                    // last validity check.
                    presenter.HandleRightBarButtonClicked(etLicensePlate.Text);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }


        public override void OnResume()
        {
            base.OnResume();
            presenter.Initialize();
        }

        public void NavigateBackToLicensePlateSelection()
        {
            // Finishing returns to the selection screen beneath without reloading anything here.
            Finish();
        }

        public void NavigateBackToAddLicensePlate()
        {
            var intent = new Intent(Activity, typeof(AddLicensePlateActivity));
            // ClearTop brings back an AddLicensePlateActivity already in the task and removes the
            // activities above it, this one and the selection screen included.
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }
    }
}
