/*
 * Binds an order's entries to OrderEntry rows, showing each item's name, amount, volume and unit,
 * and passes a delete click back to the OrderActivity. It keeps the list it was given, not a copy,
 * so Count and positions follow that list as it is when the view asks.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The entries of the order overview, each with its delete button.
	/// </summary>
	public class OrderEntryAdapter : BaseAdapter<OrderEntry>
	{
		private List<OrderEntry> orderEntries;
		private OrderActivity context;

		public OrderEntryAdapter(OrderActivity context, List<OrderEntry> orderEntries)
		{
			this.orderEntries = orderEntries;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override OrderEntry this[int position]
		{
			get
			{
				return orderEntries[position];
			}
		}

		public override int Count
		{
			get
			{
				return orderEntries.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.OrderEntry, null);
				// The handler is attached only when a row is inflated, so a recycled row never
				// gets a second one; the position it needs comes from the Tag set on every bind.
				view.FindViewById<Button>(Resource.Id.btnDeleteOrderEntry).Click += HandleDeleteClick;
			}

			var orderEntry = orderEntries[position];
			var item = orderEntry.Item;
			view.FindViewById<TextView>(Resource.Id.tvDescriptionOrderEntry).Text = item.Name;
			view.FindViewById<TextView>(Resource.Id.tvAmountOrderEntry).Text = orderEntry.ItemAmount;
			view.FindViewById<TextView>(Resource.Id.tvVolumeOrderEntry).Text = item.Volume;
			// Shows the base unit's name when the item has one, otherwise its Package text.
			view.FindViewById<TextView>(Resource.Id.tvUnitOrderEntry).Text = item.BaseUnit != null ? item.BaseUnit.Name : item.Package;
			view.FindViewById<Button>(Resource.Id.btnDeleteOrderEntry).Tag = position;

			return view;
		}

		private void HandleDeleteClick(object sender, EventArgs e)
		{
			// Reads the position stored by the last bind; e.g. a recycled row now bound at
			// position 3 deletes entry 3.
			var position = (int)((View)sender).Tag;
			context.DeleteOrderEntry(orderEntries[position]);
		}
	}
}
