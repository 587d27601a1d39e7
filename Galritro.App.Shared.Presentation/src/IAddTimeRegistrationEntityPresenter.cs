namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// A screen that adds a customer, project or object while registering time, driven by the <see cref="AddTimeRegistrationEntityPresenter{TInspectionEntity}"/>.
	/// </summary>
	public interface IAddTimeRegistrationEntityPresenter<TInspectionEntity> : IPresenter
	{
		/// <summary>
		/// Called to leave this screen for the list of inspection entities.
		/// </summary>
		void NavigateToInspectionEntitiesList();
	}
}
