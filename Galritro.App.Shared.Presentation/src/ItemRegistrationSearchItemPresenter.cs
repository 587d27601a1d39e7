/*
 * Runs the item search on ItemRegistrationLogic instead of the logic the base search presenter
 * would use, by overriding InitializeLogic with the view's configuration.
 */
using Galritro.App.Shared.Logic;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The item search of an item registration.
	/// </summary>
	public class ItemRegistrationSearchItemPresenter : SearchItemPresenter
	{
		public ItemRegistrationSearchItemPresenter(ISearchItemPresenter searchItemPresenter) : base(searchItemPresenter)
		{
		}

		protected override OrderLogic InitializeLogic(ISearchItemPresenter searchItemPresenter)
		{
			return new ItemRegistrationLogic(searchItemPresenter.Configuration);
		}
	}
}
