/*
 * Fragment shown inside AddProjectActivity that lists the calculations of the customer whose id is
 * the host's ParentId. A tapped calculation sets both Project.Calculation and
 * Project.CalculationId and is named on the host's calculation button. Tapping an item or pressing
 * back removes the fragment and pops the back stack.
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
	/// Lets the user pick the quotation (calculation) of the customer for an "offerte" project in AddProjectActivity.
	/// </summary>
	public class CalculationSelectionFragment : Fragment
	{
		private AddProjectActivity addProjectActivity;

		private InspectionEntityValueAdapter adapter;

		public CalculationSelectionFragment()
		{
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The host must be an AddProjectActivity; every handler below reads and writes it
			// through this field.
			addProjectActivity = Activity as AddProjectActivity;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.CalculationSelection, container, false);
			var textView = view.FindViewById<TextView> (Resource.Id.tvCalculationSelectionAddProject);
			var listView = view.FindViewById<ListView> (Resource.Id.lvCalculationSelection);
			var backButton = view.FindViewById<Button> (Resource.Id.btnBackCalculationSelection);
			textView.Text = "Offerte selecteren";

			// Keeps only calculations whose CustomerId equals the host's ParentId. The cast lets
			// the shared entity adapter show them.
			var calculations = addProjectActivity.Presenter.GetPickerFieldValues<Calculation> ()
				.Where (calculation => calculation.CustomerId == addProjectActivity.ParentId).Cast<InspectionEntity> ().ToList ();
			adapter = new InspectionEntityValueAdapter (addProjectActivity, calculations);

			listView.Adapter = adapter;
			listView.ItemClick += HandleItemClick;
			backButton.Click += HandleBackClicked;
			return view;
		}

		void HandleItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Positions outside the adapter are ignored, so a click can't index past the list.
			if (e.Position >= 0 && e.Position < adapter.Count) {
				var calculation = adapter [e.Position] as Calculation;
				addProjectActivity.Project.Calculation = calculation;
				addProjectActivity.Project.CalculationId = calculation.InternalId;
				addProjectActivity.BtnCalculation.Text = string.Format ("Offerte - {0}", calculation.Name);
				Close ();
			}
		}

		void HandleBackClicked (object sender, EventArgs e)
		{
			Close ();
		}

		private void Close ()
		{
			var ft = FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (global::Android.Resource.Animation.FadeIn, global::Android.Resource.Animation.FadeOut);
			ft.Remove (this);
			FragmentManager.PopBackStack ();
			ft.Commit ();
		}
	}
}
