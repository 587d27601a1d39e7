/*
 * Drives the delivery step of an order. Delivery choices are written into the session's active
 * order, and the send button follows those fields. Sending runs on a worker thread. Without a
 * network the order is saved on the device instead of sent. Either way the outcome returns to the
 * GUI thread as an error dialog or the delivered screen.
 */
using System;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Utility;
using Xamarin;

namespace Galritro.App.Shared.Presentation
{
  public class OrderDeliveryPresenter : PresenterBase<IOrderDeliveryPresenter>
  {
    private OrderLogic orderLogic;

    public OrderDeliveryPresenter (IOrderDeliveryPresenter orderDeliveryPresenter) : base(orderDeliveryPresenter)
    {
      orderLogic = new OrderLogic (orderDeliveryPresenter.Configuration);
    }

    public void Initialize ()
    {
      Refresh ();
      // This runs after Refresh, so the send button always starts disabled, even when Refresh has
      // just enabled it.
      Presenter.DisableSendOrderButton ();
    }

    public void FillOrderDetails (bool shouldBeDelivered, string location, string receiver)
    {
      // Refresh reads these three fields, so call this before Refresh if the button state is to
      // match the input.
      OrderSession.ActiveOrder.ShouldBeDelivered = shouldBeDelivered;
      OrderSession.ActiveOrder.DeliveryLocation = location;
      OrderSession.ActiveOrder.Receiver = receiver;
    }

    public void Refresh ()
    {
      // Only a delivery without a usable location blocks sending. ShouldBeDelivered false with an
      // empty location still enables the button, and a location of only spaces counts as missing.
      if( OrderSession.ActiveOrder.ShouldBeDelivered && string.IsNullOrWhiteSpace( OrderSession.ActiveOrder.DeliveryLocation ) )
      {
        Presenter.DisableSendOrderButton ();
      }
      else
      {
        Presenter.EnableSendOrderButton ();
      }
    }

    public void SendOrder()
    {
      var loadingMessage = Presenter.Configuration.GetApplicationMessage( Message.OrderLoading );
      var title = Presenter.Configuration.GetApplicationMessage( Message.WaitingForServerTitle );

      var isOrderSent = false;

      Presenter.ShowWaitDialog (title, loadingMessage);   
      ShowNetworkActivityIndicator ();

      Presenter.Configuration.ExecuteOnNewThread<object>((state) => {        

        var result = false;
        var resultMessage = Presenter.Configuration.GetApplicationMessage( Message.GeneralError );
        
        try
        {
          if( Presenter.GetCurrentNetworkStatus() == NetworkStatus.None )
          {
             // The returned value decides success here: if the local save reports false, the fixed
             // offline text below is shown in the error dialog instead.
             result = orderLogic.SaveEntireOrder();
             isOrderSent = false;
             resultMessage = "Wegens ontbrekend internet is uw bestelling of boeking niet verzonden, maar wel op uw telefoon opgeslagen. \n\nVoor verzending is een internet verbinding vereist die niet voor handen is. Synchroniseer later nog eens.";
          }
          else
          {
             // When online, the text returned by the send call becomes the message on the
             // delivered screen.
             resultMessage = orderLogic.SendOrder();
             result = true;
             isOrderSent = true;
          }              
        }
        catch(Exception exception)
        {
          Insights.Report(exception);

          result = false;
          // The general error text is kept as a prefix, so the dialog shows that text followed by
          // the exception's message.
          resultMessage += exception.Message;          
        }     
        finally
        {
          HideNetworkActivityIndicator ();

          Presenter.ExecuteOnGuiThread<bool>((success) =>                                               
          {                 
            Presenter.HideWaitDialog();
                        
            if( !success )
            {
               ShowErrorDialog( resultMessage );
            }
            else
            {
              Presenter.NavigateToOrderDeliveredScreen( resultMessage, isOrderSent );
            }
          }, result);                                        
        }
      }, null);   
    }    
  }
}
