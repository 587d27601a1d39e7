using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the choice of the location of the active registration.
	/// </summary>
	public class SelectActivityLocationPresenter : PresenterBase<ISelectInspectionObjectPresenter>
	{
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;

		public SelectActivityLocationPresenter(ISelectInspectionObjectPresenter selectActivityLocationPresenter) : base(selectActivityLocationPresenter)
		{
			timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(selectActivityLocationPresenter.Configuration);
		}

		public void Initialize()
		{
			Presenter.OnUpdate(timeRegistrationEntityLogic.GetInspectionEntitiesByParent(typeof(ActivityLocation), null).ToList());
		}

		public void HandleSelectItem(ActivityLocation activityLocation)
		{
			var registration = RegistrationSession.ActiveRegistration;
			registration.ActivityLocation = activityLocation;
			registration.ActivityLocationId = activityLocation.InternalId.ToString();
			Presenter.OnNavigate();
		}
	}
}
