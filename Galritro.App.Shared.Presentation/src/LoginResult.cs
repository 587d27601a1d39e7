/*
 * Carries the outcome of a login attempt: a success flag, a Message value for the error and the
 * authenticated user.
 */
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
    public class LoginResult
    {
        public LoginResult()
        {
        }

        public bool Success { get; set; }

        public Message ErrorMessage {
            get;
            set;
        }

        public User AuthenticatedUser { get; set; }
    }
}
