/*
 * Runs the second overlay step. It shows the selected inspection object part as an indented path
 * from root to leaf and lets the user change it, continue, or go back to step one. OnCreate
 * registers the instance as the activity's TabFragment2, which is the instance TabFragment1
 * navigates to. OnResume asks the MenuPresenter to refresh the object part. ShowObjectPath,
 * SetButtonVerderEnabled and Continue are public entry points driven from outside, and the Verder
 * button forwards to OnAttachPicture subscribers instead of navigating itself.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	public class TabFragment2 : Fragment
	{
		public bool HasInspectionRights { get; set; }

		/// <summary>
		/// The event's delegate is added to the button's Click in OnCreateView, so only handlers
		/// subscribed before that point reach the button.
		/// </summary>
		public event EventHandler OnAttachPicture;

		private MenuActivity menuActivity;

		private TextView tvObjectPart;

		private LinearLayout layoutObjectPartPath;

		private Button btnVerder;
		private Button btnWijzigen;

		private LinearLayout indicatorContainer;
		
		public TabFragment2 ()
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
			// The activity keeps this reference so that other steps and outside callers reach the
			// live instance.
			this.menuActivity.TabFragment2 = this;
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
			View view = inflater.Inflate (Resource.Layout.TabFragment2, container, false);

			this.btnVerder = view.FindViewById<Button> (Resource.Id.btnVerder);
			this.btnWijzigen = view.FindViewById<Button> (Resource.Id.buttonWijzigenObjectPart);
			Button btnAnnuleren = view.FindViewById<Button> (Resource.Id.btnAnnuleren);

			this.indicatorContainer = view.FindViewById<LinearLayout> (Resource.Id.indicator);
			this.SetIndicators ();

			this.tvObjectPart = view.FindViewById<TextView> (Resource.Id.tvObjectPart);
			this.layoutObjectPartPath = view.FindViewById<LinearLayout> (Resource.Id.layoutObjectPartPath);

			this.menuActivity.OverlayVisible = true;
			this.menuActivity.DisableMenuButtons ();

			this.btnVerder.Click += this.OnAttachPicture;
			this.btnWijzigen.Click += HandleWijzigenClicked;
			btnAnnuleren.Click += HandleCancelClicked;

			return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();

			// Refreshes every time the step comes back to the front, for example after returning
			// from changing the object part.
			this.menuActivity.MenuPresenter.RefreshInspectionObjectPart ();
		}

		public void SetButtonVerderEnabled (bool enabled)
		{
			// The null checks are needed because this can be called before OnCreateView has found
			// the buttons. Invisible, unlike Gone, keeps the button's space in the layout.
			if (this.btnVerder != null) {
				this.btnVerder.Enabled = enabled;
				this.btnVerder.Visibility = enabled ? ViewStates.Visible : ViewStates.Invisible;
			}

			// The Wijzigen button turns white only on enabling; disabling leaves its colour as it
			// was.
			if (enabled && this.btnWijzigen != null) {
				this.btnWijzigen.SetBackgroundColor (this.Resources.GetColor (Resource.Color.wit));
			}
		}

		public void Continue ()
		{
			// This is the instance that TabFragment3.OnCreate registers on the activity.
			TabFragment3 tabFragment3 = this.menuActivity.TabFragment3;

			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (Resource.Animation.slide_in_right, Resource.Animation.slide_out_right); 
			ft.Replace (Resource.Id.fragment_container, tabFragment3);
			ft.AddToBackStack (null);
			ft.Commit ();
		}

		public void ShowObjectPath (InspectionObjectPart inspectionObjectPart)
		{
			if (this.menuActivity != null) {
				// When a part is given, the placeholder text is hidden and shrunk to zero height
				// and the old path is cleared. When the part is null, the placeholder shows and
				// the loop below adds nothing.
				if (inspectionObjectPart != null) {
					this.tvObjectPart.Visibility = ViewStates.Invisible;
					this.tvObjectPart.SetHeight (0);

					this.layoutObjectPartPath.RemoveAllViews ();

				} else {
					this.tvObjectPart.Visibility = ViewStates.Visible;
				}

				// Follows Parent links upward and inserts each entity at the front, so the list
				// runs from root to leaf. For example, leaf C under B under A gives [A, B, C],
				// shown as "A", then "> B" padded 10 px, then "> C" padded 20 px.
				List<InspectionEntity> inspectionEntities = new List<InspectionEntity> ();
				InspectionEntity currentEntity = inspectionObjectPart;

				while (currentEntity != null) {
					inspectionEntities.Insert (0, currentEntity);
					currentEntity = currentEntity.Parent;
				}

				for (int i = 0; i < inspectionEntities.Count; i++) {
					TextView textView = new TextView (this.menuActivity);
					textView.TextSize = 16;
					textView.SetPadding (i * 10, 0, 0, 0);
					textView.Text = i == 0 ? inspectionEntities [i].DisplayName : "> " + inspectionEntities [i].DisplayName;

					this.layoutObjectPartPath.AddView (textView);
				}
			}
		}

		private void SetIndicators ()
		{
			int numberOfIndicators = this.HasInspectionRights ? 5 : 3;
			this.indicatorContainer.RemoveAllViews ();

			for (int i = 1; i <= numberOfIndicators; i++) {
				// Highlights the second dot; the count follows HasInspectionRights as in step one.
				int drawableResourceId = i == 2 ? Resource.Drawable.indicator_selected : Resource.Drawable.indicator_unselected;

				ImageView imageView = new ImageView (this.menuActivity);
				imageView.SetImageDrawable (this.Resources.GetDrawable (drawableResourceId));
				imageView.LayoutParameters = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent) {
					Gravity = global::Android.Views.GravityFlags.CenterVertical
				};

				this.indicatorContainer.AddView (imageView);
			}
		}

		private void HandleWijzigenClicked (object sender, EventArgs e)
		{
			this.menuActivity.MenuPresenter.ChangeSelectedInspectionObjectPart ();
		}
		
		private void HandleCancelClicked (object sender, EventArgs e)
		{
			FragmentTransaction ft = this.FragmentManager.BeginTransaction ();
			// Going back slides in from the left. It shows the activity's TabFragment1 in the
			// container and adds a back-stack entry for that switch.
			ft.SetCustomAnimations (Resource.Animation.slide_in_left, Resource.Animation.slide_out_right_fast); 

			ft.Remove (this);

			TabFragment1 tabFragment1 = this.menuActivity.TabFragment1;
			ft.Replace (Resource.Id.fragment_container, tabFragment1);
			ft.AddToBackStack (null);

			ft.Commit ();
		}
	}
}
