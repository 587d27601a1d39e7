using Galritro.App.Shared.Logic;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The order presenter of an item registration: the materials booked on the active time registration.
	/// </summary>
	public class ItemRegistrationPresenter : OrderPresenter
	{
		public ItemRegistrationPresenter(IOrderPresenter orderPresenter) : base(orderPresenter)
		{
		}

		/// <summary>
		/// The base presenter works through the logic returned here, which ties it to item
		/// registrations.
		/// </summary>
		protected override OrderLogic InitializeLogic(IOrderPresenter orderPresenter)
		{
			return new ItemRegistrationLogic(orderPresenter.Configuration);
		}
	}
}
