/*
 * Gives integer resource ids extension methods that find a view and read or change one property or
 * event on it. Each method resolves the id through GetView, then casts the result to the widget
 * type it needs. A view that isn't found makes the call do nothing. Exceptions thrown inside, such
 * as a cast to the wrong widget type, are caught and written to the console, and getters then fall
 * back to 0, an empty string, false or DateTime.MinValue. Methods that attach handlers remove the
 * handler before adding it, so repeated calls keep one subscription.
 */
using System;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.App;
using Android.Support.V4.App;
using Android.Views.InputMethods;

namespace Galritro.App.AndroidApplication
{
    public static class Extensions
    {
        public static void AddView(this int resourceId, object context, View viewToAdd)
        {
            try
            {
                // A cast of null stays null, so a view that isn't found reaches the null check. A
                // view that isn't a ViewGroup throws InvalidCastException, which the catch below
                // logs.
                var parent = (ViewGroup)GetView(resourceId, context);
                if (parent != null)
                {
                    parent.AddView(viewToAdd);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.AddView -> " + ex.Message);
            }	
        }

        /// <summary>
        /// inputMethodService is the system service name passed straight to GetSystemService. The
        /// found view's own context is asked for the service, and its window token identifies which
        /// window's keyboard to hide.
        /// </summary>
        public static void DismissKeyboard(this int resourceId, object context, string inputMethodService)
        {
            try
            {
                var view = GetView(resourceId, context);
                if (view != null)
                {
                    var viewContext = view.Context;
                    var inputManager = (InputMethodManager)viewContext.GetSystemService(inputMethodService);
                    // Flag 0 requests no special hide behaviour. If the service lookup yields
                    // null, the resulting exception is caught and logged.
                    inputManager.HideSoftInputFromWindow(view.WindowToken, 0);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.DismissKeyboard -> " + ex.Message);
            }	
        }

        /// <summary>
        /// Returns 0 both when the bar reads 0 and when the lookup fails, so callers can't tell the
        /// two apart.
        /// </summary>
        public static int GetProgress(this int resourceId, object context)
        {
            try
            {
                var progressBar = (ProgressBar)GetView(resourceId, context);
                if (progressBar != null)
                {
                    return progressBar.Progress;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.GetProgress -> " + ex.Message);
            }
																					
            return 0;
        }
		
        public static void SetProgress(this int resourceId, object context, int progress)
        {
            try
            {
                var progressBar = (ProgressBar)GetView(resourceId, context);
                if (progressBar != null)
                {
                    progressBar.Progress = progress;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetProgress -> " + ex.Message);
            }	
        }
		
        public static void SetMax(this int resourceId, object context, int max)
        {
            try
            {
                var progressBar = (ProgressBar)GetView(resourceId, context);
                if (progressBar != null)
                {
                    progressBar.Max = max;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetMax -> " + ex.Message);
            }		
        }
		
        public static string GetText(this int resourceId, object context)
        {
            try
            {
                var textField = (TextView)GetView(resourceId, context);
                if (textField != null)
                {
                    return textField.Text;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.GetText -> " + ex.Message);
            }
																						
            // An empty string, not null, is the result when the view is not found or isn't a
            // TextView.
            return string.Empty;
        }		
				
        public static int GetMinute(this int resourceId, object context)
        {
            try
            {
                var timePicker = (TimePicker)GetView(resourceId, context);
                if (timePicker != null)
                {
                    // CurrentMinute is a Java.Lang.Integer, and the explicit conversion unwraps it
                    // to an int.
                    return (int)timePicker.CurrentMinute;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.GetMinute -> " + ex.Message);
            }
																		
            return 0;
        }

        /// <summary>
        /// CurrentHour reads 0 to 23 whatever the picker's display mode. A failed lookup also
        /// returns 0, which looks the same as midnight.
        /// </summary>
        public static int GetHour(this int resourceId, object context)
        {
            try
            {
                var timePicker = (TimePicker)GetView(resourceId, context);
                if (timePicker != null)
                {
                    return (int)timePicker.CurrentHour;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.GetHour -> " + ex.Message);
            }
																		
            return 0;
        }		

        /// <summary>
        /// A failed lookup returns 0, which is also the first entry's position, so it looks like
        /// the first item is selected.
        /// </summary>
        public static int GetSelectedItemPosition(this int resourceId, object context)
        {
            try
            {
                var spinner = (Spinner)GetView(resourceId, context);
                if (spinner != null)
                {
                    return spinner.SelectedItemPosition;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.GetSelectedItemPosition -> " + ex.Message);
            }
																		
            return 0;
        }

        public static DateTime GetDateTime(this int resourceId, object context)
        {
            try
            {
                var datePicker = (DatePicker)GetView(resourceId, context);
                if (datePicker != null)
                {
                    return datePicker.DateTime;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.GetDateTime -> " + ex.Message);
            }
																		
            // DateTime.MinValue stands for "no date"; check for it before using the result.
            return DateTime.MinValue;
        }		
				
        /// <summary>
        /// No cast is made, so any view type works. Whether focus actually moves depends on the
        /// view being focusable.
        /// </summary>
        public static void RequestFocus(this int resourceId, object context)
        {
            try
            {
                var textField = GetView(resourceId, context);
                if (textField != null)
                {
                    textField.RequestFocus();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.RequestFocus -> " + ex.Message);
            }	
        }
		
        /// <summary>
        /// Clickable is forced on. Removing the handler before adding it means a second call with
        /// an equal delegate doesn't make it fire twice per focus change.
        /// </summary>
        public static void FocusChangeEditText(this int resourceId, object context, EventHandler<global::Android.Views.View.FocusChangeEventArgs> eventHandler)
        {
            try
            {
                var editText = (EditText)GetView(resourceId, context);
                if (editText != null)
                {
                    editText.Clickable = true;
                    editText.FocusChange -= eventHandler;
                    editText.FocusChange += eventHandler;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.FocusChangeEditText -> " + ex.Message);
            }
        }
			
        /// <summary>
        /// Only Clickable is changed, so the view stops handling taps but its Enabled state stays
        /// as it was. SetClick sets Clickable back to true, so calling it after this undoes a false
        /// here.
        /// </summary>
        public static void EnableDisableButton(this int resourceId, object context, bool setClickable)
        {
            try
            {
                var button = GetView(resourceId, context);
                if (button != null)
                {
                    button.Clickable = setClickable;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.EnableDisableButton -> " + ex.Message);
            }	
        }

        /// <summary>
        /// CompoundButton covers check boxes, switches, radio and toggle buttons. False is returned
        /// for an unchecked box and for a failed lookup alike.
        /// </summary>
        public static bool IsChecked(this int resourceId, object context)
        {
            try
            {
                var checkBox = (CompoundButton)GetView(resourceId, context);
                if (checkBox != null)
                {
                    return checkBox.Checked;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.IsChecked -> " + ex.Message);
            }

            return false;
        }
			
		/// <summary>
		/// The platform setter holds a single listener, so a new listener replaces any earlier one
		/// rather than adding to it.
		/// </summary>
		public static void SetOnCheckedChangeListener(this int resourceId, object context, CompoundButton.IOnCheckedChangeListener listener)
        {
            try
            {
                var checkBox = (CompoundButton)GetView(resourceId, context);
                if (checkBox != null)
                {
                    checkBox.SetOnCheckedChangeListener(listener);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetOnSeekBarChangeListener -> " + ex.Message);
            }	
        }
		
        public static void SetEnabled(this int resourceId, object context, bool enabled)
        {
            try
            {
                var button = GetView(resourceId, context);
                if (button != null)
                {
                    button.Enabled = enabled;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetEnabled -> " + ex.Message);
            }	
        }
		
        public static void SetBackgroundDrawable(this int resourceId, object context, Drawable drawable)
        {
            try
            {
                var textField = GetView(resourceId, context);
                if (textField != null)
                {
                    textField.SetBackgroundDrawable(drawable);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetBackgroundDrawable -> " + ex.Message);
            }	
        }
		
        public static void SetHintText(this int resourceId, object context, string hint)
        {
            try
            {
                var textField = (TextView)GetView(resourceId, context);
                if (textField != null)
                {
                    textField.Hint = hint;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetText -> " + ex.Message);
            }	
        }
		
        public static void SetInputType(this int resourceId, object context, InputTypes inputtype)
        {
            try
            {
                var textField = (TextView)GetView(resourceId, context);
                if (textField != null)
                {
                    textField.InputType = inputtype;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetText -> " + ex.Message);
            }	
        }

        /// <summary>
        /// As with the checked-change listener, the seek bar keeps a single listener and this call
        /// replaces it.
        /// </summary>
        public static void SetOnSeekBarChangeListener(this int resourceId, object context, SeekBar.IOnSeekBarChangeListener listener)
        {
            try
            {
                var seekBar = (SeekBar)GetView(resourceId, context);
                if (seekBar != null)
                {
                    seekBar.SetOnSeekBarChangeListener(listener);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetOnSeekBarChangeListener -> " + ex.Message);
            }	
        }
		
        public static void SetLinearLayoutWeight(this int resourceId, object context, float layoutWeight)
        {
            try
            {
                var linearLayout = GetView(resourceId, context);
                if (linearLayout != null)
                {
                    // The layout parameters are replaced rather than edited, so any margins or
                    // gravity set earlier are lost. Width 0 with a weight lets a horizontal
                    // LinearLayout parent share out its spare width by weight. For example,
                    // siblings with weights 1 and 2 get one third and two thirds of it.
                    LinearLayout.LayoutParams parameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.WrapContent);
                    parameters.Weight = layoutWeight;
                    linearLayout.LayoutParameters = parameters;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetLinearLayoutWeight -> " + ex.Message);
            }	
        }
		
        public static void SetTag(this int resourceId, object context, Java.Lang.Object tag)
        {
            try
            {
                var view = GetView(resourceId, context);
                if (view != null)
                {
                    view.Tag = tag;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetTag -> " + ex.Message);
            }	
        }
		
        public static void SetText(this int resourceId, object context, string text)
        {
            try
            {
                var textField = (TextView)GetView(resourceId, context);
                if (textField != null)
                {
                    textField.Text = text;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetText -> " + ex.Message);
            }	
        }

        public static void SetTextColor(this int resourceId, object context, Color color)
        {
            try
            {
                var textField = (TextView)GetView(resourceId, context);
                if (textField != null)
                {
                    textField.SetTextColor(color);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetTextColor -> " + ex.Message);
            }	
        }
		
        /// <summary>
        /// Unlike SetInputType, the cast demands an EditText, so a plain TextView counts as a
        /// failure: it is logged and left unchanged.
        /// </summary>
        public static void SetEditTextInputType(this int resourceId, object context, InputTypes inputType)
        {
            try
            {
                var editText = (EditText)GetView(resourceId, context);
                if (editText != null)
                {
                    editText.InputType = inputType;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetEnabled -> " + ex.Message);
            }	
        }

        public static void SetHintTextColor(this int resourceId, object context, Color color)
        {
            try
            {
                var editText = (EditText)GetView(resourceId, context);
                if (editText != null)
                {
                    editText.SetHintTextColor(color);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetHintTextColor -> " + ex.Message);
            }	
        }
		
        public static void SetListAdapter(this int resourceId, object context, IListAdapter adapter)
        {
            try
            {
                var listView = (ListView)GetView(resourceId, context);
                if (listView != null)
                {
                    listView.Adapter = adapter;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetListAdapter -> " + ex.Message);
            }
        }

        public static void SetSpinnerAdapter(this int resourceId, object context, ISpinnerAdapter adapter)
        {
            try
            {
                var spinner = (Spinner)GetView(resourceId, context);
                if (spinner != null)
                {
                    spinner.Adapter = adapter;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetSpinnerAdapter -> " + ex.Message);
            }
        }
		
        /// <summary>
        /// The index goes to the spinner unchecked against the adapter's item count.
        /// </summary>
        public static void SetSelection(this int resourceId, object context, int selection)
        {
            try
            {
                var spinner = (Spinner)GetView(resourceId, context);
                if (spinner != null)
                {
                    spinner.SetSelection(selection);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetSelection -> " + ex.Message);
            }
        }

        public static void SetImageBitmap(this int resourceId, object context, Bitmap bitmap)
        {
            try
            {
                var imageView = (ImageView)GetView(resourceId, context);
                // A null bitmap is skipped rather than clearing the ImageView, so the previous
                // image stays shown.
                if (imageView != null && bitmap != null)
                {
                    imageView.SetImageBitmap(bitmap);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetImageBitmap -> " + ex.Message);
            }
        }
		
        public static void SetImageDrawable(this int resourceId, object context, Drawable drawable)
        {
            try
            {
                var imageView = (ImageView)GetView(resourceId, context);
                // As with bitmaps, a null drawable is ignored and the current image is kept.
                if (imageView != null && drawable != null)
                {
                    imageView.SetImageDrawable(drawable);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetImageDrawable -> " + ex.Message);
            }
        }
		
        public static void SetClick(this int resourceId, object context, EventHandler eventHandler)
        {
            try
            {
                var button = GetView(resourceId, context);
                if (button != null)
                {
                    button.Clickable = true;
                    // After any number of calls with an equal handler, one tap raises it once.
                    // Setting Clickable to true here reverses an earlier
                    // EnableDisableButton(false).
                    button.Click -= eventHandler;
                    button.Click += eventHandler;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetClick -> " + ex.Message);
            }	
        }
		
		public static void SetEditTextEditStarted(this int resourceId, object context, EventHandler<TextView.EditorActionEventArgs> eventHandler)
		{
			try
            {
                var editText = (EditText)GetView(resourceId, context);
                if (editText != null)
                {
                    editText.Clickable = true;
					// EditorAction is raised for the keyboard's action key, such as Done or Next.
					// Clickable is forced on here, as in FocusChangeEditText.
					editText.EditorAction -= eventHandler;
                    editText.EditorAction += eventHandler;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetEditTextEditStarted -> " + ex.Message);
            }		
		}
		
		public static void SetEditTextAfterTextChanged(this int resourceId, object context, EventHandler<global::Android.Text.AfterTextChangedEventArgs> eventHandler)
		{
			try
            {
                var editText = (EditText)GetView(resourceId, context);
                if (editText != null)
                {
					// Unlike the other edit-text helpers, this one leaves Clickable unchanged. It
					// uses the same remove-then-add step to keep a single subscription.
					editText.AfterTextChanged -= eventHandler;
                    editText.AfterTextChanged += eventHandler;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetEditTextAfterTextChanged -> " + ex.Message);
            }		
		}
		
        public static void SetListItemClick(this int resourceId, object context, EventHandler<AdapterView.ItemClickEventArgs> eventHandler)
        {
            try
            {
                var listView = (ListView)GetView(resourceId, context);
                if (listView != null)
                {
                    // Remove-then-add keeps one subscription. The event args carry the tapped
                    // row's position.
                    listView.ItemClick -= eventHandler;
                    listView.ItemClick += eventHandler;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetListItemClick -> " + ex.Message);
            }	
        }
		
        public static void UnsetClick(this int resourceId, object context, EventHandler eventHandler)
        {
            try
            {
                var button = GetView(resourceId, context);
                if (button != null)
                {
                    // Removing a handler that was never added has no effect in C#, so repeated
                    // calls change nothing further.
                    button.Click -= eventHandler;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.UnsetClick -> " + ex.Message);
            }	
        }

        public static void SetMinute(this int resourceId, object context, int minutes)
        {
            try
            {
                var timePicker = (TimePicker)GetView(resourceId, context);
                if (timePicker != null)
                {
                    // The int is wrapped because the property takes a Java.Lang.Integer. No range
                    // check is made here.
                    timePicker.CurrentMinute = new Java.Lang.Integer(minutes);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetMinute -> " + ex.Message);
            }
        }

        public static void SetHour(this int resourceId, object context, int hour)
        {
            try
            {
                var timePicker = (TimePicker)GetView(resourceId, context);
                if (timePicker != null)
                {
                    timePicker.CurrentHour = new Java.Lang.Integer(hour);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetHour -> " + ex.Message);
            }
        }

        public static void SetChecked(this int resourceId, object context, bool check)
        {
            try
            {
                var checkBox = (CompoundButton)GetView(resourceId, context);
                if (checkBox != null)
                {
                    // Setting Checked raises any listener registered through
                    // SetOnCheckedChangeListener when the state actually changes, just as a user
                    // tap would.
                    checkBox.Checked = check;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetChecked -> " + ex.Message);
            }
        }
		
        public static void ToggleVisibility(this int resourceId, object context)
        {
            try
            {
                var view = GetView(resourceId, context);
                if (view != null)
                {
                    // Visible becomes Gone, which also frees the view's layout space, and any
                    // other state, including Invisible, becomes Visible. So two calls on an
                    // Invisible view end at Gone, not Invisible.
                    if (view.Visibility == ViewStates.Visible)
                        view.Visibility = ViewStates.Gone;
                    else
                        view.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.ToggleVisibility -> " + ex.Message);
            }	
        }

        public static void SetBackgroundColor(this int resourceId, object context, Color color)
        {
            try
            {
                var view = GetView(resourceId, context);
                if (view != null)
                {
                    view.SetBackgroundColor(color);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }	
        }
		
        public static void SetTextStyle(this int resourceId, object context, TypefaceStyle style)
        {
            try
            {
                var textView = (TextView)GetView(resourceId, context);
                if (textView != null)
                {
                    // With a null typeface, TextView uses the default family in the requested
                    // style. Any custom typeface set earlier is dropped.
                    textView.SetTypeface(null, style);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }	
        }

        public static void SetVisibility(this int resourceId, object context, ViewStates viewState)
        {
            try
            {
                var view = GetView(resourceId, context);
                if (view != null)
                {
                    view.Visibility = viewState;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.SetVisibility -> " + ex.Message);
            }	
        }

        public static void InitDate(this int resourceId, object context, int year, int month, int day, DatePicker.IOnDateChangedListener listener)
        {
            try
            {
                var datePicker = (DatePicker)GetView(resourceId, context);
                if (datePicker != null)
                {
                    // Year, month and day go to Init unchanged, so month follows the picker's
                    // zero-based count, with 0 for January. The listener receives later date
                    // changes.
                    datePicker.Init(year, month, day, listener);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Extensions.InitDate -> " + ex.Message);
            }
        }
		
        /// <summary>
        /// Resolves the id against the first kind of context that matches. A View searches its own
        /// subtree, a BaseFragmentActivity searches its content view, and a support Fragment
        /// searches its hosting activity, so a view outside the fragment's own layout can also
        /// match. Any other context, including null, gives null. A fragment with no activity throws
        /// here, and the calling method's catch logs it.
        /// </summary>
        static View GetView(int resourceId, object context)
		{
			var view = context as View;
			if (view != null)
			{
                return view.FindViewById(resourceId);			
            }
			
			var activity = context as BaseFragmentActivity;
			if (activity != null)
			{
				return activity.FindViewById(resourceId);
			}
			
			var fragment = context as global::Android.Support.V4.App.Fragment;
			if (fragment != null)
			{
				return fragment.Activity.FindViewById(resourceId);
			}
			
			return null;
        }
    }
}
