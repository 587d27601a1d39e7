/*
 * Shows one button that opens the license plate picker and an action-bar save item whose
 * visibility the presenter controls. An AddLicensePlatePresenter is created in OnCreate and
 * initialized on every OnResume, including the return from the picker. The presenter calls back
 * through the IAddLicensePlatePresenter methods to set confirmButtonEnabled, relabel the button
 * and navigate. Each change to the flag invalidates the menu, so OnCreateOptionsMenu rebuilds it.
 */
using System.Collections.Generic;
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
    public class AddLicensePlateFragment : BaseFragment, IAddLicensePlatePresenter
    {
        AddLicensePlatePresenter presenter;
        Button btnSelectLicensePlate;
        /// <summary>
        /// Starts false, so the save item stays hidden until the presenter calls
        /// EnableConfirmButton.
        /// </summary>
        bool confirmButtonEnabled;

        public AddLicensePlateFragment()
            : base()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetHasOptionsMenu(true);
            presenter = new AddLicensePlatePresenter(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs again after LicensePlateSelectionActivity closes, so the presenter sees every
            // return to this screen.
            presenter.Initialize();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.AddLicensePlate, container, false);

            btnSelectLicensePlate = view.FindViewById<Button>(Resource.Id.AddLicensePlate_SelectButton);
            btnSelectLicensePlate.Click += (sender, e) =>
            {
                presenter.StartSelectingLicensePlate();
            };
            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.Items, menu);

            var item = menu.FindItem(Resource.Id.Menu_Status_ButtonItem); 
            item.SetTitle("Opslaan");
            // The flag is read only here, so a change shows only after InvalidateOptionsMenu makes
            // Android call this method again.
            item.SetVisible(confirmButtonEnabled);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    // Up and save both go through the presenter rather than navigating directly.
                    presenter.HandleBackToItemRegistration();
                    return true;
                case Resource.Id.Menu_Status_ButtonItem:
                    presenter.HandleBackToTimeRegistration();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public void EnableConfirmButton()
        {
            confirmButtonEnabled = true;
            InvalidateOptionsMenu();
        }

        public void DisableConfirmButton()
        {
            confirmButtonEnabled = false;
            InvalidateOptionsMenu();
        }

        public void NavigateToLicensePlateSelection()
        {
            var intent = new Intent(Activity, typeof(LicensePlateSelectionActivity));
            StartActivity(intent);
        }

        public void RefreshLicensePlates(List<LicensePlate> licensePlates)
        {
            
        }

        public void NavigateBackToAddLicensePlates()
        {
            
        }

        public void SetTitleLicensePlateButton(LicensePlate licensePlate)
        {
            // Needs OnCreateView to have run first, because btnSelectLicensePlate is assigned
            // there.
            btnSelectLicensePlate.Text = "Kenteken: " + licensePlate.Name;
        }

        public void NavigateBackToTimeRegistration()
        {
            var intent = new Intent(Activity, typeof(AdvancedTimeRegistrationActivity));
            // ClearTop brings back an AdvancedTimeRegistrationActivity already in the task and
            // removes the activities above it, this one included.
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        public void NavigateBackToItemRegistration()
        {
            this.Finish();
        }
    }
}
