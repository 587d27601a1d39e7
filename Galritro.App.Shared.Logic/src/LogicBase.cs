using System;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Utility;
using Xamarin;

namespace Galritro.App.Shared.Logic
{
    /// <summary>
    /// Base logic class that handles basic logic.
    /// </summary>
    public abstract class LogicBase
    {
        /// <summary>
        /// Creates an instance of <see cref="LogicBase"/>.
        /// </summary>
        public LogicBase(BaseAppConfiguration configuration)
        {
            // Null is rejected here so derived classes can rely on Configuration never being null.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("configuration", configuration);

            Configuration = configuration;
        }

        /// <summary>
        /// Set only by the constructor; the private setter keeps derived classes from replacing it.
        /// </summary>
        protected BaseAppConfiguration Configuration { get; private set; }

        /// <summary>
        /// Handles the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        protected void HandleException(Exception exception)
        {
            // Only NotAuthorizedException is acted on; other exception types lead to no action
            // here.
            if (exception is NotAuthorizedException)
            {
                // Check if the user was actually logged in, that simply means that the user is not authorized to perform the operation.
                // If the user wasn't logged in, it simply means that the user is still logging in.
                if (SecuritySession.IsUserLoggedIn())
                {
                    // Logoff the user
                    SecuritySession.Initialize(null);
                }
            }
        }
    }
}
