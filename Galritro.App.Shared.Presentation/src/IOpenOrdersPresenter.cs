using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The list of open orders, driven by the <see cref="OpenOrdersPresenter"/>.
	/// </summary>
	public interface IOpenOrdersPresenter : IPresenter
	{
		/// <summary>
		/// Replaces the shown list with the given open orders.
		/// </summary>
		void FillOpenOrders(List<Order> openOrders);

		void NavigateToOrderScreen();
	}
}
