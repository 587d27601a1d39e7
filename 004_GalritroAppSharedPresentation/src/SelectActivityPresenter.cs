using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the choice of the activity (werkzaamheid) of the active registration.
	/// </summary>
	public class SelectActivityPresenter : PresenterBase<ISelectInspectionObjectPresenter>
	{
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;

		public SelectActivityPresenter(ISelectInspectionObjectPresenter selectActivityPresenter) : base(selectActivityPresenter)
		{
			timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(selectActivityPresenter.Configuration);
		}

		public void Initialize()
		{
			Presenter.OnUpdate(timeRegistrationEntityLogic.GetInspectionEntitiesByParent(typeof(Activity), null).ToList());
		}

		public void HandleSelectItem(Activity activity)
		{
			var registration = RegistrationSession.ActiveRegistration;
			registration.Activity = activity;
			registration.ActivityId = activity.InternalId.ToString();
			Presenter.OnNavigate();
		}
	}
}
