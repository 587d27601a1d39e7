/*
 * Single-line text-entry variant of the simple dialog: it reuses the base title, message and
 * button handling, fills an edit field with the given text, hint and input type, and on confirm
 * hands the typed text to its own listener before dismissing.
 */
using Android.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using System;
using Exception = Java.Lang.Exception;
using InputTypes = Android.Text.InputTypes;

namespace Galritro.App.AndroidApplication
{
    public class EditDialogFragment : SimpleDialogFragment
    {
        /// <summary>
        /// Hides the base class's Listener, which has a different interface; the cancel and confirm
        /// overrides here report to this one.
        /// </summary>
        public IEditDialogListener Listener { get; set; }

        public string Hint { get; set; }

        public string Text { get; set; }

        public InputTypes InputType { get; set; }

        public EditDialogFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentEditDialogLayout, container, false);
            SetControls(view);

            return view;
        }

        protected override void SetControls(View view)
        {
            base.SetControls(view);

            Extensions.SetText(Resource.Id.EditTextView, view, Text);
            Extensions.SetHintText(Resource.Id.EditTextView, view, Hint);
            Extensions.SetInputType(Resource.Id.EditTextView, view, InputType);
        }

        protected override void CancelButtonClick(object sender, EventArgs e)
        {
            if (Listener != null)
            {
                Listener.OnCancel(RequestCode, PassThrough);
            }

            Dismiss();
        }

        protected override void ConfirmButtonClick(object sender, EventArgs e)
        {
            if (Listener != null)
            {
                // Read from the fragment's root view at click time, so the listener gets the text
                // as it is currently typed.
                var text = Extensions.GetText(Resource.Id.EditTextView, View);
                Listener.OnConfirm(RequestCode, PassThrough, text);  
            }

            Dismiss();
        }
    }
}
