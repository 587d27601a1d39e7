/*
 * Fills an adapter view with home menu buttons from a list of ActiveMenuButton values. Each button
 * gets an icon and label, and its click goes to a handler on the owning MenuActivity. IsEnabled
 * reads MenuActivity.MenuButtonsEnabled on every query, so the activity can switch all items on or
 * off at once. Row views are recycled: the click handler is attached once, when a view is
 * inflated, and the value it acts on is read from the view's Tag, which GetView rewrites on every
 * bind.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
    public class MenuButtonsAdapter : BaseAdapter<ActiveMenuButton>
    {
        /// <summary>
        /// Held as given; Count and the indexer read it directly.
        /// </summary>
        private List<ActiveMenuButton> activeMenuButtons;
        private MenuActivity context;

        public MenuButtonsAdapter(MenuActivity context, List<ActiveMenuButton> activeMenuButtons)
        {
            this.context = context;
            this.activeMenuButtons = activeMenuButtons;
        }

        public override int Count { get { return activeMenuButtons.Count; } }

        public override ActiveMenuButton this[int position] { get { return activeMenuButtons[position]; } }

        public override bool IsEnabled(int position)
        {
            // Gives the same answer for every position, so all items are enabled or none are.
            return context.MenuButtonsEnabled;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.MenuButton, parent, false);

                var button = view.FindViewById<Button>(Resource.Id.MenuButton_Button);
                // The handler reads view.Tag when the click happens instead of capturing the
                // position. A recycled view therefore fires the action of the item it currently
                // shows, not the first item it was bound to.
                button.Click += (sender, e) => OnItemClick(sender, e, (ActiveMenuButton)(int)view.Tag);
            }

            InitializeActiveMenuButton(view, activeMenuButtons[position]);
            // Stored as an int because Tag holds a Java object; the click handler casts it back to
            // ActiveMenuButton. For example, when a recycled view is rebound to Order, its tag is
            // replaced, so its next click calls OrderClicked.
            view.Tag = (int)activeMenuButtons[position];

            return view;
        }

        private void OnItemClick(object sender, System.EventArgs e, ActiveMenuButton activeMenuButton)
        {
            // Synchronize and BetweenSynchronize both go to SynchronizeClicked; a value without a
            // case does nothing on click.
            switch (activeMenuButton)
            {   
                case ActiveMenuButton.TakePhoto:
                    context.HandleTakePictureClicked(sender, e);
                    break;
                case ActiveMenuButton.SelectPicture:
                    context.HandleSelectPictureClicked(sender, e);
                    break;
                case ActiveMenuButton.Synchronize:
                    context.SynchronizeClicked(sender, e);
                    break;
                case ActiveMenuButton.BetweenSynchronize:
                    context.SynchronizeClicked(sender, e);
                    break;
                case ActiveMenuButton.Order:
                    context.OrderClicked(sender, e);
                    break;
                case ActiveMenuButton.ProductInformation:
                    context.ProductInformationClicked(sender, e);
                    break;
                case ActiveMenuButton.TimeRegistration:
                    context.HandleTimeRegistrationClicked(sender, e);
                    break;                  
            }
        }

        private void InitializeActiveMenuButton(View view, ActiveMenuButton activeMenuButton)
        {
            var button = view.FindViewById<Button>(Resource.Id.MenuButton_Button);
            var textView = view.FindViewById<TextView>(Resource.Id.MenuButton_TextView);

            // For a value without a case, the view keeps whatever icon and text it was last given.
            switch (activeMenuButton)
            {
                case ActiveMenuButton.TakePhoto:
                    // Arguments are left, top, right, bottom, so the icon sits above the button's
                    // content; 0 leaves a side empty.
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_photo, 0, 0);
                    textView.Text = "Foto maken";
                    break;
                case ActiveMenuButton.SelectPicture:
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_select, 0, 0);
                    textView.Text = "Foto kiezen";
                    break;
                case ActiveMenuButton.Synchronize:
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_synchronize, 0, 0);
                    textView.Text = "Synchroniseren";
                    break;
                case ActiveMenuButton.BetweenSynchronize:
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_between_synchronize, 0, 0);
                    textView.Text = "Synchroniseren";
                    break;
                case ActiveMenuButton.Order:
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_order, 0, 0);
                    textView.Text = "Materiaal bestellen";
                    break;
                case ActiveMenuButton.ProductInformation:
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_information, 0, 0);
                    textView.Text = "Productinformatie";
                    break;
                case ActiveMenuButton.TimeRegistration:
                    button.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.ic_home_time_sheet, 0, 0);
                    textView.Text = "Uren registreren";
                    break;
            }
        }
    }
}
