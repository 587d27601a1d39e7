/*
 * Lists the picker values for InspectionObjectType and writes the picked type into the
 * InspectionObject of the hosting AddInspectionObjectActivity, then removes itself. The values
 * come from the time registration presenter when the host is an
 * AddObjectForTimeRegistrationActivity, and from the host's own presenter otherwise. The host is
 * cast once in OnCreate, and both the adapter and the click handler rely on that reference.
 */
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
	/// Lets the user pick the object type of the object that AddInspectionObjectActivity (or its AddObjectForTimeRegistrationActivity) adds.
	/// </summary>
	public class ObjectTypeSelectionFragment : Fragment
	{
		private AddInspectionObjectActivity addInspectionObjectActivity;

		private InspectionEntityValueAdapter adapter;

		public ObjectTypeSelectionFragment()
		{
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Stored in OnCreate, before OnCreateView needs it for the adapter.
			addInspectionObjectActivity = Activity as AddInspectionObjectActivity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.ObjectTypeSelection, container, false);
			var textView = view.FindViewById<TextView> (Resource.Id.tvHeaderObjectTypeSelection);
			var listView = view.FindViewById<ListView> (Resource.Id.lvObjectTypeSelection);
			textView.Text = "Gebouwsoort selecteren";

			// While registering time the object types come from the time registration data.
			var addObjectForTimeRegistrationActivity = Activity as AddObjectForTimeRegistrationActivity;
			var objectTypes = addObjectForTimeRegistrationActivity != null
				? addObjectForTimeRegistrationActivity.TimeRegistrationPresenter.GetPickerFieldValues<InspectionObjectType> ()
				: addInspectionObjectActivity.Presenter.GetPickerFieldValues<InspectionObjectType> ();
			adapter = new InspectionEntityValueAdapter (addInspectionObjectActivity, objectTypes.Cast<InspectionEntity> ().ToList ());

			listView.Adapter = adapter;
			listView.ItemClick += HandleItemClick;
			return view;
		}

		void HandleItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Only positions inside the adapter are handled.
			if (e.Position >= 0 && e.Position < adapter.Count) {
				var objectType = adapter [e.Position] as InspectionObjectType;
				// The object gets the type itself, its InternalId and its name, and the host's
				// button shows the name, e.g. "Gebouwsoort - " followed by the type's Name.
				addInspectionObjectActivity.InspectionObject.ObjectType = objectType;
				addInspectionObjectActivity.InspectionObject.ObjectTypeId = objectType.InternalId;
				addInspectionObjectActivity.InspectionObject.ObjectTypeName = objectType.Name;
				addInspectionObjectActivity.BtnObjectTypeAddInspectionObject.Text = string.Format ("Gebouwsoort - {0}", objectType.Name);

				// Removes this fragment with a fade and pops one back stack entry, so a later Back
				// does not show the list again.
				var ft = FragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
				ft.Remove (this);
				FragmentManager.PopBackStack ();
				ft.Commit ();
			}
		}
	}
}
