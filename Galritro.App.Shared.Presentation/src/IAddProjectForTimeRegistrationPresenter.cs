using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The screen that adds a project while registering time, driven by the <see cref="AddProjectForTimeRegistrationPresenter"/>.
	/// </summary>
	public interface IAddProjectForTimeRegistrationPresenter : IAddTimeRegistrationEntityPresenter<Project>
	{
	}
}
