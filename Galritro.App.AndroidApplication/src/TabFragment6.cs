/*
 * Shows the final step of a flow hosted by MenuActivity: a status text, a synchronize button, an
 * again button and Klaar. OnCreate registers the fragment as the host's TabFragment6 so the host
 * can set the text and the synchronize button's visibility; those setters do nothing until
 * OnCreateView has found the views. The synchronize and again buttons only raise events for
 * subscribers. Klaar closes the fragment and has the menu presenter refresh the inspection object
 * part.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The last step of the inspection flow: the inspection is saved; it can be synchronized now,
	/// another picture can be taken, or "Klaar" returns to the menu.
	/// </summary>
	public class TabFragment6 : Fragment
	{
		/// <summary>
		/// Kept across recreation through the saved instance state.
		/// </summary>
		public bool HasInspectionRights { get; set; }

		public event EventHandler OnSynchronizeInspection;
		public event EventHandler OnAgainInspection;

		private MenuActivity menuActivity;
		private LinearLayout indicatorContainer;
		private TextView mainText;
		private Button synchronizeButton;

		public TabFragment6 ()
		{
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// On recreation the saved value replaces whatever was set before OnCreate.
			if (savedInstanceState != null) {
				this.HasInspectionRights = savedInstanceState.GetBoolean ("HasInspectionRights", this.HasInspectionRights);
			}

			// The host is expected to be a MenuActivity; it supplies the again button's text and
			// the context for the indicator images, and it is reset when the fragment closes.
			this.menuActivity = this.Activity as MenuActivity;
			this.menuActivity.TabFragment6 = this;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.TabFragment6, container, false);

			this.mainText = view.FindViewById<TextView> (Resource.Id.tvSubmitted);
			this.synchronizeButton = view.FindViewById<Button> (Resource.Id.btnSynchronizeTab6);

			this.indicatorContainer = view.FindViewById<LinearLayout> (Resource.Id.indicator);
			this.SetIndicators ();

			// The null-conditional call makes a click without subscribers do nothing.
			this.synchronizeButton.Click += (sender, e) => this.OnSynchronizeInspection?.Invoke (this, e);
			Extensions.SetClick (Resource.Id.btnAgainInspection, view, (sender, e) => this.OnAgainInspection?.Invoke (this, e));
			Extensions.SetText (Resource.Id.btnAgainInspection, view, this.menuActivity.AgainButtonText);
			Extensions.SetClick (Resource.Id.btnKlaarTab6, view, this.HandleKlaarClicked);

			return view;
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			if (outState != null) {
				outState.PutBoolean ("HasInspectionRights", this.HasInspectionRights);
			}
		}

		public void SetSyncText (string text)
		{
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

		public void CloseTabFragment ()
		{
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.Remove (this);
			// Popping with a null name and the inclusive flag empties the whole back stack, not
			// just one entry.
			this.FragmentManager.PopBackStack (null, PopBackStackFlags.Inclusive);
			ft.Commit ();

			// The host then hides its overlay and enables its menu buttons again.
			this.menuActivity.OverlayVisible = false;
			this.menuActivity.EnableMenuButtons ();
		}

		private void SetIndicators ()
		{
			// Draws five dots and marks the last as current: i = 1 to 4 get the unselected
			// drawable, i = 5 gets the selected one.
			int numberOfIndicators = 5;
			this.indicatorContainer.RemoveAllViews ();

			for (int i = 1; i <= numberOfIndicators; i++) {
				int drawableResourceId = i == 5 ? Resource.Drawable.indicator_selected : Resource.Drawable.indicator_unselected;

				ImageView imageView = new ImageView (this.menuActivity);
				imageView.SetImageDrawable (this.Resources.GetDrawable (drawableResourceId));
				imageView.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent) {
					Gravity = global::Android.Views.GravityFlags.CenterVertical
				};

				this.indicatorContainer.AddView (imageView);
			}
		}

		private void HandleKlaarClicked (object sender, EventArgs e)
		{
			this.CloseTabFragment ();
			this.menuActivity.MenuPresenter.RefreshInspectionObjectPart ();
		}
	}
}
