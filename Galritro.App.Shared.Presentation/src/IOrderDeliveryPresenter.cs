namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The delivery details and sending of an order, driven by the <see cref="OrderDeliveryPresenter"/>.
	/// </summary>
	public interface IOrderDeliveryPresenter : IPresenter
	{
		void EnableSendOrderButton();

		void DisableSendOrderButton();

		/// <summary>
		/// message is shown on the result screen, and isOrderSent says whether sending succeeded.
		/// </summary>
		void NavigateToOrderDeliveredScreen(string message, bool isOrderSent);
	}
}
