namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The login screen, driven by the <see cref="LoginPresenter"/>.
	/// </summary>
	public interface ILoginPresenter : IPresenter
	{
		void ClearPasswordTextbox();

		/// <summary>
		/// Prefills the login fields. The password is cleared separately through
		/// ClearPasswordTextbox.
		/// </summary>
		void SetUserInformation(string domain, string username);

		void NavigateToMenu(bool newUser);

		void ShowLoginWaitDialog(string text, string title);

		void DismissLoginWaitDialog();

		void EnableLoginControls();

		void DisableLoginControls();

		/// <summary>
		/// Reports the outcome of a login attempt to the view.
		/// </summary>
		void OnLoginCompleted(bool success);
	}
}
