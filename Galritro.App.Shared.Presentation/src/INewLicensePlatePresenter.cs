namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The entry of a new license plate, driven by the <see cref="NewLicensePlatePresenter"/>.
	/// </summary>
	public interface INewLicensePlatePresenter : IPresenter
	{
		void NavigateBackToLicensePlateSelection();

		/// <summary>
		/// A second way back, for when the screen was reached from the add screen rather than from
		/// the selection list.
		/// </summary>
		void NavigateBackToAddLicensePlate();
	}
}
