using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The rows of a list of items: each row is inflated from the layout and filled by the show action.
	/// </summary>
	public class RowAdapter<T> : BaseAdapter<T>
	{
		Activity context;
		List<T> items;
		int layout;
		Action<View, T> show;

		public RowAdapter(Activity context, List<T> items, int layout, Action<View, T> show)
		{
			this.context = context;
			this.items = items;
			this.layout = layout;
			this.show = show;
		}

		public override T this[int position]
		{
			get { return items[position]; }
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override long GetItemId(int position)
		{
			// The id is just the position, so ids do not follow an item when the list changes
			// order.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A recycled convertView is reused as it is, so show must set every part of the row,
			// or values from an earlier item stay visible.
			var view = convertView ?? context.LayoutInflater.Inflate(layout, parent, false);
			show(view, items[position]);
			return view;
		}
	}
}
