/*
 * Takes the text of a new license plate, stores it as a new dirty entity and makes it the plate of
 * the active item registration before returning to the add screen. If storing throws, the error is
 * reported to Insights and shown in a dialog, and the active plate is left unchanged.
 */
using System;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of a new license plate: it is stored locally (sent with the next synchronisation) and becomes the
	/// license plate of the active item registration.
	/// </summary>
	public class NewLicensePlatePresenter : PresenterBase<INewLicensePlatePresenter>
	{
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;
		private ItemRegistrationLogic itemRegistrationLogic;

		public NewLicensePlatePresenter(INewLicensePlatePresenter newLicensePlatePresenter) : base(newLicensePlatePresenter)
		{
			timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(newLicensePlatePresenter.Configuration);
			itemRegistrationLogic = new ItemRegistrationLogic(newLicensePlatePresenter.Configuration);
		}

		public void Initialize()
		{
		}

		/// <summary>
		/// Only checks for a non-blank character: an all-space text is rejected, while " AB-12 "
		/// passes and is trimmed when saved.
		/// </summary>
		public bool IsValidateLicensePlate(string licensePlateText)
		{
			return !string.IsNullOrWhiteSpace(licensePlateText);
		}

		public void HandleBackToLicensePlateSelection()
		{
			Presenter.NavigateBackToLicensePlateSelection();
		}

		public void HandleRightBarButtonClicked(string licensePlateText)
		{
			// IsDirty marks the plate as created on the device, and Trim stores " AB-12 " as
			// "AB-12".
			var licensePlate = new LicensePlate { Id = Guid.NewGuid(), Name = licensePlateText.Trim(), IsDirty = true };
			try
			{
				timeRegistrationEntityLogic.StoreNewEntity(licensePlate);
			}
			catch (Exception exception)
			{
				Xamarin.Insights.Report(exception);
				Presenter.ShowErrorDialog("Fout", exception.Message);
				// Returning here keeps a plate that failed to store off the active order and
				// leaves the user on this screen.
				return;
			}

			// Set only after a successful store, so the active order never points at an unsaved
			// plate.
			itemRegistrationLogic.ActiveOrder.LicensePlate = licensePlate;
			Presenter.NavigateBackToAddLicensePlate();
		}
	}
}
