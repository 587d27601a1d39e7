using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The launcher: restores the previous session or lets the user log in, then goes to the menu.
	/// </summary>
	[Activity(Label = "@string/app_name", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LoginActivity : BaseFragmentActivity, ILoginPresenter
	{
		private LoginPresenter presenter;
		private EditText etDomain;
		private EditText etUsername;
		private EditText etPassword;
		private Button btnLogin;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			presenter = new LoginPresenter(this);

			// A user who did not log out goes straight to the menu.
			if (SecurityFacade.InitializeSecurityContext(Configuration))
			{
				// Returns before SetContentView, so the login fields stay null; nothing after this
				// point may touch them on this path.
				NavigateToMenu(false);
				return;
			}

			SetContentView(Resource.Layout.Login);

			etDomain = FindViewById<EditText>(Resource.Id.etDomain);
			etUsername = FindViewById<EditText>(Resource.Id.etUsername);
			etPassword = FindViewById<EditText>(Resource.Id.etPassword);
			btnLogin = FindViewById<Button>(Resource.Id.btnLogin);

			btnLogin.Click += HandleLoginClicked;

			// Runs after the fields are found, because the presenter may call SetUserInformation
			// or the enable methods on them.
			presenter.Initialize();
		}

		private void HandleLoginClicked(object sender, EventArgs e)
		{
			presenter.Login(etDomain.Text, etUsername.Text, etPassword.Text);
		}

		#region ILoginPresenter

		public void ClearPasswordTextbox()
		{
			etPassword.Text = string.Empty;
		}

		public void SetUserInformation(string domain, string username)
		{
			etDomain.Text = domain;
			etUsername.Text = username;
		}

		public void NavigateToMenu(bool newUser)
		{
			// A new user synchronises first.
			Intent intent = new Intent(this, typeof(MenuActivity));
			// MenuActivity reads this extra in OnResume and treats a missing one as true.
			intent.PutExtra("synchronisation", newUser);
			StartActivity(intent);
			// Finishing removes the login screen from the back stack, so Back from the menu does
			// not return here.
			Finish();
		}

		public void ShowLoginWaitDialog(string text, string title)
		{
			// The presenter passes text first, while ShowWaitDialog takes the title first.
			ShowWaitDialog(title, text);
		}

		public void DismissLoginWaitDialog()
		{
			HideWaitDialog();
		}

		public void EnableLoginControls()
		{
			SetLoginControlsEnabled(true);
		}

		public void DisableLoginControls()
		{
			SetLoginControlsEnabled(false);
		}

		public void OnLoginCompleted(bool success)
		{
			// On success the menu is shown already; on failure the presenter showed the error.
		}

		#endregion

		/// <summary>
		/// Locks all inputs and the button together, so nothing can be edited or resubmitted while
		/// disabled.
		/// </summary>
		private void SetLoginControlsEnabled(bool enabled)
		{
			etDomain.Enabled = enabled;
			etUsername.Enabled = enabled;
			etPassword.Enabled = enabled;
			btnLogin.Enabled = enabled;
		}
	}
}
