using System;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The simple entry of a registration, driven by the <see cref="SimpleTimeRegistrationPresenter"/>.
	/// </summary>
	public interface ISimpleTimeRegistrationPresenter : IPresenter
	{
		/// <summary>
		/// Sets the time picker to the given time.
		/// </summary>
		void SetTimePicker(DateTime time);

		void NavigateToItemRegistration();

		void NavigateToTimeObjectSelection();
	}
}
