/*
 * Presents a time registration. The active registration, the day's registrations and the week
 * schedule are read from the static RegistrationSession, and TimeRegistrationLogic checks and
 * computes times. ValidateRegistration stores the registration and flag it checks in fields that
 * the calamity handlers reuse, so it must run before them. Asking about material booking is
 * asynchronous: a two-option dialog is shown, and the chosen callback does the navigation.
 */
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation

{
  public class SimpleTimeRegistrationPresenter : PresenterBase<ISimpleTimeRegistrationPresenter>
  {
    private TimeRegistrationLogic timeRegistrationLogic;
    public DaySchedule CurrentDaySchedule { get; set; }
    private WeekSchedule currentWeekSchedule;
    private Registration currentRegistration;
    private bool lastOrOnlyRegistration;

    public SimpleTimeRegistrationPresenter (ISimpleTimeRegistrationPresenter simpleTimeRegistrationPresenter) : base(simpleTimeRegistrationPresenter)
    {
      timeRegistrationLogic = new TimeRegistrationLogic (simpleTimeRegistrationPresenter.Configuration);
    }
  
    public void Initialize ()
    {
    }

    public Registration GetActiveRegistration()
    {
      return RegistrationSession.ActiveRegistration;
    }

    private List<Registration> currentRegistrations;

    public List<Registration> GetCurrentRegistrations()
    {
      return RegistrationSession.CurrentRegistrations;
    }

    public WeekSchedule GetActiveWeekSchedule()
    {
      return RegistrationSession.ActiveWeekSchedule;
    }

    public void DeterminePreviousStartWorkTime()
    {
      currentRegistrations = GetCurrentRegistrations();

      // This needs at least two registrations and uses the second-to-last one. StartWork 08:00
      // with a 30-minute total break sets the picker to 08:31.
      if (currentRegistrations.Count > 1)
      {
        var previousregistration = currentRegistrations.ElementAt(currentRegistrations.Count - 2);
        Presenter.SetTimePicker(previousregistration.StartWork.AddMinutes(1) + previousregistration.TotalBreakDuration);
      }
    }

    public bool ValidateRegistration(List<Registration> currentRegistrations, Registration currentRegistration, bool lastOrOnlyRegistration = false)
    {
      this.currentRegistration = currentRegistration;
      this.lastOrOnlyRegistration=lastOrOnlyRegistration;
      // The checks stop at the first failure and show only its message. The
      // travel-versus-previous-project check comes before the start-work-after-departure check.
      if (!timeRegistrationLogic.IsStartTravelAfterStartWorkPreviousRegistration(currentRegistration))
      {
        Presenter.ShowErrorDialog("Fout", "Vertrektijd voor dit project moet later zijn dan de aanvang werk van het voorgaand project. Projecten dienen na elkaar geregistreerd te worden.");
        return false;
      }
      if (!timeRegistrationLogic.isStartWorkAfterStartTravelToWork(currentRegistration))
      {
        Presenter.ShowErrorDialog("Fout", "Aanvang werk moet later zijn dan vertrektijd.");
        return false;
      }

      return true;
    }

    public void DetermineCalamity(bool toNextScreen = false)
    {
      currentRegistrations = currentRegistrations;
      lastOrOnlyRegistration = lastOrOnlyRegistration;
    }

    public bool IsAllowItemRegistration()
    {
      var project = RegistrationSession.ActiveRegistration.InspectionObject.Project;

      // Returns true once the dialog is shown, before the user chooses; navigation happens later
      // in the two callbacks.
      if (project.AllowItemRegistration)
      {
        Presenter.ShowTwoOptionsDialog("Materiaal boeken", "Wilt u materiaal boeken?", "Nee", "Ja",
          HandleAllowItemRegistrationYesPressed, HandleAllowItemRegistrationNoPressed);
        return true;
      }

      return false;
    }

    public void CalculateEndWork(bool isLastOrOnlyRegistrationToday)
    {
      var registration = GetActiveRegistration();
      // The day schedule is looked up by the active registration's date within the active week
      // schedule.
      var dayschedule = timeRegistrationLogic.GetCurrentDaySchedule(registration.RegistrationDate,
        GetActiveWeekSchedule());

      timeRegistrationLogic.CalculateEndWorkByContract(isLastOrOnlyRegistrationToday, dayschedule,
        registration);
    }

    public void OnNextButtonClick()
    {
    }

    public void SaveRegistration(Registration registration, bool isLastOrOnlyRegistration)
    {
    }

    private void HandleIsCalamityYesPressed()
    {
      // Marks the registration as a calamity and sets its type through the logic by external id,
      // before end of work is computed.
      currentRegistration.Calamity = true;
      currentRegistration.SetRegistrationTypeIdToCalamity();
      currentRegistration.WeekSchedule = GetActiveWeekSchedule();
      currentRegistration.RegistrationType = timeRegistrationLogic.GetRegistrationTypeByExternalId("11");

      // CalculateEndWork works on the session's active registration and is told this is the last
      // or only registration of the day.
      CalculateEndWork(true);
      SaveRegistration(currentRegistration, lastOrOnlyRegistration);
    }

    private void HandleIsCalamityNoPressed()
    {
      // A declined calamity goes through the normal checks with the values ValidateRegistration
      // stored last.
      currentRegistration.Calamity = false;
      if (ValidateRegistration(currentRegistrations, currentRegistration, lastOrOnlyRegistration))
      {
        SaveRegistration(currentRegistration, lastOrOnlyRegistration);
      }
    }

    void HandleAllowItemRegistrationYesPressed()
    {
      Presenter.NavigateToItemRegistration();
    }

    void HandleAllowItemRegistrationNoPressed()
    {
      Presenter.NavigateToTimeObjectSelection();
    }
  }
}
