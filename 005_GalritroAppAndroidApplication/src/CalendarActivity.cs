using System;
using System.Collections.Generic;
using System.Globalization;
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
	public class CalendarActivity : BaseFragmentActivity, ICalendarPresenter
	{
		private CalendarPresenter presenter;
		private TextView title;
		private GridView gridview;
		private ListView lvOverviewHours;
		private DateTime month;
		private DateTime selectedDate = DateTime.Today;
		private List<Registration> registrations = new List<Registration>();
		private bool rightBarButtonEnabled;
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

			presenter = new CalendarPresenter(this);
			presenter.Initialize();

			ShowMonth(new DateTime(selectedDate.Year, selectedDate.Month, 1));
		}

		protected override void OnResume()
		{
			base.OnResume();

			// The day is read again when the screen returns from a registration; the questions about
			// unconfirmed days and unsent items are asked once.
			presenter.InitializeSelectedDay(selectedDate, !initialized);
			initialized = true;
		}

		private void ShowMonth(DateTime firstOfMonth)
		{
			month = firstOfMonth;
			title.Text = month.ToString("MMMM yyyy", new CultureInfo("nl-NL"));
			gridview.Adapter = new CalendarAdapter(this, month, selectedDate);
		}

		private void HandleDayClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			selectedDate = ((CalendarAdapter)gridview.Adapter)[e.Position];
			ShowMonth(new DateTime(selectedDate.Year, selectedDate.Month, 1));
			presenter.InitializeSelectedDay(selectedDate, false);
		}

		private void HandleRegistrationClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < registrations.Count)
			{
				presenter.ViewExistingRegistration(registrations[e.Position], false);
			}
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.Items, menu);

			var item = menu.FindItem(Resource.Id.Menu_Status_ButtonItem);
			item.SetTitle("Toevoegen");
			item.SetVisible(rightBarButtonEnabled);

			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case global::Android.Resource.Id.Home:
					OnBackPressed();
					return true;
				case Resource.Id.Menu_Status_ButtonItem:
					presenter.IsDayConfirmed(selectedDate);
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		#region ICalendarPresenter

		public void EnableDisableRightBarButton(bool enabled)
		{
			rightBarButtonEnabled = enabled;
			InvalidateOptionsMenu();
		}

		public void RefreshTimeRegistrationOverview(List<Registration> registrations, bool isWithinThreeDays)
		{
			this.registrations = registrations;
			lvOverviewHours.Adapter = new OverviewHoursAdapter(this, registrations, isWithinThreeDays);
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

		#region Nested Classes

		/// <summary>
		/// The six weeks (Monday first) that show the month; the day cells are tiles.
		/// </summary>
		class CalendarAdapter : BaseAdapter<DateTime>
		{
			BaseFragmentActivity context;
			DateTime month;
			DateTime selectedDate;
			DateTime firstDay;

			public CalendarAdapter(BaseFragmentActivity context, DateTime month, DateTime selectedDate)
			{
				this.context = context;
				this.month = month;
				this.selectedDate = selectedDate;
				firstDay = month.AddDays(-(((int)month.DayOfWeek + 6) % 7));
			}

			public override DateTime this[int position]
			{
				get { return firstDay.AddDays(position); }
			}

			public override int Count
			{
				get { return 42; }
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.calendar_item, parent, false);
				var date = this[position];

				view.FindViewById<TextView>(Resource.Id.calItemText).Text = date.Day.ToString();
				view.FindViewById<TextView>(Resource.Id.hiddenValue).Text = date.ToString("yyyy-MM-dd");

				int tile = Resource.Drawable.tile_regular;
				if (date == selectedDate)
					tile = Resource.Drawable.tile_selectedday;
				else if (date == DateTime.Today)
					tile = Resource.Drawable.tile_currentday;
				else if (date.Month != month.Month)
					tile = Resource.Drawable.tile_disabled;
				else if (date < DateTime.Today && date >= DateTime.Today.AddDays(-3))
					tile = Resource.Drawable.tile_threedays;
				view.SetBackgroundDrawable(context.Resources.GetDrawable(tile));

				return view;
			}
		}

		/// <summary>
		/// The registrations of the selected day: project (or type) and hours; the accessory shows the ones that can still be changed.
		/// </summary>
		class OverviewHoursAdapter : BaseAdapter<Registration>
		{
			BaseFragmentActivity context;
			List<Registration> registrations;
			bool isWithinThreeDays;

			public OverviewHoursAdapter(BaseFragmentActivity context, List<Registration> registrations, bool isWithinThreeDays)
			{
				this.context = context;
				this.registrations = registrations;
				this.isWithinThreeDays = isWithinThreeDays;
			}

			public override Registration this[int position]
			{
				get { return registrations[position]; }
			}

			public override int Count
			{
				get { return registrations.Count; }
			}

			public override long GetItemId(int position)
			{
				return position;
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.OverviewHoursCell, parent, false);
				var registration = registrations[position];

				string hours = registration.StartWork.ToString("HH:mm");
				if (registration.EndWork > registration.StartWork)
				{
					hours = string.Format("{0} - {1}", hours, registration.EndWork.ToString("HH:mm"));
				}

				view.FindViewById<TextView>(Resource.Id.tvProjectHoursOverview).Text = registration.InspectionObject != null ? registration.InspectionObject.Project.DisplayName
					: registration.RegistrationType != null ? registration.RegistrationType.Name : string.Empty;
				view.FindViewById<TextView>(Resource.Id.tvHoursHoursOverview).Text = hours;
				view.FindViewById<ImageView>(Resource.Id.imgHoursOverviewItem).Visibility =
					isWithinThreeDays && !registration.IsConfirmed ? ViewStates.Visible : ViewStates.Invisible;

				return view;
			}
		}

		#endregion
	}
}
