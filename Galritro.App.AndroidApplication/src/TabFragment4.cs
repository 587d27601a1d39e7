/*
 * Runs the fourth overlay step, which always shows five dots with the fourth highlighted. It
 * offers two choices: select an inspection through the MenuPresenter, or finish by cancelling with
 * false. OnCreate registers the instance as the activity's TabFragment4. GoToTab5 is the public
 * entry that pushes a new TabFragment5 with a back-stack entry. HasInspectionRights is saved and
 * restored but does not affect this step's dot count.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
	public class TabFragment4 : Fragment
	{
		private MenuActivity menuActivity;
		private LinearLayout indicatorContainer;

		public bool HasInspectionRights { get; set; }

		public TabFragment4 ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (savedInstanceState != null) {
				this.HasInspectionRights = savedInstanceState.GetBoolean ("HasInspectionRights", this.HasInspectionRights);
			}

			// Als de user er op blijft klikken en er net op dat moment iets verdwijnt kan dit tot null reference exceptions leiden.
			this.menuActivity = this.Activity as MenuActivity;
			// The activity keeps this reference so outside code can call GoToTab5 on the live
			// instance.
			this.menuActivity.TabFragment4 = this;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			if (outState != null) {
				outState.PutBoolean ("HasInspectionRights", this.HasInspectionRights);
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.TabFragment4, container, false);

			Button startInspectionButton = view.FindViewById<Button> (Resource.Id.btnThree);
			Button klaarButton = view.FindViewById<Button> (Resource.Id.btnFive);

			this.indicatorContainer = view.FindViewById<LinearLayout> (Resource.Id.indicator);
			this.SetIndicators ();

			startInspectionButton.Click += HandleStartInspectionClicked;
			klaarButton.Click += HandleKlaarClicked;

			return view;
		}

		private void SetIndicators ()
		{
			// Fixed at five dots regardless of HasInspectionRights.
			int numberOfIndicators = 5;
			this.indicatorContainer.RemoveAllViews ();

			for (int i = 1; i <= numberOfIndicators; i++) {
				int drawableResourceId = i == 4 ? Resource.Drawable.indicator_selected : Resource.Drawable.indicator_unselected;

				ImageView imageView = new ImageView (this.menuActivity);
				imageView.SetImageDrawable (this.Resources.GetDrawable (drawableResourceId));
				imageView.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent) {
					Gravity = global::Android.Views.GravityFlags.CenterVertical
				};

				this.indicatorContainer.AddView (imageView);
			}
		}

		private void HandleVerderClicked (object sender, EventArgs e)
		{
			TabFragment5 tabFragment5 = new TabFragment5 ();

			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 
			ft.Replace (Resource.Id.fragment_container, tabFragment5);
			ft.AddToBackStack (null);
			ft.Commit ();
		}

		public void GoToTab5 ()
		{
			// Each call creates a new fragment, and that fragment's OnCreate makes it the
			// activity's TabFragment5, so the activity always points at the newest one.
			TabFragment5 tabFragment5 = new TabFragment5 ();

			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 
			ft.Replace (Resource.Id.fragment_container, tabFragment5);
			ft.AddToBackStack (null);
			ft.Commit ();
		}

		private void HandleStartInspectionClicked (object sender, EventArgs e)
		{
			// Clears the tracked inspection before the presenter starts selecting a new one, as
			// step three does.
			ActivityTracker.Inspection = null;
			this.menuActivity.MenuPresenter.ChangeSelectedInspection ();
		}

		private void HandleKlaarClicked (object sender, EventArgs e)
		{
			// Finishing hands off to the presenter's CancelInspection with false; this fragment
			// does no navigation itself.
			this.menuActivity.MenuPresenter.CancelInspection (false);
		}
	}
}
