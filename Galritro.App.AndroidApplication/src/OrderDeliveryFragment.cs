/*
 * Delivery step of an order: the user chooses delivery or pick-up, enters street, city and
 * receiver for delivery, and sends the order. The fragment is the view for OrderDeliveryPresenter.
 * Every choice, and every text change while delivering, pushes the current details into the
 * presenter and refreshes it, and the presenter switches the send button through
 * EnableSendOrderButton and DisableSendOrderButton. After sending it calls back with a message,
 * which is shown on a result view added to the layout. shouldBeDelivered holds the current choice
 * and starts false.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
    public class OrderDeliveryFragment : BaseFragment, IOrderDeliveryPresenter
    {
        private View view;
        private OrderDeliveryPresenter presenter;
        private bool shouldBeDelivered;

        public OrderDeliveryFragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Created in OnCreate, before OnCreateView wires the controls that call into it.
            presenter = new OrderDeliveryPresenter(this);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.OrderDeliveryLayout, container, false);

            Resource.Id.btnBackOrderDelivery.SetClick(view, HandleBackClick);
            Resource.Id.btnFinishOrderDelivery.SetClick(view, HandleSendClick);
            Resource.Id.btnDeliver.SetClick(view, HandleDeliverClick);
            Resource.Id.btnPickUp.SetClick(view, HandlePickUpClick);

            view.FindViewById<EditText>(Resource.Id.etStreetOrderDelivery).TextChanged += HandleDetailsChanged;
            view.FindViewById<EditText>(Resource.Id.etCityOrderDelivery).TextChanged += HandleDetailsChanged;
            view.FindViewById<EditText>(Resource.Id.etReceiverOrderDelivery).TextChanged += HandleDetailsChanged;

            // Delivery or pick-up is chosen first
            ShowDeliveryDetails(ViewStates.Gone);
            // Runs after view is assigned, so presenter callbacks such as DisableSendOrderButton
            // can reach the send button.
            presenter.Initialize();

            return view;
        }

        private void ShowDeliveryDetails(ViewStates viewState)
        {
            Resource.Id.llDeliveryAddress.SetVisibility(view, viewState);
            Resource.Id.llDeliveryCity.SetVisibility(view, viewState);
            Resource.Id.llDeliveryReceiver.SetVisibility(view, viewState);
        }

        private void FillOrderDetails()
        {
            // Street and city are joined by a space and trimmed: street "Main 1" with an empty
            // city gives "Main 1", and both empty give an empty string.
            var location = string.Format("{0} {1}", Resource.Id.etStreetOrderDelivery.GetText(view), Resource.Id.etCityOrderDelivery.GetText(view)).Trim();
            // For pick-up the location is sent empty, but the receiver text is still passed.
            presenter.FillOrderDetails(shouldBeDelivered, shouldBeDelivered ? location : string.Empty, Resource.Id.etReceiverOrderDelivery.GetText(view));
            presenter.Refresh();
        }

        private void HandleDeliverClick(object sender, EventArgs e)
        {
            shouldBeDelivered = true;
            ShowDeliveryDetails(ViewStates.Visible);
            FillOrderDetails();
        }

        private void HandlePickUpClick(object sender, EventArgs e)
        {
            shouldBeDelivered = false;
            ShowDeliveryDetails(ViewStates.Gone);
            FillOrderDetails();
        }

        private void HandleDetailsChanged(object sender, EventArgs e)
        {
            // While pick-up is chosen the hidden fields are not pushed, so typing in them changes
            // nothing in the presenter until delivery is chosen again.
            if (shouldBeDelivered)
                FillOrderDetails();
        }

        private void HandleSendClick(object sender, EventArgs e)
        {
            presenter.SendOrder();
        }

        private void HandleBackClick(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Wired to the finish button of the result view; ClearTop returns to an existing menu
        /// screen and closes the order screens above it.
        /// </summary>
        private void HandleFinishClick(object sender, EventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(MenuActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        #region IOrderDeliveryPresenter Implementation

        public void EnableSendOrderButton()
        {
            Resource.Id.btnFinishOrderDelivery.SetEnabled(view, true);
        }

        public void DisableSendOrderButton()
        {
            Resource.Id.btnFinishOrderDelivery.SetEnabled(view, false);
        }

        public void NavigateToOrderDeliveredScreen(string message, bool isOrderSent)
        {
            // Inflated without a parent and then added into the fragment_container_order_delivery
            // container inside this fragment's view.
            var deliveredView = Activity.LayoutInflater.Inflate(Resource.Layout.OrderDelivered, null);

            // isOrderSent picks the header: sent versus only saved.
            Resource.Id.tvHeaderOrderDelivered.SetText(deliveredView, isOrderSent ? "Bestelling verzonden" : "Bestelling opgeslagen");
            Resource.Id.tvOrdered.SetText(deliveredView, message);
            Resource.Id.btnFinishOrderDelivered.SetClick(deliveredView, HandleFinishClick);

            Resource.Id.fragment_container_order_delivery.AddView(view, deliveredView);
        }

        #endregion
    }
}
