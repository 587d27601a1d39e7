/*
 * Base activity that implements IPresenter for the app's screens. It shows info, error,
 * confirmation and wait dialogs, runs work on the thread pool or the UI thread, and reports the
 * network type. Each instance listens to SecurityFacade.UserLoggedOut from OnCreate until
 * OnDestroy; on logout it starts LoginActivity and finishes itself. ShowWaitDialog stores the wait
 * dialog in one field, and HideWaitDialog and UpdateWaitDialogText use that field, so
 * ShowWaitDialog must run first.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Galritro.App.Shared.Presentation;
using Galritro.App.Shared.Utility;

namespace Galritro.App.AndroidApplication
{
	public abstract class BaseFragmentActivity : FragmentActivity, IPresenter
	{
		ProgressDialog progressDialog;

		protected BaseFragmentActivity()
			: base()
		{
		}

		/// <summary>
		/// Every activity reads the same configuration object, AppConfiguration.Instance.
		/// </summary>
		public BaseAppConfiguration Configuration { get { return AppConfiguration.Instance; } }

		/// <summary>
		/// True while a selection fragment covers the activity; the fragments reset it when they close.
		/// </summary>
		public bool ToFragment { get; set; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// OnDestroy removes this same handler, so a destroyed activity no longer reacts to a
			// logout.
			SecurityFacade.UserLoggedOut += HandleUserLoggedOut;
		}

		protected override void OnDestroy()
		{
			SecurityFacade.UserLoggedOut -= HandleUserLoggedOut;

			base.OnDestroy();
		}

		public void ShowNetworkActivityIndicator()
		{
		}

		public void HideNetworkActivityIndicator()
		{
		}

		/// <summary>
		/// Can be called from a worker thread, because the dialog is built through RunOnUiThread.
		/// </summary>
		public void ShowInfoDialog(string title, string message)
		{
			RunOnUiThread(() =>
			{
				this.ShowSimpleDialog(title, message);
			});
		}

		public void ShowErrorDialog(string title, string errorMessage)
		{
			RunOnUiThread(() =>
			{
				this.ShowSimpleDialog(title, errorMessage);
			});
		}

		/// <summary>
		/// Builds and shows the dialog on the calling thread, not through RunOnUiThread. The cancel
		/// button has an empty handler, so it only closes the dialog.
		/// </summary>
		public void ShowApprovalConfirmDialog(string title, string message, string cancelButtonTitle, string confirmButtonTitle, Action confirmButtonAction)
		{
			using (var alertDialog = new AlertDialog.Builder(this))
			{
				alertDialog.SetPositiveButton(confirmButtonTitle, (c, e) => {
					confirmButtonAction();
				});
				alertDialog.SetTitle(title);
				alertDialog.SetMessage(message);
				alertDialog.SetNegativeButton(cancelButtonTitle, (c, e) => {});
				alertDialog.Show();
			}
		}

		/// <summary>
		/// Has three buttons: confirm runs confirmButtonAction, the neutral one runs
		/// noButtonAction, and a fixed-label cancel only closes the dialog.
		/// </summary>
		public void ShowTwoOptionsDialog(string title, string message, string noButtonTitle, string confirmButtonTitle, Action confirmButtonAction, Action noButtonAction)
		{
			using (var alertDialog = new AlertDialog.Builder(this))
			{
				alertDialog.SetPositiveButton(confirmButtonTitle, (c, e) => { confirmButtonAction(); });
				alertDialog.SetNeutralButton(noButtonTitle, (c, e) => { noButtonAction(); });
				alertDialog.SetNegativeButton("Annuleer", (c, e) => { });
				alertDialog.SetTitle(title);
				alertDialog.SetMessage(message);
				alertDialog.Show();
			}
		}

		public void ExecuteOnNewThread<T>(Action<T> action, T parameter)
		{
			// Runs on a thread-pool thread, not a dedicated one. The queue state is unused, and
			// the parameter reaches the action through the closure.
			System.Threading.ThreadPool.QueueUserWorkItem((state) =>
			{
				action(parameter);
			});
		}

		public void ExecuteOnGuiThread<T>(Action<T> action, T parameter)
		{
			RunOnUiThread(() =>
			{
				action(parameter);
			});
		}

		/// <summary>
		/// Each call replaces the stored dialog. Back and outside touches can't cancel it, so it
		/// stays until HideWaitDialog.
		/// </summary>
		public void ShowWaitDialog(string title = null, string text = null)
		{
			progressDialog = new ProgressDialog(this);
			progressDialog.SetTitle(title);
			progressDialog.SetMessage(text);
			progressDialog.SetCancelable(false);
			progressDialog.SetCanceledOnTouchOutside(false);
			progressDialog.Show();
		}

		public void HideWaitDialog()
		{
			progressDialog.Dismiss();
		}

		public void UpdateWaitDialogText(string text)
		{
			progressDialog.SetMessage(text);
		}

		public NetworkStatus GetCurrentNetworkStatus()
		{
			// Wi-Fi counts as Local and any other active connection as Remote. With no active
			// network, ActiveNetworkInfo is null and the result is None.
			var cm = (ConnectivityManager)BaseContext.GetSystemService(Context.ConnectivityService);
			NetworkInfo ni = cm.ActiveNetworkInfo;

			if (ni != null)
			{
				if (ni.Type == ConnectivityType.Wifi)
					return NetworkStatus.Local;
				else
					return NetworkStatus.Remote;
			}
			return NetworkStatus.None;
		}

		public void Close()
		{
			Finish();
		}

		#region Private Methods
		/// <summary>
		/// Neither back nor an outside touch closes this dialog; only its OK button dismisses it.
		/// </summary>
		private void ShowSimpleDialog(string title, string message)
		{
			var builder = new AlertDialog.Builder(this);
			var alertDialog = builder.Create();
			alertDialog.SetTitle(title);

			alertDialog.SetCanceledOnTouchOutside(false);
			alertDialog.SetButton("OK", (sender, e) =>
			{
				alertDialog.Dismiss();
			});
			alertDialog.SetMessage(message);
			alertDialog.SetCancelable(false);
			alertDialog.Show();
		}

		private void HandleUserLoggedOut(object sender, EventArgs e)
		{
			// Back to the login screen; every open screen closes.
			StartActivity(new Intent(this, typeof(LoginActivity)).SetFlags(ActivityFlags.ClearTop));
			Finish();
		}
		#endregion
	}
}
