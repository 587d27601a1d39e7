/*
 * Runs the fifth overlay step. It shows the inspection chosen so far, with its defect and optional
 * cause and development stage, plus a score. Its buttons attach through OnAttachInspection, change
 * the selection, or cancel. Outside code sets the inspection and score properties, and the view
 * reads them in OnCreateView and again in OnResume, so values set while the step was hidden still
 * appear. Continue has the activity prepare TabFragment6, pushes it, and clears
 * ActivityTracker.Inspection.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	public class TabFragment5 : Fragment
	{
		/// <summary>
		/// The event is added to the upload button's Click in OnCreateView by its current delegate,
		/// so it must be subscribed before then.
		/// </summary>
		public event EventHandler OnAttachInspection;

		/// <summary>
		/// Neither inspection nor score is written to the saved bundle, so after recreation they
		/// are null until outside code sets them again.
		/// </summary>
		public Inspection inspection {
			get;
			set;
		}

		public string score {
			get;
			set;
		}

		public bool HasInspectionRights { get; set; }
		
		private MenuActivity menuActivity;
		private LinearLayout indicatorContainer;
		private TextView inspectionText;

		public TabFragment5 ()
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
			// The activity keeps this reference so outside code can set inspection and score and
			// call Continue on the live instance.
			this.menuActivity.TabFragment5 = this;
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
			View view = inflater.Inflate (Resource.Layout.TabFragment5, container, false);

			Button btnCameraUpload = view.FindViewById<Button> (Resource.Id.btnCameraUpload);
			Button btnViewWijzigen = view.FindViewById<Button> (Resource.Id.buttonWijzigen);
			Button btnViewCancel = view.FindViewById<Button> (Resource.Id.btnViewAnnuleren);

			this.inspectionText = view.FindViewById<TextView> (Resource.Id.tvInspectionSet); 

			this.indicatorContainer = view.FindViewById<LinearLayout> (Resource.Id.indicator);
			this.SetIndicators ();

			var tvScore = view.FindViewById<TextView> (Resource.Id.tvScoreWaarde);
			tvScore.Text = this.score;

			btnCameraUpload.Click += this.OnAttachInspection;
			btnViewWijzigen.Click += this.HandleWijzigenClicked;
			btnViewCancel.Click += this.HandleCancelClicked;

			return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// Re-reads the score and inspection here because they may have changed while another
			// screen was in front.
			this.View.FindViewById<TextView> (Resource.Id.tvScoreWaarde).Text = this.score;
			this.SetInspectionText ();
		}

		public void Continue ()
		{
			// Must run before TabFragment6 is read on the activity below, because the activity
			// prepares that instance here.
			this.menuActivity.InitTabFragment6 ();

			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 
			ft.Replace (Resource.Id.fragment_container, this.menuActivity.TabFragment6);
			ft.AddToBackStack (null);
			ft.Commit ();

			// The tracked inspection is cleared once the move to step six has been committed.
			ActivityTracker.Inspection = null;
		}

		private void SetInspectionText ()
		{
			if (this.inspection != null) {
				// The defect is always printed; cause and development stage each go on their own
				// line only when present. For example, a defect "X" with a cause "Y" and no stage
				// gives "Gebrek: X\nOorzaak: Y".
				this.inspectionText.Text = string.Format ("Gebrek: {0}", inspection.Defect.DisplayName);

				if (this.inspection.Cause != null) {
					this.inspectionText.Text += string.Format ("\nOorzaak: {0}", inspection.Cause.DisplayName);
				}

				if (this.inspection.DevelopmentStage != null) {
					this.inspectionText.Text += string.Format ("\nFase: {0}", inspection.DevelopmentStage.DisplayName);
				}

			} else {
				this.inspectionText.Text = "Geen gebrek geselecteerd";
			}
		}

		private void SetIndicators ()
		{
			int numberOfIndicators = 5;
			this.indicatorContainer.RemoveAllViews ();

			for (int i = 1; i <= numberOfIndicators; i++) {
				// Highlights the fourth dot, as step four does, and adds right gravity to each
				// dot.
				int drawableResourceId = i == 4 ? Resource.Drawable.indicator_selected : Resource.Drawable.indicator_unselected;

				ImageView imageView = new ImageView (this.menuActivity);
				imageView.SetImageDrawable (this.Resources.GetDrawable (drawableResourceId));
				imageView.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent) {
					Gravity = global::Android.Views.GravityFlags.Right | global::Android.Views.GravityFlags.CenterVertical
				};

				this.indicatorContainer.AddView (imageView);
			}
		}

		private void HandleWijzigenClicked (object sender, EventArgs e)
		{
			// Commits a transaction that has no fragment operations, only a back-stack entry, then
			// hands the change of inspection to the presenter.
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.AddToBackStack (null);
			ft.Commit ();

			this.menuActivity.MenuPresenter.ChangeSelectedInspection ();
		}
		
		private void HandleCancelClicked (object sender, EventArgs e)
		{
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.Remove (this);
			// Pops every back-stack entry, cancels the inspection through the presenter, hides the
			// overlay and gives the menu buttons back.
			this.FragmentManager.PopBackStack (null, PopBackStackFlags.Inclusive);
			ft.Commit ();

			MenuActivity menuActivity = this.Activity as MenuActivity;
			menuActivity.MenuPresenter.CancelInspection (false);
			menuActivity.OverlayVisible = false;
			this.menuActivity.EnableMenuButtons ();
		}
	}
}
