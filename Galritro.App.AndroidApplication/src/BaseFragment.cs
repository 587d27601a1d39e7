/*
 * Base class for the app's fragments that implements the shared IPresenter view contract on top of
 * Android dialogs, threads and connectivity. Dialog and UI methods go through the hosting
 * Activity, so they need the fragment to be attached. Info and error dialogs are posted to the UI
 * thread, but the confirm and two-option dialogs are built on the calling thread. The progress and
 * wait dialogs share one progressDialog field: each Show call replaces the reference, and the
 * dismiss, hide and update methods act on whichever dialog was created last. Subclasses reach the
 * host activity through InvalidateOptionsMenu and Finish.
 */
using System;
using Android.Content;
using Android.App;
using Android.Net;
using Galritro.App.Shared.Presentation;
using Galritro.App.Shared.Utility;

namespace Galritro.App.AndroidApplication
{
    public abstract class BaseFragment : Fragment, IPresenter
    {
        ProgressDialog progressDialog;

        protected BaseFragment()
            : base()
        {
        }
			
        public BaseAppConfiguration Configuration { get { return AppConfiguration.Instance; } }

        public void ShowNetworkActivityIndicator()
        {
        }

        public void HideNetworkActivityIndicator()
        {
        }

        public void ShowInfoDialog(string title, string message)
        {
            // Posting to the UI thread lets presenters call this from a worker started by
            // ExecuteOnNewThread.
            Activity.RunOnUiThread(() =>
            {
                this.ShowSimpleDialog(title, message);
            });
        }

        public void ShowErrorDialog(string title, string errorMessage)
        {
            Activity.RunOnUiThread(() =>
            {
                this.ShowSimpleDialog(title, errorMessage);
            });
        }

        public void ShowApprovalConfirmDialog(string title, string message, string cancelButtonTitle, string confirmButtonTitle, Action confirmButtonAction)
        {
            using(var alertDialog = new AlertDialog.Builder(this.Activity))
            {
                // Only the positive button runs confirmButtonAction; the negative button just
                // closes the dialog.
                alertDialog.SetPositiveButton(confirmButtonTitle, (c, e) => {
                    confirmButtonAction();
                });
                alertDialog.SetTitle(title);
                alertDialog.SetMessage(message);
                alertDialog.SetNegativeButton(cancelButtonTitle, (c, e) => {});
                alertDialog.Show();
            }
        }

        public void ShowTwoOptionsDialog(string title, string message, string noButtonTitle, string confirmButtonTitle, Action confirmButtonAction, Action noButtonAction)
        {
            using(var alertDialog = new AlertDialog.Builder(this.Activity))
            {
                // The positive button runs confirmButtonAction, the neutral button runs
                // noButtonAction, and the negative button closes the dialog without calling
                // either.
                alertDialog.SetPositiveButton(confirmButtonTitle, (c, e) => { confirmButtonAction(); });
                alertDialog.SetNeutralButton(noButtonTitle, (c, e) => { noButtonAction(); });
                alertDialog.SetNegativeButton("Annuleer", (c, e) => { });
                alertDialog.SetTitle(title);
                alertDialog.SetMessage(message);
                alertDialog.Show();
            }
        }

        public void ExecuteOnNewThread<T>(Action<T> action, T parameter)
        {
            // The action runs on a thread-pool thread; anything it does to views must go back
            // through ExecuteOnGuiThread.
            System.Threading.ThreadPool.QueueUserWorkItem((state) =>
            {
                action(parameter);
            });
        }

        public void ExecuteOnGuiThread<T>(Action<T> action, T parameter)
        {
            Activity.RunOnUiThread(() =>
            {
                action(parameter);
            });
        }

        public void ShowProgressDialog(string title, string message)
        {
            // Replaces the shared reference, so DismissProgressDialog and HideWaitDialog then act
            // on this new dialog.
            progressDialog = new ProgressDialog(Activity);
            progressDialog.SetMessage(message);
            progressDialog.Show();
        }

        public void DismissProgressDialog()
        {
            // The null check covers a dismiss before any dialog has been shown.
            if (progressDialog != null)
                progressDialog.Dismiss();
        }

        public void ShowWaitDialog(string title = null, string text = null)
        {
            progressDialog = new ProgressDialog(Activity);
            progressDialog.SetTitle(title);
            progressDialog.SetMessage(text);
            // Back and outside taps can't close it, so it stays up until HideWaitDialog is called.
            progressDialog.SetCancelable(false);
            progressDialog.SetCanceledOnTouchOutside(false);
            progressDialog.Show();
        }

        public void HideWaitDialog()
        {
            // Has no null check, so ShowWaitDialog or ShowProgressDialog must have run first.
            progressDialog.Dismiss();
        }

        public void UpdateWaitDialogText(string text)
        {
            progressDialog.SetMessage(text);
        }

        public NetworkStatus GetCurrentNetworkStatus()
        {
            var cm = (ConnectivityManager)Activity.BaseContext.GetSystemService(Context.ConnectivityService);
            NetworkInfo ni = cm.ActiveNetworkInfo;

            // No active network gives None; Wi-Fi gives Local; any other type, such as mobile
            // data, gives Remote.
            if(ni != null)
            {
                if(ni.Type == ConnectivityType.Wifi)
                    return NetworkStatus.Local;
                else
                    return NetworkStatus.Remote;
            }
            return NetworkStatus.None;
        }

        public void Close()
        {
        }

        protected void InvalidateOptionsMenu()
        {
            Activity.InvalidateOptionsMenu();
        }

        protected void Finish()
        {
            Activity.Finish();
        }

        #region Private Methods
        private void ShowSimpleDialog(string title, string message)
        {
            var builder = new AlertDialog.Builder(this.Activity);
            var alertDialog = builder.Create();
            alertDialog.SetTitle(title);

            alertDialog.SetCanceledOnTouchOutside(false);
            // With cancel and outside touch turned off below, the OK button is the only way to
            // close this dialog.
            alertDialog.SetButton("OK", (sender, e) =>
            {
                alertDialog.Dismiss();
            });
            alertDialog.SetMessage(message);
            alertDialog.SetCancelable(false);
            alertDialog.Show();
        }
        #endregion
    }
}
