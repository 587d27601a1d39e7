/*
 * The view side of the detailed time entry: its presenter pushes each field's state through the
 * Update methods, toggles the right bar button, and asks the view to navigate to the activity,
 * location or item registration screens, or back to the calendar.
 */
using System;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The entry of the hours of a registration, driven by the <see cref="AdvancedTimeRegistrationPresenter"/>.
	/// </summary>
	public interface IAdvancedTimeRegistrationPresenter : IPresenter
	{
		void ShowProjectRegistrationForm(bool show);

		/// <summary>
		/// Each field update carries visibility, editability, title and value together, so one call
		/// sets the whole state of that field.
		/// </summary>
		void UpdateStartTravel(bool visible, bool editable, string title, DateTime value);

		void UpdateBreak(bool visible, bool editable, string title, string value);

		void UpdateStartWork(bool visible, bool editable, string title, DateTime value);

		/// <summary>
		/// The extra focus flag lets the presenter ask for input focus on the end time field.
		/// </summary>
		void UpdateEndWork(bool visible, bool editable, string title, DateTime value, bool focus);

		void UpdateActivity(bool visible, bool editable, string title);

		void UpdateLocation(bool visible, bool editable, string title);

		void UpdateInfo(bool visible, string customerName, string addressName);

		void UpdateItemRegistrationButton(bool visible);

		void UpdateTimePicker(DateTime time);

		void SetTitle(string title);

		void EnableDisableRightBarButton(bool enabled);

		void NavigateToSelectActivity();

		void NavigateToSelectActivityLocation();

		void NavigateToItemRegistration();

		void NavigateBackToCalendar();
	}
}
