using System;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Utility;
using Xamarin;

namespace Galritro.App.Shared.Presentation
{
    /// <summary>
    /// Class for the presenter of the <see cref="ILoginPresenter"/> interface which handles all the logic of logging in.
    /// </summary>
    public class LoginPresenter : PresenterBase<ILoginPresenter>
    {
        #region Constructing and destructing

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginPresenter" /> class.
        /// </summary>
        /// <param name="loginPresenter">The login presenter that should be controlled by this instance.</param>
        public LoginPresenter(ILoginPresenter loginPresenter) : base(loginPresenter)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Method for initializing the <see cref="LoginPresenter"/>.
        /// </summary>
        public void Initialize()
        {
            // Make sure the password textbox is empty.
            Presenter.ClearPasswordTextbox();

            // Prefills domain and user name from the last successful login; the password field
            // stays empty.
            var lastUser = Presenter.Configuration.LastLoggedInUser;
            var lastDomain = Presenter.Configuration.LastLoggedInDomain;
            Presenter.SetUserInformation(lastDomain, lastUser);
        }

        /// <summary>
        /// Callback function that handles the outcome of a login attempt on the GUI thread.
        /// </summary>
        /// <param name="loginResult">The result of the login attempt.</param>
        private void LoginCallback(LoginResult loginResult)
        {
            // Stop the dot animation on the gui thread.
            HideNetworkActivityIndicator();

            // A null result counts as a failed login.
            bool loginSuccessful = loginResult != null ? loginResult.Success : false;
            // Do some UI changes based on the login result.
            if (loginSuccessful)
            {
                // Compared before the stored login data is overwritten below. No remembered
                // domain, or a different domain or user name (ignoring case), marks a new user for
                // the menu.
                bool newUser = Presenter.Configuration.LastLoggedInDomain == null || 
                    !Presenter.Configuration.LastLoggedInDomain.Equals(loginResult.AuthenticatedUser.Domain, StringComparison.InvariantCultureIgnoreCase) ||
                    !loginResult.AuthenticatedUser.Username.Equals(Presenter.Configuration.LastLoggedInUser, StringComparison.InvariantCultureIgnoreCase);
                // Remember the login info for later use.
                Presenter.Configuration.LastLoggedInUser = loginResult.AuthenticatedUser.Username;
                Presenter.Configuration.LastLoggedInDomain = loginResult.AuthenticatedUser.Domain;
                Presenter.Configuration.LastLoggedInPassword = loginResult.AuthenticatedUser.Password;
                Presenter.Configuration.LastUserHasPhotoPermission = loginResult.AuthenticatedUser.HasPhotoPermission;
                Presenter.Configuration.LastUserHasInspectionPermission = loginResult.AuthenticatedUser.HasInspectionPermission;
                Presenter.Configuration.LastUserHasTimeRegistrationPermission = loginResult.AuthenticatedUser.HasTimeRegistrationPermission;
                Presenter.Configuration.LastUserHasItemRegistrationPermission = loginResult.AuthenticatedUser.HasItemRegistrationPermission;
                Presenter.Configuration.LastUserHasOrderItemsPermission = loginResult.AuthenticatedUser.HasOrderItemsPermission;
                Presenter.Configuration.LastUserHasProductInformationPermission = loginResult.AuthenticatedUser.HasProductInformationPermission;
                Presenter.Configuration.LastLoggedInFullName = loginResult.AuthenticatedUser.FullName;
                Presenter.NavigateToMenu(newUser);
            }
            else
            {
                ShowErrorDialog(loginResult.ErrorMessage);
            }

            // Dismiss the login wait dialog.
            Presenter.DismissLoginWaitDialog();
            // Controls are enabled again on both outcomes, so another attempt is possible.
            Presenter.EnableLoginControls();

            // Tell the presenter we completed the login.
            Presenter.OnLoginCompleted(loginSuccessful);
        }
        #endregion

        /// <summary>
        /// Fields are checked in the order user name, password, domain, and only the first empty
        /// one is reported. Controls are disabled and the wait dialog shown only once all three are
        /// filled.
        /// </summary>
        public void Login(string domain, string username, string password) {
            // The user needs to enter a name and a password.
            if (string.IsNullOrWhiteSpace(username))
            {
                ShowErrorDialog("Er is geen gebruikersnaam ingevuld.");
            }
            else if (string.IsNullOrWhiteSpace(password))
            {
                ShowErrorDialog("Er is geen wachtwoord ingevuld.");
            }
            else if (string.IsNullOrWhiteSpace(domain))
            {
                ShowErrorDialog("Er is geen domein ingevuld.");
            }
            else
            {
                Presenter.DisableLoginControls();


                // Create a header and inner text for the wait dialog
                var header = Presenter.Configuration.GetApplicationMessage(Message.NetworkTalking);
                var innerText = Presenter.Configuration.GetApplicationMessage(Message.Login);
                
                // Show a login wait dialog.
                Presenter.ShowLoginWaitDialog(innerText, header);
                
                // Start the dot animation.
                this.ShowNetworkActivityIndicator();

                // Authentication runs off the GUI thread. Every outcome, including exceptions,
                // ends in the finally block, which posts LoginCallback back to the GUI thread.
                Presenter.Configuration.ExecuteOnNewThread<object>(
                    (state) => {
                        // A fresh result per attempt; the catch blocks fill it so the callback
                        // always gets one.
                        LoginResult loginResult = new LoginResult();
                        try
                        {
                            // Create a logic layer using the current configuration and use it to log in with the provided credentials
                            var logicLayer = new SecurityLogic(Presenter.Configuration);

                            // Try to authenticate the provided user.
                            loginResult.AuthenticatedUser = logicLayer.AuthenticateUser(domain, username, password);
                            // A null user without an exception means the credentials were
                            // rejected.
                            loginResult.Success = loginResult.AuthenticatedUser != null;
                            if (loginResult.Success)
                            {
                                // When we successfully login, initialize the backend webservice token.
                                SecuritySession.Initialize(loginResult.AuthenticatedUser);
                            }
                            else
                            {
                                loginResult.ErrorMessage = Message.BadUsernamePassword;
                            }
                        }
                        // A security exception means the credentials were rejected; it is caught before the general exceptions.
                        catch (SecurityException)
                        {
                            loginResult.Success = false;
                            loginResult.ErrorMessage = Message.BadUsernamePassword;
                        }
                            // Handle the system exception before the general one.
                        catch (SystemException)
                        {
                            loginResult.Success = false;
                            loginResult.ErrorMessage = Message.SystemError;
                        }
                        catch (Exception ex)
                        {
                            // Only unexpected exceptions are reported to Insights; rejected
                            // credentials and system errors are not.
                            Insights.Report(ex);
                            loginResult.Success = false;
                            loginResult.ErrorMessage = ExceptionHelper.GetFriendlyErrorMessage(ex);
                        }
                        finally
                        {
                            // Always execute the callback on the GUI thread.
                            Presenter.ExecuteOnGuiThread<LoginResult>(LoginCallback, loginResult);
                        }
                    }, null);
                }
        }
    }
}
