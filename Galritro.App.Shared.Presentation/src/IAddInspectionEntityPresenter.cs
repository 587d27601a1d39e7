namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// A screen that adds an inspection entity, driven by the <see cref="AddInspectionEntityPresenter{TInspectionEntity}"/>.
	/// </summary>
	public interface IAddInspectionEntityPresenter<TInspectionEntity> : IPresenter
	{
		/// <summary>
		/// Called to leave this screen for the list of inspection entities.
		/// </summary>
		void NavigateToInspectionEntitiesList();
	}
}
