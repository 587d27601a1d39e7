using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The choice of a license plate, driven by the <see cref="LicensePlateSelectionPresenter"/>.
	/// </summary>
	public interface ILicensePlateSelectionPresenter : IPresenter
	{
		/// <summary>
		/// Replaces the shown plates with the given list.
		/// </summary>
		void OnUpdateLicensePlates(List<LicensePlate> licensePlates);

		void NavigateToAddLicensePlate();

		void NavigateToNewLicensePlate();
	}
}
