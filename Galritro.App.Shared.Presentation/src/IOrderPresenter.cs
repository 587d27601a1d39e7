using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The overview of an order (or item registration), driven by the <see cref="OrderPresenter"/>.
	/// </summary>
	public interface IOrderPresenter : IPresenter
	{
		void EnableOrderButton();

		void DisableOrderButton();

		void RedirectToItemSearch();

		/// <summary>
		/// Fills the shown entry lines from the given order.
		/// </summary>
		void FillEntryList(Order order);
	}
}
