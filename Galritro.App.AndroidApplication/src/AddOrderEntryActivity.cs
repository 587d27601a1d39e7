/*
 * Shows one order entry on two layouts that take turns in the same activity: the detail form for
 * amount and specification, and a product information page. OnCreate has the presenter load the
 * entry from the ids in the intent, and each tab click calls SetContentView again and rewires the
 * buttons. Edits write straight into the shared orderEntry, and a changed amount is also handed to
 * the presenter. EnableSaveButton and DisableSaveButton, the IOrderEntryPresenter calls, set the
 * saveEnabled flag that carries the button state across layout swaps.
 */
using System;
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
	/// Orders a found item (or changes an entry of the order): amount and specification; its tab shows the
	/// product information of the item. AddItemRegistrationEntryActivity books an item with it.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class AddOrderEntryActivity : BaseFragmentActivity, IOrderEntryPresenter
	{
		private OrderEntryPresenter presenter;
		private OrderEntry orderEntry;
		/// <summary>
		/// Remembers the last enable or disable so a newly inflated layout starts its save button
		/// in the same state; false until EnableSaveButton is called.
		/// </summary>
		private bool saveEnabled;

		public AddOrderEntryActivity() { }

		/// <summary>
		/// Virtual so a subclass can supply another presenter; it is called once in OnCreate before
		/// any other use of the presenter.
		/// </summary>
		public virtual OrderEntryPresenter InitializePresenter()
		{
			return new OrderEntryPresenter(this);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			presenter = InitializePresenter();
			// Any of the five extras may be absent, in which case GetStringExtra gives null for
			// it.
			orderEntry = presenter.LoadOrderEntryByIds(
				Intent.GetStringExtra("orderEntryId"),
				Intent.GetStringExtra("itemId"),
				Intent.GetStringExtra("baseUnitId"),
				Intent.GetStringExtra("supplierId"),
				Intent.GetStringExtra("surfaceTypeId"));

			ShowOrderEntryDetail();
		}

		private void ShowOrderEntryDetail()
		{
			// The layout is inflated again on every tab switch, so every lookup and handler below
			// has to be redone each time.
			SetContentView(Resource.Layout.AddOrderEntryDetail);

			var item = orderEntry.Item;
			Extensions.SetText(Resource.Id.tvItemAddOrderEntry, this, item.Name);
			// Falls back to the item's Package text when it has no base unit.
			Extensions.SetText(Resource.Id.tvBaseUnitAddOrderEntry, this, item.BaseUnit != null ? item.BaseUnit.Name : item.Package);
			Extensions.SetText(Resource.Id.tvVolumeAddOrderEntry, this, item.Volume);
			Extensions.SetText(Resource.Id.etAmountAddOrderEntryDetail, this, orderEntry.ItemAmount);
			Extensions.SetText(Resource.Id.etSpecificationAddOrderEntryDetail, this, orderEntry.Specification);
			orderEntry.Specification = Extensions.GetText(Resource.Id.etSpecificationAddOrderEntryDetail, this);

			// The handlers are added after the fields are filled, so setting the initial texts
			// does not fire them.
			FindViewById<EditText>(Resource.Id.etAmountAddOrderEntryDetail).TextChanged += HandleAmountChanged;
			FindViewById<EditText>(Resource.Id.etSpecificationAddOrderEntryDetail).TextChanged += HandleSpecificationChanged;

			Extensions.SetClick(Resource.Id.btnBackAddOrderEntryDetail, this, HandleBackClick);
			Extensions.SetClick(Resource.Id.btnSaveAddOrderEntryDetail, this, HandleSaveClick);
			Extensions.SetClick(Resource.Id.btnTabGoToProductInformation, this, HandleProductInformationTabClick);
			// Applies the remembered state, because the new layout's button starts at its layout
			// default.
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryDetail, this, saveEnabled);
		}

		private void ShowProductInformation()
		{
			SetContentView(Resource.Layout.ProductInformation);

			ProductInformationActivity.ShowPdfFiles(this, orderEntry.Item);

			Extensions.SetClick(Resource.Id.btnBackProductInformation, this, HandleBackClick);
			Extensions.SetClick(Resource.Id.btnSaveAddOrderEntryProdInfo, this, HandleSaveClick);
			Extensions.SetClick(Resource.Id.btnTabGoToAddOrderEntry, this, HandleOrderEntryTabClick);
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryProdInfo, this, saveEnabled);
		}

		private void HandleAmountChanged(object sender, TextChangedEventArgs e)
		{
			orderEntry.ItemAmount = e.Text.ToString();
			// Each change to the amount sends the updated entry to the presenter's Initialize.
			presenter.Initialize(orderEntry);
		}

		private void HandleSpecificationChanged(object sender, TextChangedEventArgs e)
		{
			// The specification only updates the entry and is not passed to the presenter.
			orderEntry.Specification = e.Text.ToString();
		}

		private void HandleProductInformationTabClick(object sender, EventArgs e)
		{
			ShowProductInformation();
		}

		private void HandleOrderEntryTabClick(object sender, EventArgs e)
		{
			ShowOrderEntryDetail();
		}

		private void HandleSaveClick(object sender, EventArgs e)
		{
			presenter.Save(orderEntry);
		}

		private void HandleBackClick(object sender, EventArgs e)
		{
			OnBackPressed();
		}

		#region IOrderEntryPresenter Implementation

		public void EnableSaveButton()
		{
			saveEnabled = true;
			// Both save buttons are set because either layout may be showing; the flag covers the
			// layout inflated later.
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryDetail, this, true);
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryProdInfo, this, true);
		}

		public void DisableSaveButton()
		{
			saveEnabled = false;
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryDetail, this, false);
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryProdInfo, this, false);
		}

		public virtual void NavigateToOrder()
		{
			Intent intent = new Intent(this, typeof(OrderActivity));
			// ClearTop returns to an order screen already on the back stack and closes the screens
			// above it, instead of stacking a new one.
			intent.SetFlags(ActivityFlags.ClearTop);
			StartActivity(intent);
		}

		#endregion
	}
}
