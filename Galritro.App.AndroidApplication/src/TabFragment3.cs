/*
 * Runs the third overlay step, which shows synchronisation status. Its buttons hand off to
 * subscribers of OnSynchronize, OnSkipSynchronization (labelled Klaar) and OnAgain. A
 * start-inspection button appears only with inspection rights. OnCreate registers the instance as
 * the activity's TabFragment3. Outside code updates the view through SetSyncText and
 * SetButtonSynchVisible, then moves on with Continue, which pushes a new TabFragment4, or
 * GoToMenu, which clears the back stack and gives the menu back.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	public class TabFragment3 : Fragment
	{
		public bool HasInspectionRights { get; set; }

		/// <summary>
		/// These events are attached to buttons in OnCreateView using their delegate at that
		/// moment, so subscribers must be added before the view is created.
		/// </summary>
		public event EventHandler OnSynchronize;
		public event EventHandler OnSkipSynchronization;
		public event EventHandler OnAgain;

		public event EventHandler StartInspection;

		private MenuActivity menuActivity;
		private LinearLayout indicatorContainer;
		private TextView mainText;
		private Button synchronizeButton;

		public TabFragment3 ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (savedInstanceState != null) {
				// Unlike the other steps, no default is passed here, so a bundle without the key
				// gives false.
				this.HasInspectionRights = savedInstanceState.GetBoolean ("HasInspectionRights");
			}

			// Als de user er op blijft klikken en er net op dat moment iets verdwijnt kan dit tot null reference exceptions leiden.
			this.menuActivity = this.Activity as MenuActivity;
			this.menuActivity.TabFragment3 = this;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.TabFragment3, container, false);

			Button button = view.FindViewById<Button> (Resource.Id.btnVerder);
			this.mainText = view.FindViewById<TextView> (Resource.Id.tvSubmitted);
			this.synchronizeButton = view.FindViewById<Button> (Resource.Id.btnSynchronizeTab3);
			this.synchronizeButton.Click += this.OnSynchronize;

			// The layout's Verder button is relabelled Klaar, and its click skips synchronisation
			// through OnSkipSynchronization.
			button.Text = "Klaar";	

			this.indicatorContainer = view.FindViewById<LinearLayout> (Resource.Id.indicator);
			this.SetIndicators ();

			Button startInspectionButton = view.FindViewById<Button> (Resource.Id.btnThree);
			startInspectionButton.Click += HandleStartInspectionClicked;

			TextView tvNotSubmittedText = view.FindViewById<TextView> (Resource.Id.tvNotSubmitted);

			// Gone, unlike Invisible, removes the button and its explanatory text from the layout
			// entirely when there are no inspection rights.
			if (this.HasInspectionRights) {
				startInspectionButton.Visibility = ViewStates.Visible;
				tvNotSubmittedText.Visibility = ViewStates.Visible;

			} else {
				startInspectionButton.Visibility = ViewStates.Gone;
				tvNotSubmittedText.Visibility = ViewStates.Gone;
			}

			button.Click += this.OnSkipSynchronization;

			// Wires btnOne to OnAgain and labels it with the activity's AgainButtonText, using the
			// Extensions helpers.
			Extensions.SetClick (Resource.Id.btnOne, view, this.OnAgain);
			Extensions.SetText (Resource.Id.btnOne, view, this.menuActivity.AgainButtonText);

			return view;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			if (outState == null) {
				return;
			}

			outState.PutBoolean ("HasInspectionRights", this.HasInspectionRights);
		}

		public void SetSyncText (string text)
		{
			// These setters do nothing until OnCreateView has found their views.
			if (this.mainText != null) {
				this.mainText.Text = text;
			}
		}

		public void SetButtonSynchVisible (bool visible)
		{
			if (this.synchronizeButton != null) {
				this.synchronizeButton.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public void Continue ()
		{
			// Each call creates a new step-four fragment, which registers itself on the activity
			// in its own OnCreate. Its HasInspectionRights is not set here.
			TabFragment4 tabFragment4 = new TabFragment4 ();

			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 
			ft.Replace (Resource.Id.fragment_container, tabFragment4);
			ft.AddToBackStack (null);
			ft.Commit ();
		}

		public void GoToMenu ()
		{
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.Remove (this);
			// Clears every back-stack entry, gives the overlay and menu buttons back, then
			// refreshes the object part so the menu reflects the current state.
			this.FragmentManager.PopBackStack (null, PopBackStackFlags.Inclusive);
			ft.Commit ();

			this.menuActivity.OverlayVisible = false;
			this.menuActivity.EnableMenuButtons ();

			this.menuActivity.MenuPresenter.RefreshInspectionObjectPart ();
		}

		private void SetIndicators ()
		{
			int numberOfIndicators = this.HasInspectionRights ? 5 : 3;
			this.indicatorContainer.RemoveAllViews ();

			for (int i = 1; i <= numberOfIndicators; i++) {
				// Highlights the third dot.
				int drawableResourceId = i == 3 ? Resource.Drawable.indicator_selected : Resource.Drawable.indicator_unselected;

				ImageView imageView = new ImageView (this.menuActivity);
				imageView.SetImageDrawable (this.Resources.GetDrawable (drawableResourceId));
				imageView.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent) {
					Gravity = global::Android.Views.GravityFlags.CenterVertical
				};

				this.indicatorContainer.AddView (imageView);
			}
		}
		
		private void HandleCancelClicked (object sender, EventArgs e)
		{
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (Resource.Animation.slide_in_left, Resource.Animation.slide_out_right_fast); 

			ft.Remove (this);

			TabFragment2 tabFragment2 = this.menuActivity.TabFragment2;
			ft.Replace (Resource.Id.fragment_container, tabFragment2);
			ft.AddToBackStack (null);

			ft.Commit ();
		}

		private void HandleStartInspectionClicked (object sender, EventArgs e)
		{
			// Clears the tracked inspection before the presenter starts selecting a new one.
			ActivityTracker.Inspection = null;
			this.menuActivity.MenuPresenter.ChangeSelectedInspection ();
		}
	}
}
