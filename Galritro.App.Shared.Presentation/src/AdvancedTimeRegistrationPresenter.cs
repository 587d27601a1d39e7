/*
 * Drives the detailed time-registration screen for the registration that TimeRegistrationLogic
 * holds as active. Initialize picks an edit state from the registration type and tells the view
 * which fields to show. HandleDoneButtonClick validates the entered times and, depending on that
 * state, asks whether to close the day. SaveRegistration then stores and sends everything on a
 * background thread before returning to the calendar. The State property carries the flow between
 * these calls, moving from Project, Pause, PauseSor or Other through the confirm states to
 * ProjectFinish.
 */
using System;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using System.Collections.Generic;

namespace Galritro.App.Shared.Presentation
{
	public class AdvancedTimeRegistrationPresenter : PresenterBase<IAdvancedTimeRegistrationPresenter>
	{
        /// <summary>
        /// Every handler reads and writes timeRegistrationLogic.ActiveRegistration rather than
        /// keeping its own reference, so all steps work on the same registration object.
        /// </summary>
        private TimeRegistrationLogic timeRegistrationLogic;
        private ItemRegistrationLogic itemRegistrationLogic;
        /// <summary>
        /// Set in Initialize from the logic and forced to true by HandleConfirmDay;
        /// ValidateFormWorkRegistration uses a local of the same name instead.
        /// </summary>
        private bool endWorkVisible;
		/// <summary>
		/// Only HandleConfirmDay sets this, and it is never reset, so later Initialize calls on
		/// this presenter keep choosing the day-closing title.
		/// </summary>
		private bool shouldConfirmDay;
		private bool disableItemRegistrationDialog;
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;

		public AdvancedTimeRegistrationPresenter(IAdvancedTimeRegistrationPresenter advancedTimeRegistrationPresenter) : base(advancedTimeRegistrationPresenter)
		{
            this.timeRegistrationLogic = new TimeRegistrationLogic(advancedTimeRegistrationPresenter.Configuration);
			this.timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(advancedTimeRegistrationPresenter.Configuration);

            this.itemRegistrationLogic = new ItemRegistrationLogic(advancedTimeRegistrationPresenter.Configuration);
		}

		/// <summary>
		/// Decides what the done button does: it is set in Initialize, advanced by the dialog
		/// callbacks and HandleConfirmDay, and always moved to ProjectFinish right before a save.
		/// </summary>
		RegistrationEditState State {get;set;}

        /// <summary>
        /// RegistrationSession.Finishing is read before any view update. A non-null
        /// registrationType is passed to SetActiveRegistrationType before the type checks run.
        /// </summary>
        public void Initialize(RegistrationType registrationType = null)
        {
			var finishing = RegistrationSession.Finishing;
			var registration = timeRegistrationLogic.ActiveRegistration;

			timeRegistrationLogic.FillRegistrationDetails(registration);

			if(registrationType != null)
			{
	            timeRegistrationLogic.SetActiveRegistrationType(registrationType);
			}

			// Type ids are compared as strings: "1" takes the project branch, "2" and "13" take
			// the pause branch, and any other id takes the generic branch with both a start and an
			// end time.
			var isProject = registration.RegistrationTypeId.Equals("1");
			var isPause = registration.RegistrationTypeId.Equals("2");
			var isPauseSor = registration.RegistrationTypeId.Equals("13");
			disableItemRegistrationDialog = (timeRegistrationLogic.ActiveItemRegistration != null);
			endWorkVisible = timeRegistrationLogic.IsActiveRegistrationEndTimeVisible();
			var endWorkEditable = timeRegistrationLogic.IsActiveRegistrationEndTimeEditable();
			var isEditable = timeRegistrationLogic.IsActiveRegistrationEditable();

			if (isProject) 
			{
				State = RegistrationEditState.Project;
				Presenter.ShowProjectRegistrationForm (true);
				var startTravelTitle = "VERTREKTIJD HUIS";
				var startWorkTitle = "AANVANG DIT PROJECT";

				if(RegistrationSession.CurrentRegistrations != null)
				{
					var index = RegistrationSession.CurrentRegistrations.IndexOf (registration);
					// The first registration of the day (index 0), one missing from the list
					// (index -1) and any calamity keep the home-departure title. A later
					// non-calamity registration, e.g. index 2, gets the previous-project-end title
					// instead.
					startTravelTitle = index > 0 && !registration.Calamity ? "EINDTIJD VORIG PROJECT" : "VERTREKTIJD HUIS";
				}

				Presenter.UpdateStartTravel (true, isEditable,startTravelTitle, registration.StartTravelToWork);
				Presenter.UpdateBreak (true, isEditable, "PAUZEDUUR (MINUTEN)", registration.Break);
				Presenter.UpdateStartWork (true, isEditable, startWorkTitle, registration.StartWork);
				Presenter.UpdateEndWork (this.endWorkVisible, endWorkEditable, "EINDE WERK", registration.EndWork, false);
				Presenter.UpdateActivity (true, isEditable, registration.Activity != null ? "Werkzaamheid - " + registration.Activity.Name : "Werkzaamheden");
				Presenter.UpdateLocation (true, isEditable, registration.ActivityLocation != null ? "Locatie - " + registration.ActivityLocation.Name : "Locatie");

				var customerName = "onbekend";
				var addressName = "onbekend";
				if(registration.InspectionObject != null)
				{
					// Customer comes from the inspection object's grandparent and address from its
					// parent; without an inspection object both stay at the placeholder text.
					customerName = registration.InspectionObject.Parent.Parent.DisplayName;
					addressName = registration.InspectionObject.Parent.DisplayName;
				}

				Presenter.UpdateInfo(true, customerName, addressName);
				Presenter.UpdateItemRegistrationButton(true);
			}
			else if(isPause || isPauseSor)
			{
				State = isPause ? RegistrationEditState.Pause : RegistrationEditState.PauseSor;
				Presenter.ShowProjectRegistrationForm(false);
				Presenter.UpdateStartTravel (false, false, null, registration.StartTravelToWork);
				Presenter.UpdateBreak (false, false, null, registration.Break);
				// Pause types show only a start time, because validation fills the end time from
				// the contract.
				Presenter.UpdateEndWork (false, false, "EINDE", registration.EndWork, false);
				Presenter.UpdateStartWork (true, isEditable, "AANVANG", registration.StartWork);
				Presenter.UpdateActivity (false, false, null);
				Presenter.UpdateLocation (false, false, null);
				Presenter.UpdateInfo (false, null, null);
				Presenter.UpdateItemRegistrationButton(false);
			}
			else 
			{
				State = RegistrationEditState.Other;
				Presenter.ShowProjectRegistrationForm(false);
				Presenter.UpdateStartTravel (false, false,null, registration.StartTravelToWork);
				Presenter.UpdateBreak (false, false, null, registration.Break);
				Presenter.UpdateEndWork (true, isEditable, "EINDE", registration.EndWork, false);
				Presenter.UpdateStartWork (true, isEditable, "AANVANG", registration.StartWork);
				Presenter.UpdateActivity (false, false, null);
				Presenter.UpdateLocation (false, false, null);
				Presenter.UpdateInfo (false, null, null);
				Presenter.UpdateItemRegistrationButton(false);
			}

			// Calamity registrations skip the default picker time; HandleConfirmDay later sets it
			// to five minutes after start work.
			if(!registration.Calamity)
			{
				var time = timeRegistrationLogic.GetLatestStartDateTime ();
				Presenter.UpdateTimePicker (time);
			}
		
			// A confirmed registration always gets the details title. The day-closing title needs
			// shouldConfirmDay, which only HandleConfirmDay sets.
			if(shouldConfirmDay && !registration.IsConfirmed) {
				Presenter.SetTitle ("Dag afsluiten");
			} else if(registration.IsConfirmed) {
				Presenter.SetTitle ("Details registratie");
			} else {
				Presenter.SetTitle ("Uren invoer");
			}

			// On a confirmed registration the right bar button stays enabled only if item
			// registrations exist for it or an order is active, so items can still be sent.
			var sendItemsButtonVisible = itemRegistrationLogic.ItemRegistrationByTimeRegistrationExists (registration.Id) ||
				itemRegistrationLogic.ActiveOrder != null;

			Presenter.EnableDisableRightBarButton ((!registration.IsConfirmed) || sendItemsButtonVisible);

			// When the calendar opened this registration to finish the day, a project goes
			// straight to the confirm step. A calamity goes to OtherConfirm, which later saves
			// without confirming the day.
			if(State == RegistrationEditState.Project && finishing)
			{
				State = registration.Calamity ? RegistrationEditState.OtherConfirm : RegistrationEditState.ProjectConfirm;
				HandleConfirmDay ();
			}
        }

        /// <summary>
        /// Both overloads hand straight to TimeRegistrationEntityLogic; this one also passes
        /// parentId together with a parent type.
        /// </summary>
        public List<T> GetPickerFieldValues<T, TParent>(Guid parentId)
            where T : InspectionEntity, new()
            where TParent : InspectionEntity, new()
        {
            return this.timeRegistrationEntityLogic.GetAllInspectionEntities<T, TParent>(parentId);
        }

        public List<T> GetPickerFieldValues<T>()
            where T : new()
        {
            return this.timeRegistrationEntityLogic.GetAllInspectionEntities<T>();
        }

        /// <summary>
        /// Copies the form texts into the active registration without validation, so the values
        /// survive navigation to another screen. A time text such as "07:30" becomes the
        /// registration date plus "T07:30:00". An empty text gives DateTime.MinValue, which
        /// validation treats as not filled in. Text in another form makes DateTime.Parse throw a
        /// FormatException. Blank ids leave the current activity and location ids unchanged.
        /// </summary>
        public void UpdateRegistrationForRefreshing(string startTravelText, string startWorkText, string breakText, string endWorkText, string activityId = "", string locationId = "")
        {
            var registration = this.timeRegistrationLogic.ActiveRegistration;
            var today = this.timeRegistrationLogic.ActiveRegistration.RegistrationDate.ToString ("yyyy-MM-dd") + "T";

            var startTravel = string.IsNullOrEmpty(startTravelText) ? DateTime.MinValue : DateTime.Parse (today + startTravelText + ":00");
            var startWork = string.IsNullOrEmpty(startWorkText) ? DateTime.MinValue : DateTime.Parse (today + startWorkText + ":00");
            var endWork = string.IsNullOrEmpty(endWorkText) ? DateTime.MinValue : DateTime.Parse (today + endWorkText + ":00");

            registration.StartTravelToWork = startTravel;
            registration.StartWork = startWork;
            registration.Break = breakText;
            registration.EndWork = endWork;

            if(!string.IsNullOrEmpty(activityId))
            {
                registration.ActivityId = activityId;
            }

            if (!string.IsNullOrEmpty(locationId))
            {
                registration.ActivityLocationId = locationId;
            }
        }

		/// <summary>
		/// Parses the texts exactly as UpdateRegistrationForRefreshing does and passes the
		/// resulting DateTime values to the overload below.
		/// </summary>
		public void HandleDoneButtonClick(string startTravelText, string startWorkText, string breakText, string endWorkText, string activityId = "", string locationId = "")
		{
			var today = timeRegistrationLogic.ActiveRegistration.RegistrationDate.ToString("yyyy-MM-dd") + "T";

			var startTravel = string.IsNullOrEmpty (startTravelText) ? DateTime.MinValue : DateTime.Parse (today + startTravelText + ":00");
			var startWork = string.IsNullOrEmpty (startWorkText) ? DateTime.MinValue : DateTime.Parse (today + startWorkText + ":00");
			var endWork = string.IsNullOrEmpty (endWorkText) ? DateTime.MinValue : DateTime.Parse (today + endWorkText + ":00");

			HandleDoneButtonClick (startTravel, startWork, breakText, endWork, activityId, locationId);
		}

        /// <summary>
        /// The passed ids are replaced by the ids of the activity and location objects already on
        /// the registration. An empty activity id therefore means nothing was selected, and a
        /// project fails validation.
        /// </summary>
        public void HandleDoneButtonClick(DateTime startTravel, DateTime startWork, string breakText, DateTime endWork, string activityId, string locationId)
        {
            var registration = timeRegistrationLogic.ActiveRegistration;

			activityId = registration.Activity != null ? registration.Activity.InternalId.ToString() : string.Empty;
            locationId = registration.ActivityLocation != null ? registration.ActivityLocation.InternalId.ToString() : string.Empty;

            // Validation shows its own error dialog and writes accepted values into the
            // registration, so a false result simply stops here.
            var isValid = ValidateFormWorkRegistration(startTravel, startWork, breakText, endWork, activityId, locationId);
            if (!isValid)
                return;
				
			// The base states ask the user first. The confirm states were reached through
			// HandleConfirmDay and save at once: ProjectConfirm closes the day, OtherConfirm does
			// not, and both send items.
			switch (State) {
			case RegistrationEditState.Project:
				EndEditingProjectRegistration ();
				break;
			case RegistrationEditState.Pause:
			case RegistrationEditState.PauseSor:
			case RegistrationEditState.Other:
				EndEditingOtherRegistration ();
				break;
			case RegistrationEditState.OtherConfirm:
				State = RegistrationEditState.ProjectFinish;
				SaveRegistration(false, true);
				break;
			case RegistrationEditState.ProjectConfirm:
				State = RegistrationEditState.ProjectFinish;
				SaveRegistration(true, true);
				break;
			default:
				break;
			}
			
        }

		/// <summary>
		/// For non-project types, yes closes the day and sends items. No saves without confirming
		/// the day and without sending items.
		/// </summary>
		private void EndEditingOtherRegistration() {
			Presenter.ShowTwoOptionsDialog("Let op", "Nu de dag afsluiten?", "Nee", "Ja", 
				() => { //yes
					State = RegistrationEditState.ProjectFinish;
					SaveRegistration(true, true);
				}, () => { //no
					State = RegistrationEditState.ProjectFinish;
					SaveRegistration(false, false);
				});
		}

		/// <summary>
		/// When the logic reports a calamity, the user decides. Yes marks it and enters the confirm
		/// step. No clears the mark and falls through to the day-closing question.
		/// </summary>
		private void EndEditingProjectRegistration() 
		{
			//determine calamity state
			if (timeRegistrationLogic.DetermineActiveRegistrationCalamity())
			{
				var registration = timeRegistrationLogic.ActiveRegistration;
				Presenter.ShowTwoOptionsDialog("Let op", "Geen contracturen op dit tijdstip. Is dit een storingsdienst?",
					"Nee",
					"Ja",
					() => { // yes
						registration.Calamity = true;
						State = RegistrationEditState.OtherConfirm;
						HandleConfirmDay ();
					},
					() => { //no
						registration.Calamity = false;
						PromptForFinishDay ();
					});
				// Without this return the day-closing prompt would open together with the calamity
				// dialog.
				return;
			}

			PromptForFinishDay ();
		}

		/// <summary>
		/// Yes does not save yet: it shows the contract-based end time so the user can adjust it
		/// and press done again in ProjectConfirm. No saves immediately without closing the day.
		/// </summary>
		private void PromptForFinishDay() {
			Presenter.ShowTwoOptionsDialog("Let op", "Nu de dag afsluiten?", "Nee", "Ja", 
				() => { //yes
					State = RegistrationEditState.ProjectConfirm;
					HandleConfirmDay ();
				}, () => { //no
					State = RegistrationEditState.ProjectFinish;
					SaveRegistration(false, false);
				});
		}


		/// <summary>
		/// Prepares the confirm step without saving. The end time is calculated from the contract
		/// and shown as editable. The picker jumps to that end time, or for a calamity to start
		/// work plus five minutes, e.g. a 22:00 start gives 22:05.
		/// </summary>
		private void HandleConfirmDay() {
			var registration = timeRegistrationLogic.ActiveRegistration;

			//show a calculated endwork time that could be changed
			timeRegistrationLogic.CalculateEndWorkByContract(registration);
			// Only type "1" uses the work-end label here; every other type uses the generic end
			// label.
			var endWorkTitle = (registration.RegistrationTypeId.Equals("1") ? "EINDE WERK" : "EINDE");

			Presenter.UpdateEndWork(true, true, endWorkTitle, registration.EndWork, true);
			if (registration.Calamity) 
			{
				Presenter.UpdateTimePicker (registration.StartWork.AddMinutes(5));
				Presenter.SetTitle ("Storingsdienst registreren");
			} 
			else 
			{
				Presenter.UpdateTimePicker (registration.EndWork);
				Presenter.SetTitle ("Dag afsluiten");
			}
			endWorkVisible = true;
			shouldConfirmDay = true;
		}

		public void HandleSelectActivity ()
		{
			Presenter.NavigateToSelectActivity ();
		}

		public void HandleSelectActivity(string startTravel, string startWork, string breakText, string endWork)
		{
            UpdateRegistrationForRefreshing(startTravel, startWork, breakText, endWork);
            HandleSelectActivity();
		}

		public void HandleSelectActivityLocation ()
		{
			Presenter.NavigateToSelectActivityLocation ();
		}

		public void HandleSelectActivityLocation(string startTravel, string startWork, string breakText, string endWork)
		{
            UpdateRegistrationForRefreshing(startTravel, startWork, breakText, endWork);
            HandleSelectActivityLocation();
		}

		public void HandleOpenItemRegistration ()
		{
			var registration = this.timeRegistrationLogic.ActiveRegistration;
			this.itemRegistrationLogic.SetActiveItemRegistrationByTimeRegistrationId (registration.Id);
			Presenter.NavigateToItemRegistration ();
		}

		public void HandleOpenItemRegistration(string startTravel, string startWork, string breakText, string endWork)
		{
			UpdateRegistrationForRefreshing(startTravel, startWork, breakText, endWork);
			HandleOpenItemRegistration();
		}

		/// <summary>
		/// Validates the tijdregistratieform. Returns true if valid, false if invalid with message to the user
		/// </summary>
		/// <returns><c>true</c>, if tijdregistratieform was validated, <c>false</c> otherwise.</returns>
		/// <param name="startTravel">Start travel.</param>
		/// <param name="startWork">Start work.</param>
		/// <param name="breakText">Break text.</param>
		/// <param name="endWork">End work.</param>
		/// <param name="activityId">Activity identifier.</param>
		/// <param name="locationId">Location identifier.</param>
        private bool ValidateFormWorkRegistration(DateTime startTravel, DateTime startWork, string breakText, DateTime endWork, string activityId, string locationId)
        {
            // Checks depend on the registration type. Once the required fields pass, the values
            // are copied into the active registration before the ordering checks, so a failed
            // ordering check leaves the new values in place.
            var registration = timeRegistrationLogic.ActiveRegistration;

			//do different validation based on type
			if (registration.RegistrationTypeId.Equals("1")) //inzet
			{
				
				if (startTravel == DateTime.MinValue)
				{
					Presenter.ShowErrorDialog("Fout", "Vul een vertrektijd in.");
					return false;
				}


				if (startWork == DateTime.MinValue)
				{
					Presenter.ShowErrorDialog("Fout", "Vul aanvang werk in.");
					return false;
				}

				// A null break is treated as and stored as "0".
				if (breakText == null)
				{
					breakText = "0";
				}

				int breakResult;
				bool parseValid = int.TryParse(breakText, out breakResult);
				// The break must be a multiple of five minutes, e.g. 15 passes and 12 fails
				// because 12 % 5 is 2.
				if (breakResult%5 != 0) 
				{
					Presenter.ShowErrorDialog("Fout", "Vul een pauzetijd per 5 minuten in.");
					return false;	
				}

				// An end time is required when the logic reports it visible or when the day is
				// being confirmed in either confirm state.
				var endWorkVisible = timeRegistrationLogic.IsActiveRegistrationEndTimeVisible() || State == RegistrationEditState.ProjectConfirm  || State == RegistrationEditState.OtherConfirm;
				if (endWorkVisible) 
				{
					if (endWork == DateTime.MinValue)
					{
						Presenter.ShowErrorDialog("Fout", "Vul een eindtijd in.");
						return false;
					}
				}
					
				if (string.IsNullOrEmpty (activityId))
				{
					Presenter.ShowErrorDialog("Fout", "Vul werkzaamheden in.");
					return false;
				}
			
				registration.StartTravelToWork = startTravel;
				registration.StartWork = startWork;
				registration.Break = breakText;
				registration.EndWork = endWork;

				if (!string.IsNullOrEmpty(activityId))
				{
					registration.ActivityId = activityId;
				}

				if (!string.IsNullOrEmpty(locationId))
				{
					registration.ActivityLocationId = locationId;
				}

				//storingsdiensten can kruisen, making the end time the next day
				if(registration.Calamity && registration.EndWork < registration.StartWork) {
					registration.EndWork = registration.EndWork.AddDays(1);
				}

				if (endWorkVisible && !timeRegistrationLogic.IsEndWorkAfterStartWork(registration))
				{
					Presenter.ShowErrorDialog("Fout", "Eindtijd moet later zijn dan aanvang werk.");
					return false;
				}

				if (!timeRegistrationLogic.isStartWorkAfterStartTravelToWork(registration))
				{
					Presenter.ShowErrorDialog("Fout", "Aanvang werk moet later zijn dan vertrektijd.");
					return false;
				}

				// Calamity registrations may overlap the previous project, so this ordering check
				// applies only to regular registrations.
				if(!timeRegistrationLogic.IsStartTravelAfterStartWorkPreviousRegistration(registration) && !registration.Calamity){
					Presenter.ShowErrorDialog("Fout", "Vertrektijd voor dit project moet later zijn dan de aanvang werk van het voorgaand project. Projecten dienen na elkaar geregistreerd te worden.");
					return false;
				}

			} else if(registration.RegistrationTypeId.Equals("2") || registration.RegistrationTypeId.Equals("13")) { //pauze
				
				if (startWork == DateTime.MinValue)
				{
					Presenter.ShowErrorDialog("Fout", "Vul aanvang in.");
					return false;
				}
				//no need to validate endime since parsing defaults to an invalid time, which means calculating by contract will fire
				registration.StartTravelToWork = startWork;
				registration.StartWork = startWork;
				registration.Break = "0";
				timeRegistrationLogic.SetActiveRegistrationEndTimeByContract ();
				if(!timeRegistrationLogic.IsStartWorkAfterStartWorkPreviousRegistration(registration)){
					Presenter.ShowErrorDialog("Fout", "Aanvang moet later zijn dan de aanvang van het voorgaand project.");
					return false;
				}
			} else { //overig

				if (startWork == DateTime.MinValue)
				{
					Presenter.ShowErrorDialog("Fout", "Vul aanvang in.");
					return false;
				}

				if (endWork == DateTime.MinValue)
				{
					Presenter.ShowErrorDialog("Fout", "Vul een eindtijd in.");
					return false;
				}

				// Other types also reuse start work as travel start with a zero break, but they
				// keep the end time the user entered.
				registration.StartTravelToWork = startWork;
				registration.StartWork = startWork;
				registration.Break = "0";
				registration.EndWork = endWork;

				if (!timeRegistrationLogic.IsEndWorkAfterStartWork(registration))
				{
					Presenter.ShowErrorDialog("Fout", "Eindtijd moet later zijn dan aanvang.");
					return false;
				}

				if(!timeRegistrationLogic.IsStartWorkAfterStartWorkPreviousRegistration(registration)){
					Presenter.ShowErrorDialog("Fout", "Aanvang moet later zijn dan de aanvang van het voorgaand project.");
					return false;
				}
			}

            return true;
        }

		/// <summary>
		/// Shows a wait dialog, then on a new thread saves and sends the registration tree, saves
		/// item registrations and optionally sends confirmed items. The finally block reloads the
		/// day's registrations on the worker thread. Back on the GUI thread it hides the dialog and
		/// shows the error, a sent confirmation or the calendar.
		/// </summary>
		private void SaveRegistration(bool confirmDay, bool sendItems)
        {
            var waitText = this.Presenter.Configuration.GetApplicationMessage(Message.TextSavingRegistration);
            var waitTitle = this.Presenter.Configuration.GetApplicationMessage(Message.TextSavingRegistration);

            Presenter.ShowWaitDialog (waitTitle, waitText);
            this.ShowNetworkActivityIndicator();

			this.Presenter.Configuration.ExecuteOnNewThread(delegate(object state) 
			{
				var success = false;
				var sendWeekScheduleSuccess = false;
				var errorText = this.Presenter.Configuration.GetApplicationMessage(Message.TextUnexpectedErrorHasOccurred); 
				var itemRegistrationsSent = false;

				try
				{
					// Without a network the day is not confirmed and items are not sent, but the
					// registration tree and items are still saved.
					if (this.Presenter.GetCurrentNetworkStatus () == NetworkStatus.None) 
					{
						Presenter.ExecuteOnGuiThread (delegate(object dummy) {
							Presenter.ShowInfoDialog ("Let op", "Geen internetverbinding, probeer later nog eens.");
						}, null);
						confirmDay = false;
						sendItems = false;
					}


					// The second argument is recomputed from the current network status rather
					// than reusing the earlier check.
					this.timeRegistrationLogic.SaveAndSendRegistrationTree(confirmDay, !(this.Presenter.GetCurrentNetworkStatus() == NetworkStatus.None));

					this.itemRegistrationLogic.SaveEntireItemRegistration();
			
					// Sending items switches the wait text on the GUI thread while the worker
					// thread continues.
					if(sendItems && this.Presenter.GetCurrentNetworkStatus() != NetworkStatus.None)
					{
						waitText = this.Presenter.Configuration.GetApplicationMessage(Message.TextSendingMaterials);
						Presenter.ExecuteOnGuiThread(delegate(object dummy) { Presenter.UpdateWaitDialogText(waitText); }, null);
						itemRegistrationsSent = this.itemRegistrationLogic.SendConfirmedItemRegistrations ();
					}

					// Reached only if every step above completed without throwing.
					success = true;

				}
				catch (Exception ex)
				{
					Xamarin.Insights.Report(ex);
					success = false;
					// The exception message is appended to the generic error text shown to the
					// user.
					errorText += ex.Message;
				}
				finally 
				{
					// Runs after both success and failure, before the GUI update is queued.
					DateTime registrationDate = timeRegistrationLogic.ActiveRegistration.RegistrationDate;
					this.timeRegistrationLogic.InitializeCurrentRegistrations(registrationDate);
					this.HideNetworkActivityIndicator();

					Presenter.ExecuteOnGuiThread(delegate
					{
						Presenter.HideWaitDialog();
						if(!success) {
							Presenter.ShowErrorDialog("Fout", errorText);
						}else if(itemRegistrationsSent) {
							// After items are sent, navigation waits for the user to close the
							// confirmation; otherwise it returns to the calendar directly.
							Presenter.ShowApprovalConfirmDialog("Verzonden", "De materialen zijn geboekt en de gegevens zijn verwijderd van uw toestel.", null, "OK", GotoCalendar);
						}else
						{
							GotoCalendar();
						}
					}, success);
				}
			}, null);
        }

		private void GotoCalendar() {
			Presenter.NavigateBackToCalendar ();
		}
	}
}
