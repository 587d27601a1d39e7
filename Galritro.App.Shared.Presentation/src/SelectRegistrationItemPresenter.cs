using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the choice of a list item of the active registration: its activity or its location.
	/// </summary>
	public abstract class SelectRegistrationItemPresenter<TItem> : PresenterBase<ISelectInspectionObjectPresenter> where TItem : ListItemInspectionEntity
	{
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;

		protected SelectRegistrationItemPresenter(ISelectInspectionObjectPresenter selectPresenter) : base(selectPresenter)
		{
			timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(selectPresenter.Configuration);
		}

		public void Initialize()
		{
			// A null parent asks for the top-level entities of TItem.
			Presenter.OnUpdate(timeRegistrationEntityLogic.GetInspectionEntitiesByParent(typeof(TItem), null).ToList());
		}

		public void HandleSelectItem(TItem item)
		{
			// The item is set on the active registration before navigating, so the next screen
			// finds it there.
			Select(RegistrationSession.ActiveRegistration, item);
			Presenter.OnNavigate();
		}

		/// <summary>
		/// Sets the item (and its id) on the registration.
		/// </summary>
		protected abstract void Select(Registration registration, TItem item);
	}
}
