using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the choice of the location of the active registration.
	/// </summary>
	public class SelectActivityLocationPresenter : SelectRegistrationItemPresenter<ActivityLocation>
	{
		public SelectActivityLocationPresenter(ISelectInspectionObjectPresenter selectActivityLocationPresenter) : base(selectActivityLocationPresenter)
		{
		}

		protected override void Select(Registration registration, ActivityLocation activityLocation)
		{
			registration.ActivityLocation = activityLocation;
			// The object and its external id are set together so both name the same location; a
			// null location throws at ExternalId.
			registration.ActivityLocationId = activityLocation.ExternalId;
		}
	}
}
