/*
 * Shows the active order held by OrderLogic. Loading runs on a worker thread behind a wait dialog.
 * The GUI continuation either fills the entry list or, when the order is missing or empty,
 * disables ordering and redirects to item search. Initialize, Refresh and deletions all go through
 * the same load.
 */
using System;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xamarin;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
  public class OrderPresenter : PresenterBase<IOrderPresenter> 
  {
    protected OrderLogic orderLogic;

    public OrderPresenter (IOrderPresenter orderPresenter) : base(orderPresenter)
    {
      orderLogic = InitializeLogic (orderPresenter);
    }

    protected virtual OrderLogic InitializeLogic (IOrderPresenter orderPresenter)
    {
      return new OrderLogic (orderPresenter.Configuration);
    }

    /// <summary>
    /// This is read live from OrderLogic on each access, so it reflects whatever the last load
    /// produced.
    /// </summary>
    public Order CurrentOrder {
      get{
        return orderLogic.ActiveOrder;
      }
    }

    public void Initialize ()
    {
      LoadOrder ();
    }

    public void Refresh ()
    {
      LoadOrder ();
    }

    public void DeleteOrderEntry (OrderEntry orderEntry)
    {
      // The reload afterwards means that deleting the last entry ends in LoadOrder's redirect to
      // item search.
      orderLogic.DeleteOrderEntry (orderEntry);

      // Refresh 
      Refresh ();
    }

    private void LoadOrder ()
    {      
      var loadingMessage = Presenter.Configuration.GetApplicationMessage( Message.OrderLoading );
      var title = Presenter.Configuration.GetApplicationMessage( Message.WaitingForServerTitle );

      Presenter.ShowWaitDialog (title, loadingMessage); 
      ShowNetworkActivityIndicator ();    

      Presenter.Configuration.ExecuteOnNewThread<object>((state) => {        

        var result = false;
        var resultMessage = Presenter.Configuration.GetApplicationMessage( Message.GeneralError );
        
        try
        {       
          orderLogic.LoadOrder();
          
          result = true;
        }
        catch(Exception exception)
        {
          result = false;
          resultMessage += exception.Message;
        }
        finally
        {
          HideNetworkActivityIndicator ();
          
          // This continuation also runs after a failed load. The error dialog is shown, and the
          // order check below still runs on whatever order OrderLogic holds.
          Presenter.ExecuteOnGuiThread<bool>((success) =>                                               
          {                    
            if( !success )
            {
              ShowErrorDialog( resultMessage );
            }

            Presenter.HideWaitDialog();
            
            if( CurrentOrder == null || CurrentOrder.OrderEntries.Count == 0 )
            {
              Presenter.DisableOrderButton();
              Presenter.RedirectToItemSearch();              
            }
            else
            {
              Presenter.EnableOrderButton();
              
              foreach( var orderEntry in CurrentOrder.OrderEntries )
              {
                // This runs on the GUI thread and discards the return value, so only changes made
                // to each entry object itself reach FillEntryList.
                orderLogic.LoadOrderEntryChilds( orderEntry );
              }
              
              Presenter.FillEntryList( CurrentOrder );
            }
            
          }, result);                                        
        }
      }, null);       
    }
  }
}
