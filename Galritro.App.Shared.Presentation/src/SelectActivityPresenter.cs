using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// Presenter of the choice of the activity (werkzaamheid) of the active registration.
	/// </summary>
	public class SelectActivityPresenter : SelectRegistrationItemPresenter<Activity>
	{
		public SelectActivityPresenter(ISelectInspectionObjectPresenter selectActivityPresenter) : base(selectActivityPresenter)
		{
		}

		protected override void Select(Registration registration, Activity activity)
		{
			registration.Activity = activity;
			// Keeps ActivityId in step with Activity; a null activity throws a
			// NullReferenceException here.
			registration.ActivityId = activity.ExternalId;
		}
	}
}
