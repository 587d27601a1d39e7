/*
 * Shows the entries of the active order and leads to the item search, the delivery step and each
 * entry's detail. The presenter is initialized again on every OnResume and answers through the
 * IOrderPresenter methods. FillEntryList rebuilds the list, and RedirectToItemSearch clears it and
 * opens the search once. Back leads to OpenOrdersActivity when the intent said openOrdersPresent;
 * otherwise it goes to the previous screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The overview of the active order: its entries, the search for items and the way to delivery and sending.
	/// ItemRegistrationActivity shows an item registration with it.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class OrderActivity : BaseFragmentActivity, IOrderPresenter
	{
		private OrderPresenter presenter;
		private OrderEntryAdapter adapter;
		private ListView listView;
		/// <summary>
		/// Read from the intent once; it chooses where Back leads.
		/// </summary>
		private bool openOrdersPresent;
		/// <summary>
		/// Set when RedirectToItemSearch opens the search and cleared by FillEntryList. Coming back
		/// to an empty order from the search therefore does not open the search again, even though
		/// OnResume runs Initialize each time.
		/// </summary>
		private bool itemSearchShown;

		public OrderActivity() { }

		public virtual OrderPresenter InitializePresenter()
		{
			return new OrderPresenter(this);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Order);

			presenter = InitializePresenter();
			openOrdersPresent = Intent.GetBooleanExtra("openOrdersPresent", false);

			listView = FindViewById<ListView>(Resource.Id.lvOrder);
			listView.ItemClick += HandleItemClick;

			Extensions.SetClick(Resource.Id.SubmitOrderButton, this, HandleSubmitOrderClick);
			Extensions.SetClick(Resource.Id.btnGoToMenu, this, HandleBackClicked);
			Extensions.SetClick(Resource.Id.btnOrderTabItemSearch, this, HandleGoToSearchClick);

			// The up arrow arrives in OnOptionsItemSelected as Home and goes through
			// HandleBackClicked.
			ActionBar.SetDisplayHomeAsUpEnabled(true);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Each time the overview shows: entries were added, changed or removed meanwhile
			presenter.Initialize();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.menu_general_search, menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.SearchImageView:
					HandleGoToSearchClick(this, null);
					return true;
				case global::Android.Resource.Id.Home:         // (Android.Resource.Id.Home = android.R.id.home) is the up button or app icon in the action bar
					HandleBackClicked(this, null);
					return true;
			}

			// Any other item is not handled here.
			return false;
		}

		/// <summary>
		/// Called by the delete buttons of OrderEntryAdapter rows.
		/// </summary>
		public void DeleteOrderEntry(OrderEntry orderEntry)
		{
			presenter.DeleteOrderEntry(orderEntry);
		}

		protected void HandleGoToSearchClick(object sender, EventArgs e)
		{
			NavigateToItemSearch(false);
		}

		protected void HandleBackClicked(object sender, EventArgs e)
		{
			if (openOrdersPresent)
			{
				// Back to the open orders, read again
				Intent intent = new Intent(this, typeof(OpenOrdersActivity));
				// ClearTop reuses an OpenOrdersActivity already in the task and closes this
				// overview.
				intent.SetFlags(ActivityFlags.ClearTop);
				StartActivity(intent);
			}
			else
			{
				OnBackPressed();
			}
		}

		private void HandleSubmitOrderClick(object sender, EventArgs e)
		{
			NavigateToOrderDelivery();
		}

		private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Only positions inside the adapter open the entry detail.
			if (e.Position >= 0 && e.Position < adapter.Count)
				NavigateToAddOrderEntry(adapter[e.Position]);
		}

		#region IOrderPresenter Implementation

		public void EnableOrderButton()
		{
			Extensions.SetEnabled(Resource.Id.SubmitOrderButton, this, true);
		}

		public void DisableOrderButton()
		{
			Extensions.SetEnabled(Resource.Id.SubmitOrderButton, this, false);
		}

		public void RedirectToItemSearch()
		{
			// The list is emptied so entries of an earlier fill no longer show.
			adapter = null;
			listView.Adapter = null;

			// Once for an empty order: back from the item search, the empty order stays
			if (!itemSearchShown)
			{
				itemSearchShown = true;
				NavigateToItemSearch(false);
			}
		}

		public void FillEntryList(Order order)
		{
			itemSearchShown = false;

			// The adapter keeps order.OrderEntries itself, and each fill builds a new adapter.
			adapter = new OrderEntryAdapter(this, order.OrderEntries);
			listView.Adapter = adapter;
		}

		public virtual void NavigateToOrderDelivery()
		{
			var transaction = FragmentManager.BeginTransaction();
			// The delivery fragment is stacked over the overview; AddToBackStack lets Back close
			// it.
			transaction.Add(Resource.Id.fragment_container_order, new OrderDeliveryFragment());
			transaction.AddToBackStack(null);
			transaction.Commit();
		}

		public virtual void NavigateToAddOrderEntry(OrderEntry orderEntry)
		{
			Intent intent = new Intent(this, typeof(AddOrderEntryActivity));
			// The detail gets ids only: the entry's Id as text plus the item, base unit, supplier
			// and surface type ids.
			intent.PutExtra("orderEntryId", orderEntry.Id.ToString());
			intent.PutExtra("itemId", orderEntry.ItemId);
			intent.PutExtra("baseUnitId", orderEntry.Item.BaseUnitId);
			intent.PutExtra("supplierId", orderEntry.Item.SupplierId);
			intent.PutExtra("surfaceTypeId", orderEntry.Item.SurfaceTypeId);
			StartActivity(intent);
		}

		public virtual void NavigateToItemSearch(bool showProductInformation)
		{
			Intent intent = new Intent(this, typeof(ItemSearchActivity));
			intent.PutExtra("showproductinformation", showProductInformation);
			StartActivity(intent);
		}

		#endregion
	}
}
