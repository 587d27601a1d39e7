using Android.Views;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// A time registration screen with one button on the right of the action bar (the Items menu): the subclass gives its
	/// title and what it does, the presenter shows or hides it. Home goes back.
	/// </summary>
	public abstract class RightBarButtonActivity : BaseFragmentActivity
	{
		private bool rightBarButtonEnabled;

		protected abstract string RightBarButtonTitle { get; }

		/// <summary>
		/// Hidden by default until EnableDisableRightBarButton(true) is called; subclasses may
		/// override this to add their own condition.
		/// </summary>
		protected virtual bool RightBarButtonVisible { get { return rightBarButtonEnabled; } }

		protected abstract void HandleRightBarButtonClick();

		public void EnableDisableRightBarButton(bool enabled)
		{
			rightBarButtonEnabled = enabled;
			// Setting the field alone does not change the bar; invalidating makes Android call
			// OnCreateOptionsMenu again, where the new visibility is applied.
			InvalidateOptionsMenu();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.Items, menu);

			var item = menu.FindItem(Resource.Id.Menu_Status_ButtonItem);
			item.SetTitle(RightBarButtonTitle);
			item.SetVisible(RightBarButtonVisible);

			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case global::Android.Resource.Id.Home:
					OnBackPressed();
					return true;
				case Resource.Id.Menu_Status_ButtonItem:
					HandleRightBarButtonClick();
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}
	}
}
