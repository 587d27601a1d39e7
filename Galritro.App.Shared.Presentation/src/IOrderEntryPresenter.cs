namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The entry of an order line (or item registration line), driven by the <see cref="OrderEntryPresenter"/>.
	/// </summary>
	public interface IOrderEntryPresenter : IPresenter
	{
		/// <summary>
		/// Saving is switched by two separate calls, so the view keeps whichever state was set
		/// last.
		/// </summary>
		void EnableSaveButton();

		void DisableSaveButton();

		void NavigateToOrder();
	}
}
