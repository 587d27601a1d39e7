/*
 * Backs the calendar screen. InitializeSelectedDay loads the week schedule and registrations for a
 * date, offers to reopen the latest unconfirmed day or send pending item registrations, and
 * refreshes the overview. ViewExistingRegistration makes a registration active in
 * TimeRegistrationLogic and stores the finishing flag in RegistrationSession for the registration
 * screen to read. IsDayConfirmed starts a new registration through the same session flag. Pending
 * item registrations are sent on a new thread, and results are reported on the GUI thread.
 */
using System;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Model;
using System.Linq;

namespace Galritro.App.Shared.Presentation
{
	public class CalendarPresenter : PresenterBase<ICalendarPresenter>
	{
		private TimeRegistrationLogic timeRegistrationLogic;
        private ItemRegistrationLogic itemRegistrationLogic;

   		private DateTime selectedDate;

		public CalendarPresenter(ICalendarPresenter calendarPresenter) : base(calendarPresenter)
		{
			this.timeRegistrationLogic = new TimeRegistrationLogic(calendarPresenter.Configuration);
            this.itemRegistrationLogic = new ItemRegistrationLogic(calendarPresenter.Configuration);
		}

		public void Initialize()
		{
		}

		/// <summary>
		/// Runs on the calling thread with the wait dialog shown throughout. A missing week
		/// schedule only shows a notice, and loading continues.
		/// </summary>
		public void InitializeSelectedDay(DateTime selectedDate ,bool showDialogUnconfirmed = true) 
		{
			Presenter.ShowWaitDialog ("Bezig", "Bezig met ophalen dag...");
			this.selectedDate = selectedDate;

			if (timeRegistrationLogic.SetWeekScheduleByDate (selectedDate)) 
			{
			}
			else 
			{
				Presenter.ShowInfoDialog ("Let op", "Geen contractgegevens bekend voor deze datum");
			}

			if(showDialogUnconfirmed)
			{
				//dialog to ask user to enter new methode for a running registration
				var unconfirmedRegistrations = timeRegistrationLogic.HasUnconfirmedRegistrations();
				// When several days are unconfirmed, the dialog names the latest by registration
				// date, and accepting opens the registration returned by
				// GetLastUnconfirmedRegistration.
				if(unconfirmedRegistrations.Any())
				{
					Presenter.ShowApprovalConfirmDialog ("Let op", "  Er zijn niet afgesloten dagen in het verleden. De laatste ervan (" + unconfirmedRegistrations.OrderBy(r => r.RegistrationDate).LastOrDefault().RegistrationDate.ToString("M") +") inzien en afsluiten?", "Annuleer", "OK", HandleYesPressed);
				}


                var unsentItemRegistrations = itemRegistrationLogic.GetItemRegistrationsOfConfirmedTimeRegistrations();

				if(unsentItemRegistrations.Any())
				{
					Presenter.ShowApprovalConfirmDialog("Let op", "Er zijn niet verzonden materiaal boekingen. Verzenden?", "Annuleer", "OK", HandleConfirmSendItemRegistrationsPressed);
				}
			}

			// The right bar button and the overview's editing are enabled only for today or dates
			// within three days.
			var isWithinThreeDays = timeRegistrationLogic.IsWithinThreeDaysOrToday(selectedDate.Date);
			Presenter.EnableDisableRightBarButton (isWithinThreeDays);
			Presenter.RefreshTimeRegistrationOverview (timeRegistrationLogic.InitializeCurrentRegistrations (selectedDate), isWithinThreeDays);
			Presenter.HideWaitDialog ();
		}

		public void ViewExistingRegistration(Registration registration, bool finishing) 
		{
			// Cleared first because the registration screen reads ActiveItemRegistration when it
			// initializes.
			timeRegistrationLogic.ActiveItemRegistration = null;
			timeRegistrationLogic.ActiveRegistration = registration; //first set the registration to make sure there is a place to set the weekschedule
			if(timeRegistrationLogic.ActiveRegistration.WeekSchedule == null) 
			{
				//in case this is a registration that was freshly loaded from disk, we need to find the correct weekschedule again since it doesnt exist.
				var weekSchedule = timeRegistrationLogic.GetWeekScheduleByDate(registration.RegistrationDate);
				timeRegistrationLogic.ActiveRegistration.WeekSchedule = weekSchedule;
				timeRegistrationLogic.ActiveRegistration.WeekScheduleId = weekSchedule.InternalId.ToString(); 
			}
			// AdvancedTimeRegistrationPresenter.Initialize reads this flag to go straight into
			// confirming the day.
			RegistrationSession.Finishing = finishing;
			Presenter.NavigateToAdvancedTimeRegistration ();

		}

		/// <summary>
		/// On an already confirmed day, a registration is started only after the user agrees, and
		/// NewRegistration and Finishing both get true. Otherwise a regular registration starts
		/// with both false.
		/// </summary>
		public void IsDayConfirmed(DateTime selectedDate)
		{
			var isConfirmed = timeRegistrationLogic.IsDayConfirmed(selectedDate);
			if(isConfirmed)
			{
				Presenter.ShowApprovalConfirmDialog ("Let op", "Dag reeds afgesloten, storing registreren?", "Nee", "Ja", () => {
					timeRegistrationLogic.NewRegistration(selectedDate, true);
					RegistrationSession.Finishing = true;
					Presenter.NavigateToTimeObjectSelection ();
				});
			}
			else {
				timeRegistrationLogic.NewRegistration(selectedDate, false);
				RegistrationSession.Finishing = false;
				Presenter.NavigateToTimeObjectSelection ();
			}
		}

		private void HandleYesPressed() {
			var registration = timeRegistrationLogic.GetLastUnconfirmedRegistration();

			if(registration != null)
			{
				// That registration's day is loaded before it opens with finishing set, so the
				// user lands in the day-closing flow.
				this.timeRegistrationLogic.InitializeCurrentRegistrations(registration.RegistrationDate);
				ViewExistingRegistration(registration, true);
			}
			else 
			{
				Presenter.ShowErrorDialog ("Fout","Kan registratie niet openen");
			}
		}

        /// <summary>
        /// The flags are written on the worker thread and read by the GUI callback in finally.
        /// Finally runs after the return in try and the one in catch, so the indicator and wait
        /// dialog are always hidden.
        /// </summary>
        private void HandleConfirmSendItemRegistrationsPressed()
        {
            var waitText = this.Presenter.Configuration.GetApplicationMessage(Message.TextSendingItems);
            var waitTitle = this.Presenter.Configuration.GetApplicationMessage(Message.TextSendingRegistration);

            Presenter.ShowWaitDialog(waitTitle, waitText);
            Presenter.ShowNetworkActivityIndicator();
			bool success=false;
			bool itemRegistrationSent = false;
            Presenter.ExecuteOnNewThread(delegate(object state)
            {
                try
                {
					
                    if (Presenter.GetCurrentNetworkStatus() != NetworkStatus.None)
                    {
						itemRegistrationSent = itemRegistrationLogic.SendConfirmedItemRegistrations();
                    }
                    else
                    {
						Presenter.ExecuteOnGuiThread(delegate(object guiState) 
							{	
								Presenter.ShowErrorDialog("Fout", "Geen internetverbinding, probeer later nog eens.");
							}, null);
                    }
                    
					success = true;
                    return;
                }
                catch (Exception exception)
                {
					Xamarin.Insights.Report(exception);
					Presenter.ExecuteOnGuiThread(delegate(object guiState) 
						{
							Presenter.ShowErrorDialog("Fout", exception.Message);
						}, null);
                    return;
                }
                finally
                {
					Presenter.ExecuteOnGuiThread(delegate(object guiState) 
						{
								Presenter.HideNetworkActivityIndicator();
								Presenter.HideWaitDialog();
								if(itemRegistrationSent) {
								Presenter.ShowInfoDialog("Verzonden", "De materialen zijn geboekt en de gegevens zijn verwijderd van uw toestel.");
							}
						}, null);
                    
                }
            }, null);
        }


	}
}
