namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The overview of the day's hours against the contract, driven by the <see cref="TimeRegistrationOverviewPresenter"/>.
	/// </summary>
	public interface ITimeRegistrationOverviewPresenter : IPresenter
	{
		/// <summary>
		/// Each flag says whether the matching total equals its expected value, and the view marks
		/// it by colour.
		/// </summary>
		void ShowRegistrationDetailsWithColors(string totalWorkHours, string totalBreaks, string grandTotal, bool workHoursEqual, bool breakEqual, bool totalEqual);

		/// <summary>
		/// A calamity registration shows only the work total, with no breaks or grand total.
		/// </summary>
		void ShowCalamityRegistrationDetails(string totalWorkHours);

		void NavigateBackToCalendar();
	}
}
