/*
 * Shows a six-week grid for a month and, below it, the registrations of the selected day.
 * CalendarPresenter supplies the data and the navigation. Month changes and day taps rebuild the
 * grid adapter, and the day's registrations come back through RefreshTimeRegistrationOverview.
 * OnResume asks the presenter to reload the selected day each time the screen returns. The
 * initialized flag makes the first load the only one with the extra questions, and none are asked
 * when the screen was opened with a date extra.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The time registration calendar: a month of days and the registrations of the selected day.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class CalendarActivity : RightBarButtonActivity, ICalendarPresenter
	{
		private CalendarPresenter presenter;
		private TextView title;
		private GridView gridview;
		private ListView lvOverviewHours;
		private DateTime month;
		/// <summary>
		/// Holds a midnight value like the grid days, so the equality checks in ShowDay match.
		/// </summary>
		private DateTime selectedDate = DateTime.Today;
		private bool initialized;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.calendar);
			ActionBar.SetDisplayHomeAsUpEnabled(true);

			title = FindViewById<TextView>(Resource.Id.title);
			gridview = FindViewById<GridView>(Resource.Id.gridview);
			lvOverviewHours = FindViewById<ListView>(Resource.Id.lvOverviewHours);

			FindViewById(Resource.Id.prevMonth).Click += (sender, e) => ShowMonth(month.AddMonths(-1));
			FindViewById(Resource.Id.nextMonth).Click += (sender, e) => ShowMonth(month.AddMonths(1));
			gridview.ItemClick += HandleDayClick;
			lvOverviewHours.ItemClick += HandleRegistrationClick;

			// Back from a registration (ClearTop makes a new calendar) on the registration's day, without the questions again.
			var date = Intent.GetStringExtra("date");
			// With a date extra, initialized is set before the first OnResume, so that call passes
			// false.
			if (date != null)
			{
				selectedDate = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
				initialized = true;
			}

			presenter = new CalendarPresenter(this);
			presenter.Initialize();

			ShowMonth(new DateTime(selectedDate.Year, selectedDate.Month, 1));
		}

		protected override void OnResume()
		{
			base.OnResume();

			// The day is read again when the screen returns from another one; the questions about
			// unconfirmed days and unsent items are asked once.
			presenter.InitializeSelectedDay(selectedDate, !initialized);
			initialized = true;
		}

		private void ShowMonth(DateTime firstOfMonth)
		{
			month = firstOfMonth;
			title.Text = month.ToString("MMMM yyyy", new CultureInfo("nl-NL"));

			// Six weeks, Monday first.
			var firstDay = month.AddDays(-(((int)month.DayOfWeek + 6) % 7));
			var days = Enumerable.Range(0, 42).Select(day => firstDay.AddDays(day)).ToList();
			gridview.Adapter = new RowAdapter<DateTime>(this, days, Resource.Layout.calendar_item, ShowDay);
		}

		private void HandleDayClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			selectedDate = ((RowAdapter<DateTime>)gridview.Adapter)[e.Position];
			// A tap on a tile from a neighbouring month moves the grid to that month. Rebuilding
			// the adapter also redraws the selected tile.
			ShowMonth(new DateTime(selectedDate.Year, selectedDate.Month, 1));
			// false: a day tap only reloads the registrations, without the questions.
			presenter.InitializeSelectedDay(selectedDate, false);
		}

		private void HandleRegistrationClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var registrations = (RowAdapter<Registration>)lvOverviewHours.Adapter;
			// Ignores positions outside the current list.
			if (e.Position >= 0 && e.Position < registrations.Count)
			{
				presenter.ViewExistingRegistration(registrations[e.Position], false);
			}
		}

		protected override string RightBarButtonTitle { get { return "Toevoegen"; } }

		protected override void HandleRightBarButtonClick()
		{
			// Adding starts from the presenter's check of the selected day, not from opening a
			// screen here.
			presenter.IsDayConfirmed(selectedDate);
		}

		/// <summary>
		/// A day's tile of the month.
		/// </summary>
		private void ShowDay(View view, DateTime date)
		{
			view.FindViewById<TextView>(Resource.Id.calItemText).Text = date.Day.ToString();

			// The first match wins: the selected day, then today, then days of another month, then
			// the three days before today.
			int tile = Resource.Drawable.tile_regular;
			if (date == selectedDate)
				tile = Resource.Drawable.tile_selectedday;
			else if (date == DateTime.Today)
				tile = Resource.Drawable.tile_currentday;
			else if (date.Month != month.Month)
				tile = Resource.Drawable.tile_disabled;
			else if (date < DateTime.Today && date >= DateTime.Today.AddDays(-3))
				tile = Resource.Drawable.tile_threedays;
			view.SetBackgroundDrawable(Resources.GetDrawable(tile));
		}

		/// <summary>
		/// A registration of the selected day: project (or type) and hours; the accessory shows the ones that can still be changed.
		/// </summary>
		private static void ShowRegistration(View view, Registration registration, bool isWithinThreeDays)
		{
			string hours = registration.StartWork.ToString("HH:mm");
			// A later end is shown as a range, e.g. 08:00 - 12:30; otherwise only the start time
			// appears.
			if (registration.EndWork > registration.StartWork)
			{
				hours = string.Format("{0} - {1}", hours, registration.EndWork.ToString("HH:mm"));
			}

			// Shows the project name for a registration on an inspection object, else the type's
			// name, else an empty string.
			view.FindViewById<TextView>(Resource.Id.tvProjectHoursOverview).Text = registration.InspectionObject != null ? registration.InspectionObject.Project.DisplayName
				: registration.RegistrationType != null ? registration.RegistrationType.Name : string.Empty;
			view.FindViewById<TextView>(Resource.Id.tvHoursHoursOverview).Text = hours;
			view.FindViewById<ImageView>(Resource.Id.imgHoursOverviewItem).Visibility =
				isWithinThreeDays && !registration.IsConfirmed ? ViewStates.Visible : ViewStates.Invisible;
		}

		#region ICalendarPresenter

		public void RefreshTimeRegistrationOverview(List<Registration> registrations, bool isWithinThreeDays)
		{
			// The same isWithinThreeDays value applies to every row of the list.
			lvOverviewHours.Adapter = new RowAdapter<Registration>(this, registrations, Resource.Layout.OverviewHoursCell,
				(view, registration) => ShowRegistration(view, registration, isWithinThreeDays));
		}

		public void NavigateToAdvancedTimeRegistration()
		{
			StartActivity(new Intent(this, typeof(AdvancedTimeRegistrationActivity)));
		}

		public void NavigateToTimeObjectSelection()
		{
			StartActivity(new Intent(this, typeof(TimeObjectSelectionActivity)));
		}

		#endregion
	}
}
