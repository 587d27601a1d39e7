using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The values of an item property (a search filter or a field of a new order entry) to pick from.
	/// </summary>
	public class ItemPropertyAdapter : BaseAdapter<IItemProperty>
	{
		private List<IItemProperty> itemProperties;
		private Context context;

		public ItemPropertyAdapter(Context context, List<IItemProperty> itemProperties)
		{
			this.itemProperties = itemProperties;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override IItemProperty this[int position]
		{
			get
			{
				return itemProperties[position];
			}
		}

		public override int Count
		{
			get
			{
				return itemProperties.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null)
			{
				view = LayoutInflater.From(context).Inflate(Resource.Layout.ActivityFragment_ListItem, null);
			}

			view.FindViewById<TextView>(Resource.Id.ActivityFragment_ListItem_Text).Text = itemProperties[position].Name;

			return view;
		}
	}
}
