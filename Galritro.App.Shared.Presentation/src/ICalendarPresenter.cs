using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The time registration calendar, driven by the <see cref="CalendarPresenter"/>.
	/// </summary>
	public interface ICalendarPresenter : IPresenter
	{
		void EnableDisableRightBarButton(bool enabled);

		/// <summary>
		/// Replaces the shown registrations. The flag is passed through for the view to use as it
		/// sees fit.
		/// </summary>
		void RefreshTimeRegistrationOverview(List<Registration> registrations, bool isWithinThreeDays);

		void NavigateToAdvancedTimeRegistration();

		void NavigateToTimeObjectSelection();
	}
}
