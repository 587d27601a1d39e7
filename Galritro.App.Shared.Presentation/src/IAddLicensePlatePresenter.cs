using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The license plate of an item registration, driven by the <see cref="AddLicensePlatePresenter"/>.
	/// </summary>
	public interface IAddLicensePlatePresenter : IPresenter
	{
		void EnableConfirmButton();

		void DisableConfirmButton();

		void NavigateToLicensePlateSelection();

		/// <summary>
		/// Shows the chosen plate as the text of the license plate button.
		/// </summary>
		void SetTitleLicensePlateButton(LicensePlate licensePlate);

		void NavigateBackToTimeRegistration();

		void NavigateBackToItemRegistration();
	}
}
