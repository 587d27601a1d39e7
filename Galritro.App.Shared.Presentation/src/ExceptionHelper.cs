/*
 * Turns an exception into a user-facing Message. WebException statuses for an unreachable host map
 * to ConnectFailure, and statuses for secure-channel or protocol trouble map to
 * CertificateFailure. Any other exception or status yields SystemError. LoginPresenter uses this
 * in its last catch block.
 */
using System;
using System.Net;
using Galritro.App.Shared.Utility;
namespace Galritro.App.Shared.Presentation
{
    /// <summary>
    /// Contains helper methods that helps dealing with exceptions.
    /// </summary>
    public class ExceptionHelper
    {
        public ExceptionHelper()
        {
        }

        //Given a type of exception return the matching message.
        public static Message GetFriendlyErrorMessage(Exception exception)
        {
            // SystemError is the fallback returned for non-web exceptions, for Success and for any
            // status not listed below.
            Message message = Message.SystemError;
            //If we get a web exception.
            if (exception is WebException)
            {
                // The is check above means this cast cannot yield null.
                var webException = exception as WebException;
                switch (webException.Status)
                {
                    //Can't reach the host.
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.Timeout:
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.PipelineFailure:
                    case WebExceptionStatus.ProxyNameResolutionFailure:
                    case WebExceptionStatus.ReceiveFailure:
                    case WebExceptionStatus.SendFailure:
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        message = Message.ConnectFailure;
                        break;
                    //Invalid certificate or broken secure connection.
                    case WebExceptionStatus.SecureChannelFailure:
                    case WebExceptionStatus.TrustFailure:
                    case WebExceptionStatus.MessageLengthLimitExceeded:
                    case WebExceptionStatus.ProtocolError:
                    case WebExceptionStatus.ConnectionClosed:
                    case WebExceptionStatus.ServerProtocolViolation:
                        message = Message.CertificateFailure;
                        break;
                    // Success and every unlisted status keep the SystemError fallback set above.
                    case WebExceptionStatus.Success:
                        break;
                    default:
                        break;
                }
            }
            return message;
        }
    }
}
