using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The items found by the item search: name, and volume, unit and supplier.
	/// </summary>
	public class ItemResultAdapter : BaseAdapter<Item>
	{
		private List<Item> items;
		private Context context;

		public ItemResultAdapter(Context context, List<Item> items)
		{
			this.items = items;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override Item this[int position]
		{
			get
			{
				return items[position];
			}
		}

		public override int Count
		{
			get
			{
				return items.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null)
			{
				view = LayoutInflater.From(context).Inflate(Resource.Layout.ItemResultCell, null);
			}

			var item = items[position];
			view.FindViewById<TextView>(Resource.Id.tvItemResultName).Text = item.Name;
			view.FindViewById<TextView>(Resource.Id.tvItemResultDetail).Text = string.Format("{0} {1} - {2}", item.Volume, item.BaseUnit != null ? item.BaseUnit.Name : item.Package, item.Supplier != null ? item.Supplier.Name : item.Manufacturer);

			return view;
		}
	}
}
