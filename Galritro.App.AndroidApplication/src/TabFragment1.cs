/*
 * Runs the first step of a step-by-step overlay shown over MenuActivity. It shows an image loaded
 * from the activity's FilePath, a row of step dots with the first one highlighted, and buttons to
 * continue or cancel. Creating the view turns the overlay on and disables the activity's menu
 * buttons. Verder swaps in the activity's TabFragment2 and keeps a back-stack entry, while cancel
 * pops the whole back stack and gives the menu back. HasInspectionRights is kept across recreation
 * through the saved bundle, and it sets how many steps are shown.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
	public class TabFragment1 : Fragment
	{
		/// <summary>
		/// The activity is looked up on every access, so this is null whenever the fragment is
		/// detached.
		/// </summary>
		private MenuActivity menuActivity {
			get {
				return this.Activity as MenuActivity;
			}
		}

		private LinearLayout indicatorContainer;

		public bool HasInspectionRights { get; set; }

		public TabFragment1 ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			if (savedInstanceState != null) {
				// The current value is passed as the default, so a bundle without the key leaves
				// the property as it was.
				this.HasInspectionRights = savedInstanceState.GetBoolean ("HasInspectionRights", this.HasInspectionRights);
			}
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
			View view = inflater.Inflate (Resource.Layout.TabFragment1, container, false);

			Button button = view.FindViewById<Button> (Resource.Id.btnVerder);
			Button cancelButton = view.FindViewById<Button> (Resource.Id.btnAnnuleren);

			ImageView single_img = view.FindViewById<ImageView> (Resource.Id.single_img);

			this.indicatorContainer = view.FindViewById<LinearLayout> (Resource.Id.indicator);
			this.SetIndicators ();

			this.menuActivity.OverlayVisible = true;
			this.menuActivity.DisableMenuButtons ();

			DisplayImageInImageView (single_img);

			button.Click += HandleVerderClicked;
			cancelButton.Click += HandleCancelClicked;

			return view;
		}

		private void SetIndicators ()
		{
			// Shows five steps with inspection rights and three without; for example, false gives
			// three dots with the first selected. The container is emptied first so repeated calls
			// don't stack extra dots.
			int numberOfIndicators = this.HasInspectionRights ? 5 : 3;
			this.indicatorContainer.RemoveAllViews ();

			for (int i = 1; i <= numberOfIndicators; i++) {
				int drawableResourceId = i == 1 ? Resource.Drawable.indicator_selected : Resource.Drawable.indicator_unselected;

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
			TabFragment2 tabFragment2 = this.menuActivity.TabFragment2;

			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();

			ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 

			ft.Replace (Resource.Id.fragment_container, tabFragment2);
			// The back-stack entry lets Back return from step two to this step.
			ft.AddToBackStack (null);
			ft.Commit ();
		}

		private void HandleCancelClicked (object sender, EventArgs e)
		{
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.Remove (this);
			// Popping inclusively with a null name removes every back-stack entry, which returns
			// to the state before the overlay's first step.
			this.FragmentManager.PopBackStack (null, PopBackStackFlags.Inclusive);
			ft.Commit ();

			this.menuActivity.OverlayVisible = false;
			this.menuActivity.EnableMenuButtons ();
		}

		public void DisplayImageInImageView (ImageView imageView)
		{
			// Before layout, Height is 0, which is the case when this is called from OnCreateView,
			// so the target height falls back to 200 px. The width is the full screen width in
			// pixels.
			int targetHeight = imageView.Height == 0 ? 200 : imageView.Height;
			int targetWidth = this.Resources.DisplayMetrics.WidthPixels;

			// The bitmap wrapper is disposed as soon as SetImageBitmap returns.
			using (var bmp = BitmapHelpers.LoadAndResizeBitmap (this.menuActivity.FilePath, targetWidth, targetHeight)) {
				imageView.SetImageBitmap (bmp);
			}
		}
	}
}
