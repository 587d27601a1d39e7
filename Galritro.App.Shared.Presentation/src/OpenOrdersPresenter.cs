/*
 * Lists the stored open orders for the view. When an order is picked or a new one is requested, it
 * sets up the shared OrderSession before opening the order screen.
 */
using System.Collections.Generic;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Xamarin;

namespace Galritro.App.Shared.Presentation
{
  public class OpenOrdersPresenter : PresenterBase<IOpenOrdersPresenter>
  {
    private OrderLogic orderLogic;

    public OpenOrdersPresenter (IOpenOrdersPresenter openOrdersPresenter) : base(openOrdersPresenter)
    {
      orderLogic = new OrderLogic (openOrdersPresenter.Configuration);
    }

    public void Initialize ()
    {
      List<Order> openOrders = orderLogic.GetOrders( false );
      Presenter.FillOpenOrders (openOrders);
    }

    public void OrderSelected (Order order)
    {
      OrderSession.InitializeOrder( order );
      orderLogic.LoadOrder ();
      Presenter.NavigateToOrderScreen ();
    }   


    public void GoToNewOrder ()
    {        
      // Both this method and OrderSelected open the same screen; only the session state set
      // beforehand differs.
      OrderSession.Reset ();
      Presenter.NavigateToOrderScreen ();
    }
  }
}
