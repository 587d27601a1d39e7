/*
 * Members every view offers its presenter: the configuration, dialogs, a wait dialog and network
 * activity indicator, the network status, closing, and running work on a new thread or the GUI
 * thread.
 */
using System;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The view every presenter drives: what each screen of the app offers its presenter.
	/// </summary>
	public interface IPresenter
	{
		/// <summary>
		/// Presenters pass this configuration to every logic class they create in their
		/// constructors.
		/// </summary>
		BaseAppConfiguration Configuration { get; }

		void ShowNetworkActivityIndicator();

		void HideNetworkActivityIndicator();

		void ShowInfoDialog(string title, string message);

		void ShowErrorDialog(string title, string errorMessage);

		void ShowApprovalConfirmDialog(string title, string message, string cancelButtonTitle, string confirmButtonTitle, Action confirmButtonAction);

		/// <summary>
		/// Both actions are passed, so the view can run the one matching the button chosen.
		/// </summary>
		void ShowTwoOptionsDialog(string title, string message, string noButtonTitle, string confirmButtonTitle, Action confirmButtonAction, Action noButtonAction);

		void ExecuteOnNewThread<T>(Action<T> action, T parameter);

		/// <summary>
		/// Work begun with ExecuteOnNewThread has to come back through this before it touches
		/// controls, since UI toolkits update controls only on their GUI thread.
		/// </summary>
		void ExecuteOnGuiThread<T>(Action<T> action, T parameter);

		void ShowWaitDialog(string title = null, string text = null);

		void HideWaitDialog();

		void UpdateWaitDialogText(string text);

		NetworkStatus GetCurrentNetworkStatus();

		void Close();
	}
}
