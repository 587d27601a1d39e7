using Galritro.App.Shared.Logic;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the license plate of the active item registration.
	/// </summary>
	public class AddLicensePlatePresenter : PresenterBase<IAddLicensePlatePresenter>
	{
		private ItemRegistrationLogic itemRegistrationLogic;

		public AddLicensePlatePresenter(IAddLicensePlatePresenter addLicensePlatePresenter) : base(addLicensePlatePresenter)
		{
			itemRegistrationLogic = new ItemRegistrationLogic(addLicensePlatePresenter.Configuration);
		}

		public void Initialize()
		{
			// ActiveOrder must not be null here; only its plate is read.
			var licensePlate = itemRegistrationLogic.ActiveOrder.LicensePlate;
			// Confirming is only possible once a plate is chosen; without one the button stays
			// disabled.
			if (licensePlate != null)
			{
				Presenter.SetTitleLicensePlateButton(licensePlate);
				Presenter.EnableConfirmButton();
			}
			else
			{
				Presenter.DisableConfirmButton();
			}
		}

		public void StartSelectingLicensePlate()
		{
			Presenter.NavigateToLicensePlateSelection();
		}

		public void HandleBackToItemRegistration()
		{
			Presenter.NavigateBackToItemRegistration();
		}

		/// <summary>
		/// The item registration with its license plate stays the draft of the session; it is stored with the time registration.
		/// </summary>
		public void HandleBackToTimeRegistration()
		{
			Presenter.NavigateBackToTimeRegistration();
		}
	}
}
