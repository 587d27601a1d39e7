/*
 * Common base for the presenters, holding the view-facing presenter object. It shows error dialogs
 * with a standard title and maps web failures to user messages on the GUI thread. It also drives
 * one shared network activity indicator from any thread through a locked counter.
 */
using System;
using System.Net;
using Xamarin;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
  public abstract class PresenterBase<TPresenter> where TPresenter : IPresenter
  {    
    /// <summary>
    /// Counts Show calls not yet matched by Hide. The indicator is visible exactly while this is
    /// above zero, provided every Show gets one Hide.
    /// </summary>
    private int numberOfNetworkActivitiesRunning;
    private object lockObject;

    public PresenterBase (TPresenter presenter)
    {
      Presenter = presenter;
      numberOfNetworkActivitiesRunning = 0;
      lockObject = "dummyLockObject";
    }

    public TPresenter Presenter { get; set; }

    public static int GetDatabaseVersion (string databasePath)
    {
      return 1;
    }

    #region protected methods

    /// <summary>
    /// Only a WebException gets a dialog; any other exception passes through without one. Statuses
    /// are grouped into unreachable network, server or protocol trouble, no error, and everything
    /// else.
    /// </summary>
    protected void HandleException (Exception exception)
    {
      Presenter.ExecuteOnGuiThread<object> ((dummy) =>                                               
      { 
        if (exception is WebException)
        {
          var webException = exception as WebException;
          
          switch (webException.Status)
          {
            case WebExceptionStatus.NameResolutionFailure:
            case WebExceptionStatus.ConnectFailure:
            case WebExceptionStatus.ReceiveFailure:
            case WebExceptionStatus.SendFailure:
            case WebExceptionStatus.PipelineFailure:
            case WebExceptionStatus.Timeout:
            case WebExceptionStatus.ProxyNameResolutionFailure:
            case WebExceptionStatus.RequestProhibitedByProxy:
              ShowErrorDialog (Message.InternetNotAvailable);
              break;
            case WebExceptionStatus.ProtocolError:
            case WebExceptionStatus.ConnectionClosed:
            case WebExceptionStatus.TrustFailure:
            case WebExceptionStatus.SecureChannelFailure:
            case WebExceptionStatus.ServerProtocolViolation:
            case WebExceptionStatus.MessageLengthLimitExceeded:
              ShowErrorDialog (Message.ServerNotAvailable);
              break;
            case WebExceptionStatus.Success:
              break;            
            default:
              ShowErrorDialog (Message.GeneralError);
              break;
          }
        }
      }, null);
    }

    protected void ShowNetworkActivityIndicator()
    {
      // The lock is needed because worker-thread finally blocks call Hide while the GUI thread may
      // call Show.
      lock (lockObject)
      {
        // Only the step from 0 to 1 shows the indicator. With two overlapping loads the count goes
        // 0 to 1 (shown) and 1 to 2. Then it goes 2 to 1 and 1 to 0, hiding only on the last step.
        if (numberOfNetworkActivitiesRunning == 0)
        {
          Presenter.Configuration.ShowNetworkActivityIndicator();
        }
        
        numberOfNetworkActivitiesRunning++;  
      }
    }

    protected void HideNetworkActivityIndicator()
    {
      lock (lockObject)
      {
        numberOfNetworkActivitiesRunning--;  
        
        if (numberOfNetworkActivitiesRunning == 0)
        {
          Presenter.Configuration.HideNetworkActivityIndicator ();
        }
      }
    }

    /// <summary>
    /// The text is used as given, while the overload below looks it up first; both use the same
    /// friendly error title.
    /// </summary>
    protected void ShowErrorDialog( string messageText )
    {
      var errorTitle = Presenter.Configuration.GetApplicationMessage( Message.ApplicationFriendlyError );
      Presenter.ShowErrorDialog (errorTitle, messageText);
    }

    protected void ShowErrorDialog( Message message )
    {
      var errorTitle = Presenter.Configuration.GetApplicationMessage( Message.ApplicationFriendlyError );
      var messageText = Presenter.Configuration.GetApplicationMessage( message );
      Presenter.ShowErrorDialog (errorTitle, messageText);
    }

    #endregion
  }
}
