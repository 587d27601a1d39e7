/*
 * Lists all license plates sorted by name and, when one is chosen, sets it on the active item
 * registration and returns to the add screen; new plates are entered on a separate screen. The
 * plates are read through TimeRegistrationEntityLogic, while the choice is kept on the ActiveOrder
 * of ItemRegistrationLogic.
 */
using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the choice of a license plate for the active item registration.
	/// </summary>
	public class LicensePlateSelectionPresenter : PresenterBase<ILicensePlateSelectionPresenter>
	{
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;
		private ItemRegistrationLogic itemRegistrationLogic;

		public LicensePlateSelectionPresenter(ILicensePlateSelectionPresenter licensePlateSelectionPresenter) : base(licensePlateSelectionPresenter)
		{
			timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(licensePlateSelectionPresenter.Configuration);
			itemRegistrationLogic = new ItemRegistrationLogic(licensePlateSelectionPresenter.Configuration);
		}

		public void Initialize()
		{
			var licensePlates = timeRegistrationEntityLogic.GetAllInspectionEntities<LicensePlate>();
			// OrderBy is stable, so plates with the same name keep the order in which they were
			// loaded.
			Presenter.OnUpdateLicensePlates(licensePlates.OrderBy(licensePlate => licensePlate.Name).ToList());
		}

		public void SelectLicensePlate(LicensePlate licensePlate)
		{
			// The plate is only set in memory on the active order; nothing is stored at this
			// point.
			itemRegistrationLogic.ActiveOrder.LicensePlate = licensePlate;
			Presenter.NavigateToAddLicensePlate();
		}

		public void HandleNewLicensePlate()
		{
			Presenter.NavigateToNewLicensePlate();
		}
	}
}
