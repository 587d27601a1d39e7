/*
 * Fragment that lists the given item properties with a search box and filters them by name as the
 * user types. A tap pops the fragment off the back stack and hands the tapped property to the
 * callback it was built with. The host adds it to the back stack, so PopBackStack here removes it;
 * back does the same without calling the callback.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Lets the user pick one value of an item property (a search filter of ItemSearchActivity, a field of
	/// NewOrderEntryActivity); the host gets the value picked and the fragment closes.
	/// </summary>
	public class ItemPropertySelectionFragment : Fragment
	{
		private string title;
		private List<IItemProperty> itemProperties;
		private Action<IItemProperty> itemPropertySelected;
		private RowAdapter<IItemProperty> adapter;
		private ListView listView;

		public ItemPropertySelectionFragment(string title, List<IItemProperty> itemProperties, Action<IItemProperty> itemPropertySelected)
		{
			this.title = title;
			this.itemProperties = itemProperties;
			this.itemPropertySelected = itemPropertySelected;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.ListItemSelectionLayout, container, false);

			listView = view.FindViewById<ListView>(Resource.Id.ListView);
			view.FindViewById<TextView>(Resource.Id.TitleTextView).Text = title;
			// Picking a value is the only action here, so the add button is hidden.
			view.FindViewById<Button>(Resource.Id.AddButton).Visibility = ViewStates.Gone;

			view.FindViewById<EditText>(Resource.Id.SearchTextView).TextChanged += HandleSearchTextChanged;
			view.FindViewById<Button>(Resource.Id.BackButton).Click += HandleBackClick;
			listView.ItemClick += HandleItemClick;

			UpdateItems(string.Empty);
			return view;
		}

		private void UpdateItems(string filter)
		{
			// Case-insensitive substring match on Name. Entries whose name is null never show, and
			// an empty filter keeps every other entry, since IndexOf of an empty string is 0.
			var items = itemProperties.FindAll(n => n.Name != null && n.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
			adapter = new RowAdapter<IItemProperty>(Activity, items, Resource.Layout.ActivityFragment_ListItem,
				(view, itemProperty) => view.FindViewById<TextView>(Resource.Id.ActivityFragment_ListItem_Text).Text = itemProperty.Name);
			listView.Adapter = adapter;
		}

		private void HandleSearchTextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateItems(e.Text.ToString());
		}

		private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < adapter.Count)
			{
				// Indexes the filtered adapter, not itemProperties, so the position matches what
				// is on screen.
				var itemProperty = adapter[e.Position];
				FragmentManager.PopBackStack();
				itemPropertySelected(itemProperty);
			}
		}

		private void HandleBackClick(object sender, EventArgs e)
		{
			FragmentManager.PopBackStack();
		}
	}
}
