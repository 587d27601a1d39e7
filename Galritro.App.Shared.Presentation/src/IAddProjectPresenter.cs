using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The screen that adds a project, driven by the <see cref="AddProjectPresenter"/>.
	/// </summary>
	public interface IAddProjectPresenter : IAddInspectionEntityPresenter<Project>
	{
		/// <summary>
		/// Takes no value, so the view works out the organisation it sets.
		/// </summary>
		void SetOrganisation();
	}
}
