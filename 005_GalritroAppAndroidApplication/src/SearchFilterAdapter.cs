using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The filters of the item search, each with the value picked for it.
	/// </summary>
	public class SearchFilterAdapter : BaseAdapter<SearchFilter>
	{
		private List<SearchFilter> searchFilters;
		private BaseFragmentActivity context;

		public SearchFilterAdapter(BaseFragmentActivity context, List<SearchFilter> searchFilters)
		{
			this.searchFilters = searchFilters;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override SearchFilter this[int position]
		{
			get
			{
				return searchFilters[position];
			}
		}

		public override int Count
		{
			get
			{
				return searchFilters.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.SearchFilter, null);
			}

			var searchFilter = searchFilters[position];
			view.FindViewById<TextView>(Resource.Id.tvSearchFilterKey).Text = searchFilter.Name;
			view.FindViewById<TextView>(Resource.Id.tvSearchFilterValue).Text = searchFilter.SelectedItem != null ? searchFilter.SelectedItem.Name : string.Empty;

			return view;
		}
	}
}
