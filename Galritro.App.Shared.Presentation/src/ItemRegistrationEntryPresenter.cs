using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The order entry presenter of an item registration.
	/// </summary>
	public class ItemRegistrationEntryPresenter : OrderEntryPresenter
	{
		public ItemRegistrationEntryPresenter(IOrderEntryPresenter orderEntryPresenter) : base(orderEntryPresenter)
		{
		}

		protected override OrderLogic InitializeLogic(IOrderEntryPresenter orderEntryPresenter)
		{
			return new ItemRegistrationLogic(orderEntryPresenter.Configuration);
		}

		/// <summary>
		/// Keeps the entry in the draft item registration of the session; the draft is stored with its time registration.
		/// </summary>
		public override void Save(OrderEntry orderEntry)
		{
			var orderEntries = orderLogic.ActiveOrder.OrderEntries;
			// An Id already in the active order replaces that entry in place and keeps its
			// position; an unknown Id gives -1 and the entry is appended.
			var index = orderEntries.FindIndex(entry => entry.Id == orderEntry.Id);
			if (index < 0)
			{
				orderEntries.Add(orderEntry);
			}
			else
			{
				orderEntries[index] = orderEntry;
			}

			Presenter.NavigateToOrder();
		}
	}
}
