using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The list of values of one inspection entity type that ObjectSelectionActivity shows; the add button opens the matching Add activity.
	/// </summary>
	public class ListItemSelectionFragmentOld : Fragment
	{
		private ObjectSelectionActivity objectSelectionActivity;
		private InspectionEntityValueAdapter adapter;
		private Type inspectionEntityType;
		private string title;
		private bool enabledAddButton;
		private InspectionEntity parent;
		private View view;

		public ListItemSelectionFragmentOld(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle, InspectionEntity parent)
		{
			this.inspectionEntityType = inspectionEntityType;
			this.title = title;
			this.enabledAddButton = enableAddButton;
			this.parent = parent;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			objectSelectionActivity = Activity as ObjectSelectionActivity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.ListItemSelectionOld, container, false);

			ListView listView = view.FindViewById<ListView>(Resource.Id.ListView);
			TextView titleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
			Button addButton = view.FindViewById<Button>(Resource.Id.AddButton);
			Button backButton = view.FindViewById<Button>(Resource.Id.BackButton);
			EditText searchTextView = view.FindViewById<EditText>(Resource.Id.SearchTextView);

			searchTextView.TextChanged += (object sender, TextChangedEventArgs e) =>
			{
				UpdateItems((e.Text != null && e.Text.Any()) ? e.Text.ToString() : null);
			};

			addButton.Enabled = enabledAddButton;
			addButton.SetTextColor(Resources.GetColor(enabledAddButton ? Resource.Color.add_button : Resource.Color.add_button_disabled));

			titleTextView.Text = title;

			listView.ItemClick += HandleItemClick;
			addButton.Click += HandleAddClick;
			backButton.Click += HandleBackClick;

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			UpdateItems();
		}

		private void UpdateItems(string filter = null)
		{
			ListView listView = view.FindViewById<ListView>(Resource.Id.ListView);
			var items = objectSelectionActivity.DataRetrievalDelegate(inspectionEntityType, parent, filter).ToList();
			adapter = new InspectionEntityValueAdapter(objectSelectionActivity, items);
			listView.Adapter = adapter;
		}

		private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < adapter.Count)
			{
				objectSelectionActivity.ObjectSelectionPresenter.OnInspectionEntityValueSelected(adapter[e.Position]);

				HandleBackClick(sender, e);
			}
		}

		private void HandleAddClick(object sender, EventArgs e)
		{
			if (parent == null && (inspectionEntityType == typeof(Project) || inspectionEntityType == typeof(InspectionObject)))
			{
				objectSelectionActivity.ShowErrorDialog("Fout", inspectionEntityType == typeof(Project)
					? "Selecteer bij een nieuw project eerst een klant."
					: "Selecteer bij een nieuw object eerst een klant en dan een project.");
				return;
			}

			Type addActivityType = GetAddActivityType();

			if (addActivityType != null)
			{
				var intent = new Intent(objectSelectionActivity, addActivityType);

				if (parent != null)
				{
					intent.PutExtra("guid", parent.InternalId.ToString());
				}

				StartActivity(intent);
			}
		}

		private void HandleBackClick(object sender, EventArgs e)
		{
			objectSelectionActivity.ToFragment = false;
			objectSelectionActivity.InvalidateOptionsMenu();

			FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
			transaction.SetCustomAnimations(global::Android.Resource.Animator.FadeIn, global::Android.Resource.Animator.FadeOut);
			transaction.Remove(this);
			this.FragmentManager.PopBackStack();
			transaction.Commit();
		}

		private Type GetAddActivityType()
		{
			if (inspectionEntityType == typeof(Customer))
				return typeof(AddCustomerActivity);
			if (inspectionEntityType == typeof(Project))
				return typeof(AddProjectActivity);
			if (inspectionEntityType == typeof(InspectionObject))
				return typeof(AddInspectionObjectActivity);
			if (inspectionEntityType == typeof(InspectionObjectPart))
				return typeof(AddInspectionObjectPartActivity);
			return null;
		}
	}
}
