/*
 * Frameless dialog fragment with a title, a message and cancel and confirm buttons that report to
 * an optional listener with the caller's RequestCode and PassThrough object, then dismiss.
 * Properties are set before showing and read when the view is built. The instance is retained
 * across configuration changes, and subclasses change the layout or the button handling through
 * the virtual SetControls and click methods.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using Exception = Java.Lang.Exception;

namespace Galritro.App.AndroidApplication
{
    public class SimpleDialogFragment : DialogFragment
    {
        public ISimpleDialogListener Listener { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string CancelButtonText { get; set; }

        public string ConfirmButtonText { get; set; }

        public int RequestCode { get; set; }

        public object PassThrough { get; set; }

        public SimpleDialogFragment()
        {
            
        }


        public override void OnDestroy()
        {
            // Drops the listener and payload when the fragment is finally destroyed, so they are
            // not held beyond it.
            Listener = null;
            PassThrough = null;

            base.OnDestroy();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetStyle(DialogFragmentStyle.NoFrame, 0);
            // Retaining the instance keeps the properties above across a configuration change,
            // since they are not saved to the bundle.
            RetainInstance = true;
        }

        public override void OnDestroyView()
        {
            if (Dialog != null && RetainInstance)
            {
                // Clearing the dismiss message stops the dialog's dismissal during view teardown
                // of the retained instance from also dismissing the fragment.
                Dialog.SetDismissMessage(null);
            }
            
            base.OnDestroyView();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentSimpleDialogLayout, container, false);
            SetControls(view);

            return view;
        }

        public void SetListener(ISimpleDialogListener simpleDialogListener)
        {
            Listener = simpleDialogListener;
        }

        protected virtual void SetControls(View view)
        {
            Extensions.SetText(Resource.Id.TitleTextView, view, Title);
            Extensions.SetText(Resource.Id.MessageTextView, view, Message);

            // Blank or null button text keeps the layout's default label; for example "  " trims
            // to empty and is skipped.
            if (!string.IsNullOrEmpty(CancelButtonText?.Trim()))
            {
                Extensions.SetText(Resource.Id.CancelButtonTextView, view, CancelButtonText);
            }
            Extensions.SetClick(Resource.Id.CancelButtonTextView, view, CancelButtonClick);
            // The cancel button shows only when the dialog is cancelable.
            Extensions.SetVisibility(Resource.Id.CancelButtonTextView, view, Cancelable ? ViewStates.Visible : ViewStates.Gone);

            if (!string.IsNullOrEmpty(ConfirmButtonText?.Trim()))
            {
                Extensions.SetText(Resource.Id.ConfirmButtonTextView, view, ConfirmButtonText);
            }
            Extensions.SetClick(Resource.Id.ConfirmButtonTextView, view, ConfirmButtonClick);
        }

        /// <summary>
        /// The listener is optional; the dialog dismisses whether or not one is set.
        /// </summary>
        protected virtual void CancelButtonClick(object sender, EventArgs e)
        {
            if (Listener != null)
            {
                Listener.OnCancel(RequestCode, PassThrough);
            }
            Dismiss();
        }

        protected virtual void ConfirmButtonClick(object sender, EventArgs e)
        {
            if (Listener != null)
            {
                Listener.OnConfirm(RequestCode, PassThrough);
            }
            Dismiss();
        }
    }
}
