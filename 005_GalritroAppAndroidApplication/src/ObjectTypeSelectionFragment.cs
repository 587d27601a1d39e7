using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Lets the user pick the object type of the object that AddInspectionObjectActivity or AddObjectForTimeRegistrationActivity adds.
	/// </summary>
	public class ObjectTypeSelectionFragment : Fragment
	{
		private AddInspectionObjectActivity addInspectionObjectActivity;

		private AddObjectForTimeRegistrationActivity addObjectForTimeRegistrationActivity;

		private InspectionEntityValueAdapter adapter;

		public ObjectTypeSelectionFragment()
		{
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			addInspectionObjectActivity = Activity as AddInspectionObjectActivity;
			addObjectForTimeRegistrationActivity = Activity as AddObjectForTimeRegistrationActivity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.ObjectTypeSelection, container, false);
			var textView = view.FindViewById<TextView> (Resource.Id.tvHeaderObjectTypeSelection);
			var listView = view.FindViewById<ListView> (Resource.Id.lvObjectTypeSelection);
			textView.Text = "Gebouwsoort selecteren";

			if (addInspectionObjectActivity != null) {
				var objectTypes = addInspectionObjectActivity.Presenter.GetPickerFieldValues<InspectionObjectType> ().Cast<InspectionEntity> ().ToList ();
				adapter = new InspectionEntityValueAdapter (addInspectionObjectActivity, objectTypes);
			} else if (addObjectForTimeRegistrationActivity != null) {
				var objectTypes = addObjectForTimeRegistrationActivity.Presenter.GetPickerFieldValues<InspectionObjectType> ().Cast<InspectionEntity> ().ToList ();
				adapter = new InspectionEntityValueAdapter (addObjectForTimeRegistrationActivity, objectTypes);
			}

			listView.Adapter = adapter;
			listView.ItemClick += HandleItemClick;
			return view;
		}

		void HandleItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			if (e.Position >= 0 && e.Position < adapter.Count) {
				var objectType = adapter [e.Position] as InspectionObjectType;
				if (addInspectionObjectActivity != null) {
					addInspectionObjectActivity.InspectionObject.ObjectType = objectType;
					addInspectionObjectActivity.InspectionObject.ObjectTypeId = objectType.InternalId;
					addInspectionObjectActivity.BtnObjectTypeAddInspectionObject.Text = string.Format ("Gebouwsoort - {0}", objectType.Name);
				} else if (addObjectForTimeRegistrationActivity != null) {
					addObjectForTimeRegistrationActivity.InspectionObject.ObjectType = objectType;
					addObjectForTimeRegistrationActivity.InspectionObject.ObjectTypeId = objectType.InternalId;
					addObjectForTimeRegistrationActivity.BtnObjectTypeAddInspectionObject.Text = string.Format ("Gebouwsoort - {0}", objectType.Name);
				}

				var ft = FragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
				ft.Remove (this);
				FragmentManager.PopBackStack ();
				ft.Commit ();
			}
		}
	}
}
