/*
 * Collects the fields of a new item into one OrderEntry that lives as long as the activity, and
 * hands that entry to OrderEntryPresenter. The text fields write into the entry on every change.
 * The unit, paint and manufacturer buttons open an ItemPropertySelectionFragment, and a pick there
 * writes into the entry too. After most changes Refresh passes the entry to the presenter, which
 * answers through EnableSaveButton or DisableSaveButton. Save passes the same entry to the
 * presenter, and NavigateToOrder is the way back to the order overview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
	/// Orders an item the search does not know: description, unit, paint, manufacturer, volume, amount and
	/// specification. NewItemRegistrationEntryActivity books such an item with it.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class NewOrderEntryActivity : BaseFragmentActivity, IOrderEntryPresenter
	{
		private OrderEntryPresenter presenter;
		private OrderEntry orderEntry;

		public NewOrderEntryActivity() { }

		/// <summary>
		/// Virtual so a subclass can supply another presenter; OnCreate calls it before any handler
		/// that uses the presenter is wired.
		/// </summary>
		public virtual OrderEntryPresenter InitializePresenter()
		{
			return new OrderEntryPresenter(this);
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.NewOrderEntry);

			presenter = InitializePresenter();
			// The entry gets a fresh Item, and ItemId is taken from that item's Id as text, so
			// both ids agree from the start.
			orderEntry = new OrderEntry { Item = new Item() };
			orderEntry.ItemId = orderEntry.Item.Id.ToString();

			// Description, volume and amount call Refresh after each edit so the presenter can
			// re-judge the save button; the specification handler does not call it.
			FindViewById<EditText>(Resource.Id.etItemDescriptionNewOrderEntry).TextChanged += (sender, e) => { orderEntry.Item.Name = e.Text.ToString(); Refresh(); };
			FindViewById<EditText>(Resource.Id.etVolumeNewOrderEntry).TextChanged += (sender, e) => { orderEntry.Item.Volume = e.Text.ToString(); Refresh(); };
			FindViewById<EditText>(Resource.Id.etAmountNewOrderEntry).TextChanged += (sender, e) => { orderEntry.ItemAmount = e.Text.ToString(); Refresh(); };
			FindViewById<EditText>(Resource.Id.etSpecificationNewOrderEntry).TextChanged += (sender, e) => { orderEntry.Specification = e.Text.ToString(); };
			// Reads any text already in the specification field, since TextChanged only reports
			// later edits.
			orderEntry.Specification = Extensions.GetText(Resource.Id.etSpecificationNewOrderEntry, this);

			Extensions.SetClick(Resource.Id.btnUnitNewOrderEntry, this, HandleUnitClick);
			Extensions.SetClick(Resource.Id.btnPaintNewOrderEntry, this, HandlePaintClick);
			Extensions.SetClick(Resource.Id.btnManufacturerNewOrderEntry, this, HandleManufacturerClick);
			Extensions.SetClick(Resource.Id.btnBackAddOrderEntryDetail, this, HandleBackClick);
			Extensions.SetClick(Resource.Id.btnSaveAddOrderEntryDetail, this, HandleSaveClick);

			// Sets the first save button state for the still empty entry.
			Refresh();
		}

		private void Refresh()
		{
			presenter.Refresh(orderEntry);
		}

		private void HandleUnitClick(object sender, EventArgs e)
		{
			// The unit of the order request is the base unit (BaseUnitId); a package is volume and unit together
			ShowPicker<BaseUnit>("Eenheid", baseUnit =>
			{
				orderEntry.Item.BaseUnitId = baseUnit.Id;
				Extensions.SetText(Resource.Id.btnUnitNewOrderEntry, this, string.Format("Eenheid - {0}", baseUnit.Name));
			});
		}

		private void HandlePaintClick(object sender, EventArgs e)
		{
			ShowPicker<Paint>("Paint/Nonpaint", paint =>
			{
				orderEntry.Item.Paint = paint.Name;
				Extensions.SetText(Resource.Id.btnPaintNewOrderEntry, this, string.Format("Paint/Nonpaint - {0}", paint.Name));
			});
		}

		private void HandleManufacturerClick(object sender, EventArgs e)
		{
			ShowPicker<Manufacturer>("Fabrikant", manufacturer =>
			{
				orderEntry.Item.Manufacturer = manufacturer.Name;
				Extensions.SetText(Resource.Id.btnManufacturerNewOrderEntry, this, string.Format("Fabrikant - {0}", manufacturer.Name));
			});
		}

		/// <summary>
		/// Lists the presenter's values of type T as IItemProperty and stacks the selection
		/// fragment over the form; its callback runs the pick and then Refresh, so every picker
		/// writes first and validates after. AddToBackStack lets Back close the list without
		/// leaving the activity.
		/// </summary>
		private void ShowPicker<T>(string title, Action<IItemProperty> pick) where T : IItemProperty, new()
		{
			var values = presenter.GetPickerValues<T>().Cast<IItemProperty>().ToList();

			var transaction = FragmentManager.BeginTransaction();
			transaction.Add(Resource.Id.fragment_container_new_item_entry, new ItemPropertySelectionFragment(title, values, value => { pick(value); Refresh(); }));
			transaction.AddToBackStack(null);
			transaction.Commit();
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
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryDetail, this, true);
		}

		public void DisableSaveButton()
		{
			Extensions.SetEnabled(Resource.Id.btnSaveAddOrderEntryDetail, this, false);
		}

		public virtual void NavigateToOrder()
		{
			Intent intent = new Intent(this, typeof(OrderActivity));
			// ClearTop returns to an OrderActivity already in the task and closes the activities
			// above it, this form included, instead of stacking another overview.
			intent.SetFlags(ActivityFlags.ClearTop);
			StartActivity(intent);
		}

		#endregion
	}
}
