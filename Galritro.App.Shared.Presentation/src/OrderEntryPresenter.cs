/*
 * Backs the screen for one order line. It loads the line's related objects through OrderLogic and
 * keeps the Save button enabled only while the line is complete. Saving runs on a worker thread
 * behind a wait dialog and network indicator, which are closed again in every path. On success the
 * view returns to the order; on failure an error dialog shows the general error text plus the
 * exception message.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xamarin;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
  public class OrderEntryPresenter : PresenterBase<IOrderEntryPresenter> 
  {
    protected OrderLogic orderLogic;
    private OrderEntry orderEntry;

    public OrderEntryPresenter (IOrderEntryPresenter orderEntryPresenter) : base(orderEntryPresenter)
    {
      // InitializeLogic is virtual and called from this constructor. An override therefore runs
      // before any derived constructor body and must not depend on state that body sets.
      orderLogic = InitializeLogic (orderEntryPresenter);
    }

    protected virtual OrderLogic InitializeLogic (IOrderEntryPresenter orderEntryPresenter)
    {
      return new OrderLogic (orderEntryPresenter.Configuration);
    }

    /// <summary>
    /// Returns the values OrderLogic gives for property type T, for filling a picker. T must have a
    /// parameterless constructor.
    /// </summary>
    public List<T> GetPickerValues<T> () where T : IItemProperty, new ()
    {
      return orderLogic.GetItemPropertyValues< T >();
    }

    public void Initialize (OrderEntry orderEntry)
    {
      this.orderEntry = orderEntry;
      // The returned entry replaces the stored one, so the checks below see the loaded Item rather
      // than the argument as passed.
      this.orderEntry = orderLogic.LoadOrderEntryChilds (orderEntry);

      if (this.orderEntry.Item == null || string.IsNullOrEmpty (this.orderEntry.ItemAmount))
      {
        Presenter.DisableSaveButton ();
      }
      else
      {
        Presenter.EnableSaveButton ();
      }
    }

    public OrderEntry LoadOrderEntryByIds (string orderEntryId, string itemId, string baseUnitId, string supplierId, string surfaceTypeId)
    {
      orderEntry = orderLogic.LoadOrderEntryByIds (orderEntryId, itemId, baseUnitId, supplierId, surfaceTypeId);

      if (this.orderEntry.Item == null || string.IsNullOrEmpty (this.orderEntry.ItemAmount))
      {
        Presenter.DisableSaveButton ();
      }
      else
      {
        Presenter.EnableSaveButton ();
      }

      return orderEntry;
    } 

    public void Refresh (OrderEntry orderEntry)
    {
      this.orderEntry = orderEntry;
      this.orderEntry = orderLogic.LoadOrderEntryChilds (orderEntry);

      // This is stricter than Initialize, because the line also needs Item.Paint set. An entry
      // with an Item and amount "2" but no Paint keeps Save disabled here, yet enabled after
      // Initialize.
      if (this.orderEntry.Item == null || string.IsNullOrEmpty (this.orderEntry.ItemAmount) || this.orderEntry.Item.Paint == null)
      {
        Presenter.DisableSaveButton ();
      }
      else
      {
        Presenter.EnableSaveButton ();
      }
    }   
    
    public virtual void Save (OrderEntry orderEntry)
    {
      var loadingMessage = Presenter.Configuration.GetApplicationMessage( Message.Saving );
      var title = Presenter.Configuration.GetApplicationMessage( Message.Saving );

      Presenter.ShowWaitDialog (title, loadingMessage); 
      ShowNetworkActivityIndicator ();    

      Presenter.Configuration.ExecuteOnNewThread<object>((state) => {
         
        var result = false;
        var resultMessage = Presenter.Configuration.GetApplicationMessage( Message.GeneralError );

        try
        {
          orderLogic.SaveOrderEntry (orderEntry);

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
          
          Presenter.ExecuteOnGuiThread<bool>((success) =>                                               
          {            
            // The error dialog is raised before the wait dialog is hidden. Navigation back to the
            // order happens only on success.
            if( !success )
            {
              ShowErrorDialog( resultMessage );
            }

            Presenter.HideWaitDialog();            
            if( success )
            {
              Presenter.NavigateToOrder();
            }
          }, result);         
        }
      }, null);         
    }
  }
}
