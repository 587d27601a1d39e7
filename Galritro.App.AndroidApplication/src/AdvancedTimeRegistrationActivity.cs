/*
 * Shows and edits the times of the active registration, while the presenter decides which fields
 * appear and whether they can be edited. OnCreate binds the views and wires buttons that hand the
 * four typed texts to the presenter before it navigates. OnResume has the presenter refill the
 * screen through the Update methods each time the screen shows. Times arrive as DateTime and are
 * shown as HH:mm, with DateTime.MinValue meaning empty, while the break stays plain text.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The hours of the active registration: times as text (HH:mm), break in minutes, activity and location,
	/// the item registration; the right bar button saves it.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class AdvancedTimeRegistrationActivity : RightBarButtonActivity, IAdvancedTimeRegistrationPresenter
	{
		private AdvancedTimeRegistrationPresenter presenter;
		private TextView viewTitle;
		private View llWorkorderRegistration, llRegistrationInfo, llTimeStartTravel, llTimeStartWork, llBreak, llTimeEndWork;
		private TextView tvCustomer, tvProject, tvTimeStartTravel, tvTimeStartWork, tvBreak, tvTimeEndWork;
		private EditText etTimeStartTravel, etTimeStartWork, etBreak, etTimeEndWork;
		private Button btnSelectActivity, btnSelectActivityLocation, btnItemRegistration;
		/// <summary>
		/// MinValue means no proposed time, and the focus handler then leaves empty fields alone.
		/// </summary>
		private DateTime timePickerTime = DateTime.MinValue;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.AdvancedTimeRegistration);
			ActionBar.SetDisplayHomeAsUpEnabled(true);

			viewTitle = FindViewById<TextView>(Resource.Id.viewTitle);
			llWorkorderRegistration = FindViewById(Resource.Id.llWorkorderRegistration);
			llRegistrationInfo = FindViewById(Resource.Id.llRegistrationInfo);
			tvCustomer = FindViewById<TextView>(Resource.Id.tvCustomerAdvancedTimeRegistration);
			tvProject = FindViewById<TextView>(Resource.Id.tvProjectAdvancedTimeRegistration);
			btnSelectActivity = FindViewById<Button>(Resource.Id.btnSelectActivity);
			btnSelectActivityLocation = FindViewById<Button>(Resource.Id.btnSelectActivityLocation);
			llTimeStartTravel = FindViewById(Resource.Id.llTimeStartTravel);
			tvTimeStartTravel = FindViewById<TextView>(Resource.Id.tvTimeLeaveSimpleRegistration);
			etTimeStartTravel = FindViewById<EditText>(Resource.Id.etTimeLeaveAdvancedRegistration);
			llTimeStartWork = FindViewById(Resource.Id.llTimeStartWork);
			tvTimeStartWork = FindViewById<TextView>(Resource.Id.tvTimeStartWorkAdvancedRegistration);
			etTimeStartWork = FindViewById<EditText>(Resource.Id.etTimeStartWorkAdvancedRegistration);
			llBreak = FindViewById(Resource.Id.llBreak);
			tvBreak = FindViewById<TextView>(Resource.Id.tvBreakAdvancedRegistration);
			etBreak = FindViewById<EditText>(Resource.Id.etBreakAdvancedRegistration);
			llTimeEndWork = FindViewById(Resource.Id.llTimeEndWork);
			tvTimeEndWork = FindViewById<TextView>(Resource.Id.tvTimeEndWorkAdvancedRegistration);
			etTimeEndWork = FindViewById<EditText>(Resource.Id.etTimeEndWorkAdvancedRegistration);
			btnItemRegistration = FindViewById<Button>(Resource.Id.btnItemRegistration);

			// The typed times are kept in the registration before another screen opens.
			btnSelectActivity.Click += (sender, e) => presenter.HandleSelectActivity(etTimeStartTravel.Text, etTimeStartWork.Text, etBreak.Text, etTimeEndWork.Text);
			btnSelectActivityLocation.Click += (sender, e) => presenter.HandleSelectActivityLocation(etTimeStartTravel.Text, etTimeStartWork.Text, etBreak.Text, etTimeEndWork.Text);
			btnItemRegistration.Click += (sender, e) => presenter.HandleOpenItemRegistration(etTimeStartTravel.Text, etTimeStartWork.Text, etBreak.Text, etTimeEndWork.Text);

			foreach (var timeField in new[] { etTimeStartTravel, etTimeStartWork, etTimeEndWork })
			{
				// Each handler captures its own field, so it fills only that field.
				var field = timeField;
				field.FocusChange += (sender, e) =>
				{
					// An empty time starts at the time the presenter proposes, as a time picker would.
					if (e.HasFocus && field.Enabled && string.IsNullOrEmpty(field.Text) && timePickerTime != DateTime.MinValue)
					{
						// Example: a proposed 7:05 fills "07:05"; a field that already has text or
						// is disabled is left unchanged.
						field.Text = timePickerTime.ToString("HH:mm");
					}
				};
			}

			// Created last; the click handlers read this field only when clicked, so it need not
			// exist while they are wired.
			presenter = new AdvancedTimeRegistrationPresenter(this);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Also on return from the activity, location or item registration screens.
			presenter.Initialize();
		}

		/// <summary>
		/// The text shown on the right bar button, whose click runs HandleRightBarButtonClick.
		/// </summary>
		protected override string RightBarButtonTitle { get { return "Klaar"; } }

		protected override void HandleRightBarButtonClick()
		{
			// Passes the four texts unparsed to the presenter.
			presenter.HandleDoneButtonClick(etTimeStartTravel.Text, etTimeStartWork.Text, etBreak.Text, etTimeEndWork.Text);
		}

		#region IAdvancedTimeRegistrationPresenter

		public void ShowProjectRegistrationForm(bool show)
		{
			llWorkorderRegistration.Visibility = show ? ViewStates.Visible : ViewStates.Gone;
		}

		public void UpdateStartTravel(bool visible, bool editable, string title, DateTime value)
		{
			UpdateField(llTimeStartTravel, tvTimeStartTravel, etTimeStartTravel, visible, editable, title, TimeText(value));
		}

		public void UpdateBreak(bool visible, bool editable, string title, string value)
		{
			UpdateField(llBreak, tvBreak, etBreak, visible, editable, title, value);
		}

		public void UpdateStartWork(bool visible, bool editable, string title, DateTime value)
		{
			UpdateField(llTimeStartWork, tvTimeStartWork, etTimeStartWork, visible, editable, title, TimeText(value));
		}

		public void UpdateEndWork(bool visible, bool editable, string title, DateTime value, bool focus)
		{
			UpdateField(llTimeEndWork, tvTimeEndWork, etTimeEndWork, visible, editable, title, TimeText(value));

			// Focusing the end field can fire its focus handler, which fills an empty end time
			// with the proposed time.
			if (focus)
			{
				etTimeEndWork.RequestFocus();
			}
		}

		public void UpdateActivity(bool visible, bool editable, string title)
		{
			UpdateButton(btnSelectActivity, visible, editable, title);
		}

		public void UpdateLocation(bool visible, bool editable, string title)
		{
			UpdateButton(btnSelectActivityLocation, visible, editable, title);
		}

		public void UpdateInfo(bool visible, string customerName, string addressName)
		{
			llRegistrationInfo.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
			tvCustomer.Text = customerName;
			tvProject.Text = addressName;
		}

		public void UpdateItemRegistrationButton(bool visible)
		{
			btnItemRegistration.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Only stores the proposed time; nothing is shown until an empty time field gains focus.
		/// </summary>
		public void UpdateTimePicker(DateTime time)
		{
			timePickerTime = time;
		}

		public void SetTitle(string title)
		{
			viewTitle.Text = title;
		}

		public void NavigateToSelectActivity()
		{
			StartActivity(new Intent(this, typeof(SelectActivityActivity)));
		}

		public void NavigateToSelectActivityLocation()
		{
			StartActivity(new Intent(this, typeof(SelectActivityLocationActivity)));
		}

		public void NavigateToItemRegistration()
		{
			StartActivity(new Intent(this, typeof(ItemRegistrationActivity)));
		}

		public void NavigateBackToCalendar()
		{
			Intent intent = new Intent(this, typeof(CalendarActivity));
			intent.SetFlags(ActivityFlags.ClearTop);
			// Passes the registration date as yyyy-MM-dd text for the calendar, and ClearTop
			// returns to a calendar already on the back stack.
			intent.PutExtra("date", RegistrationSession.ActiveRegistration.RegistrationDate.ToString("yyyy-MM-dd"));
			StartActivity(intent);
		}

		#endregion

		private static string TimeText(DateTime value)
		{
			// Example: MinValue gives an empty field, and 14:30 gives "14:30".
			return value == DateTime.MinValue ? string.Empty : value.ToString("HH:mm");
		}

		/// <summary>
		/// One helper serves the three time rows and the break row: visibility applies to the whole
		/// row, while the text and Enabled go to the field.
		/// </summary>
		private static void UpdateField(View row, TextView label, EditText field, bool visible, bool editable, string title, string value)
		{
			row.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
			label.Text = title;
			field.Text = value;
			field.Enabled = editable;
		}

		private static void UpdateButton(Button button, bool visible, bool editable, string title)
		{
			button.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
			// A hidden button still gets its state and text, so both are correct when it shows
			// again.
			button.Enabled = editable;
			button.Text = title;
		}
	}
}
