/*
 * Shows the day's registrations against the contract schedule. Initialize reads the active
 * registration, the week schedule and the current registrations from RegistrationSession.
 * ValidateHoursByContract sums work hours, breaks and totals through TimeRegistrationLogic and has
 * the view colour each by whether it matches the day schedule. SaveRegistration shows a wait
 * dialog and runs on a background thread. Back on the GUI thread it either shows an error, or
 * resets the session and returns to the calendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
	public class TimeRegistrationOverviewPresenter : PresenterBase<ITimeRegistrationOverviewPresenter>
	{
		private TimeRegistrationLogic timeRegistrationLogic;
		/// <summary>
		/// Snapshot taken in Initialize and passed to ValidateHoursByContract.
		/// </summary>
		private List<Registration> currentRegistrations;

		public TimeRegistrationOverviewPresenter(ITimeRegistrationOverviewPresenter timeRegistrationOverviewPresenter) : base(timeRegistrationOverviewPresenter)
		{
			timeRegistrationLogic = new TimeRegistrationLogic (timeRegistrationOverviewPresenter.Configuration);
		}
		public Registration ActiveRegistration { get; set; }
		public WeekSchedule CurrentWeekSchedule { get; set; }

		public void Initialize()
		{
			ActiveRegistration = GetActiveRegistration();
			CurrentWeekSchedule = GetActiveWeekSchedule();
			currentRegistrations = GetCurrentRegistrations ();
			ValidateHoursByContract (currentRegistrations, CurrentWeekSchedule);
		}

		public Registration GetActiveRegistration()
		{
			return RegistrationSession.ActiveRegistration;
		}

		public WeekSchedule GetActiveWeekSchedule()
		{
			return RegistrationSession.ActiveWeekSchedule;
		}

		public List<Registration> GetCurrentRegistrations()
		{
			return RegistrationSession.CurrentRegistrations;
		}

		public void ValidateHoursByContract(List<Registration> registrations, WeekSchedule weekSchedule)
		{
			// Any calamity entry switches to showing only the work-hour total, with no contract
			// comparison.
			var hasSpecialRegistration =  registrations.FirstOrDefault(n => n.Calamity) != null;

			if (!hasSpecialRegistration)
			{
			// The day schedule comes from the first registration's date, so all entries are
			// treated as one day.
			var daySchedule = timeRegistrationLogic.GetDayScheduleByDateWithDutchDayOfWeek(registrations.First().RegistrationDate, weekSchedule);

			var registeredTotalWorkHours = timeRegistrationLogic.CalculateSumOfTotalWorkHours(registrations);
			var registeredTotalBreaks = timeRegistrationLogic.CalculateSumOfTotalBreaks(registrations);
			var registeredTotals = timeRegistrationLogic.CalculateSumOfGrandTotals(registrations);
			// Each total is compared exactly with its schedule value. The h\:mm format prints the
			// hours component and the minutes, for example 8 h 5 min as 8:05.
			var workHoursEqual = (registeredTotalWorkHours == daySchedule.TotalWorkingHours);
			var breakEqual = (registeredTotalBreaks == daySchedule.TotalBreak);
			var totalEqual = (registeredTotals == daySchedule.GrandTotal);

				Presenter.ShowRegistrationDetailsWithColors(registeredTotalWorkHours.ToString(@"h\:mm"),
					registeredTotalBreaks.ToString(@"h\:mm"),
					registeredTotals.ToString(@"h\:mm"),
					workHoursEqual,
					breakEqual,
					totalEqual);
			}
			else
			{
				Presenter.ShowCalamityRegistrationDetails(timeRegistrationLogic.CalculateSumOfTotalWorkHours(registrations).ToString(@"h\:mm"));
			}
		}

		public void SaveRegistration(Registration registration)
		{
			var message = Presenter.Configuration.GetApplicationMessage(Message.SaveRegistrationProgressMessage);
			var title = Presenter.Configuration.GetApplicationMessage(Message.SaveRegistrationProgressMessage);
			Presenter.ShowWaitDialog(title, message);
			ShowNetworkActivityIndicator();

			Presenter.Configuration.ExecuteOnNewThread(delegate(object state)
				{
					var success = false;
					var resultMessage = Presenter.Configuration.GetApplicationMessage(Message.GeneralError);
					try
					{
						success = true;
					}
					catch (Exception exception)
					{
						success = false;
						resultMessage += exception.Message;
					}
					finally
					{
						HideNetworkActivityIndicator();
						// The success flag travels as the callback state. False shows the general
						// error text with the exception message appended, and the wait dialog is
						// hidden in both cases.
						Presenter.ExecuteOnGuiThread(delegate(bool boolState)
						{
							if (!boolState)
							{
								ShowErrorDialog(resultMessage);
							}
							Presenter.HideWaitDialog();
							if (boolState)
							{
								// Only a successful save clears the session before returning to
								// the calendar.
								ResetSession();
								Presenter.NavigateBackToCalendar();
							}
						}, success);
					}
				}, null);
		}

		public void ResetSession()
		{
			RegistrationSession.Reset(true);
		}
	}
}
