/*
 * Screen where the user narrows items by filter values and a name, watches the item count, and
 * then opens the results, an order or a new order entry. SearchItemPresenter owns the logic and
 * calls back through the ISearchItemPresenter methods to redraw filters, set the count and
 * navigate. Picking a filter value opens ItemPropertySelectionFragment, whose callback
 * SelectItemProperty refreshes the presenter with the picked property. With the
 * showproductinformation extra, the header changes and the order tab bar is hidden; the flag is
 * also passed to the presenter and the results screen.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Searches items by filters and name, for an order or for product information ("showproductinformation").
	/// ItemRegistrationItemSearchActivity searches the items of an item registration with it.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
	public class ItemSearchActivity : BaseFragmentActivity, ISearchItemPresenter
	{
		private SearchItemPresenter presenter;
		private RowAdapter<SearchFilter> adapter;
		private ListView listView;
		/// <summary>
		/// Set by ShowSearchFilters; clicks and refreshes pass this list back to the presenter.
		/// </summary>
		private List<SearchFilter> searchFilters;
		/// <summary>
		/// One SearchName instance is kept and its Name is updated as the user types, so every
		/// Refresh and Search call sees the latest text.
		/// </summary>
		private SearchName searchName = new SearchName();
		private bool showProductInformation;

		public ItemSearchActivity() { }

		/// <summary>
		/// Virtual so a subclass can supply its own presenter; OnCreate calls it before Initialize.
		/// </summary>
		public virtual SearchItemPresenter InitializePresenter()
		{
			return new SearchItemPresenter(this);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.ItemSearch);

			presenter = InitializePresenter();
			showProductInformation = Intent.GetBooleanExtra("showproductinformation", false);

			listView = FindViewById<ListView>(Resource.Id.lvSearchFilters);
			listView.ItemClick += HandleSearchFilterClick;
			FindViewById<EditText>(Resource.Id.searchNameView).TextChanged += HandleSearchNameChanged;

			Extensions.SetClick(Resource.Id.btnSearch, this, HandleSearchClick);
			Extensions.SetClick(Resource.Id.btnResetItemSearch, this, HandleResetClick);
			Extensions.SetClick(Resource.Id.btnGoToMenuItemSearch, this, HandleGoToMenuClick);
			Extensions.SetClick(Resource.Id.btnOrderTabOrder, this, HandleOrderTabClick);

			if (showProductInformation)
			{
				Extensions.SetText(Resource.Id.tvHeaderItemSearch, this, "Productinformatie");
				Extensions.SetVisibility(Resource.Id.linearLayoutTabBar, this, ViewStates.Gone);
			}

			presenter.Initialize(showProductInformation);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// The order tab leads to an order that has entries
			if (!showProductInformation)
				Extensions.SetEnabled(Resource.Id.btnOrderTabOrder, this, presenter.OrderEntriesPresent());
		}

		/// <summary>
		/// Sets the value picked for a filter and counts the items found again.
		/// </summary>
		public void SelectItemProperty(IItemProperty itemProperty)
		{
			presenter.Refresh(searchFilters, itemProperty, showProductInformation, searchName);
			// Redraws from the same list, so values the presenter set on its filters appear.
			ShowSearchFilters(searchFilters);
		}

		protected virtual void HandleGoToMenuClick(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(MenuActivity));
			// ClearTop brings an existing MenuActivity to the front and closes the screens above
			// it.
			intent.SetFlags(ActivityFlags.ClearTop);
			StartActivity(intent);
		}

		private void HandleOrderTabClick(object sender, EventArgs e)
		{
			NavigateToOrder();
		}

		private void HandleSearchFilterClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < adapter.Count)
				presenter.NavigateToItemProperties(searchFilters, adapter[e.Position].ItemType, showProductInformation);
		}

		private void HandleSearchNameChanged(object sender, TextChangedEventArgs e)
		{
			searchName.Name = e.Text.ToString();
			// No property is passed; only the name changed.
			presenter.Refresh(searchFilters, null, showProductInformation, searchName);
		}

		private void HandleSearchClick(object sender, EventArgs e)
		{
			presenter.Search(searchFilters, showProductInformation, searchName);
		}

		private void HandleResetClick(object sender, EventArgs e)
		{
			Extensions.SetText(Resource.Id.searchNameView, this, string.Empty);
			presenter.ResetFilters();
		}

		#region ISearchItemPresenter Implementation

		public void EnableSearchButton()
		{
			Extensions.SetEnabled(Resource.Id.btnSearch, this, true);
		}

		public void DisableSearchButton()
		{
			Extensions.SetEnabled(Resource.Id.btnSearch, this, false);
		}

		public void SetItemCountText(string text)
		{
			Extensions.SetText(Resource.Id.tvItemsFound, this, text);
		}

		public void ShowSearchFilters(List<SearchFilter> searchFilters)
		{
			this.searchFilters = searchFilters;

			adapter = new RowAdapter<SearchFilter>(this, searchFilters, Resource.Layout.SearchFilter, (view, searchFilter) =>
			{
				view.FindViewById<TextView>(Resource.Id.tvSearchFilterKey).Text = searchFilter.Name;
				view.FindViewById<TextView>(Resource.Id.tvSearchFilterValue).Text = searchFilter.SelectedItem != null ? searchFilter.SelectedItem.Name : string.Empty;
			});
			listView.Adapter = adapter;
		}

		public void NavigateToItemPropertyList(SearchFilter searchFilter)
		{
			// Added on top of the search layout and put on the back stack, so the fragment's
			// PopBackStack removes it again.
			var transaction = FragmentManager.BeginTransaction();
			transaction.Add(Resource.Id.fragment_container_item_search, new ItemPropertySelectionFragment(searchFilter.Name, searchFilter.ItemProperties, SelectItemProperty));
			transaction.AddToBackStack(null);
			transaction.Commit();
		}

		public void NavigateToResults(List<Item> items, List<SearchFilter> searchFilters)
		{
			// The list and this screen are handed over through static fields, set before
			// StartActivity so ItemResultActivity can read them.
			ItemResultActivity.Items = items;
			ItemResultActivity.SearchActivity = this;

			Intent intent = new Intent(this, typeof(ItemResultActivity));
			intent.PutExtra("showproductinformation", showProductInformation);
			StartActivity(intent);
		}

		public virtual void NavigateToOrder()
		{
			Intent intent = new Intent(this, typeof(OrderActivity));
			intent.SetFlags(ActivityFlags.ClearTop);
			StartActivity(intent);
		}

		public virtual void NavigateToAddOrderEntry(Item selectedItem)
		{
			Intent intent = new Intent(this, typeof(AddOrderEntryActivity));
			// The id travels as a string; the other values go as they are.
			intent.PutExtra("itemId", selectedItem.Id.ToString());
			intent.PutExtra("baseUnitId", selectedItem.BaseUnitId);
			intent.PutExtra("supplierId", selectedItem.SupplierId);
			intent.PutExtra("surfaceTypeId", selectedItem.SurfaceTypeId);
			StartActivity(intent);
		}

		public virtual void NavigateToNewOrderEntry()
		{
			Intent intent = new Intent(this, typeof(NewOrderEntryActivity));
			StartActivity(intent);
		}

		#endregion
	}
}
