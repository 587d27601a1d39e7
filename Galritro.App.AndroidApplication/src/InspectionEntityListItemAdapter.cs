/*
 * Adapts the presenter's field rows to the inspection form's ListView. Each row shows the item's
 * Label and, when a value is selected, that value's DisplayName. The Enabled flag picks black text
 * with a visible edit icon or gray text with a hidden icon. Row ids are just positions, and the
 * list is held by reference, so count and content follow whatever the caller does to that list.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Presentation;
using System.Collections.Generic;
namespace Galritro.App.AndroidApplication
{
    public class InspectionEntityListItemAdapter : BaseAdapter<InspectionEntityListItem>
    {
        List<InspectionEntityListItem> inspectionEntityListItems;
        BaseFragmentActivity context;

        private Shared.Model.InspectionEntity parent;

        /// <summary>
        /// The context is used to inflate rows and to read colour resources.
        /// </summary>
        public InspectionEntityListItemAdapter(BaseFragmentActivity context, List<InspectionEntityListItem> inspectionEntityItems)
            : base()
        {
            this.inspectionEntityListItems = inspectionEntityItems;
            this.context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override InspectionEntityListItem this[int position]
        {
            get { return inspectionEntityListItems[position]; }
        }

        public override int Count
        {
            get { return inspectionEntityListItems.Count; }
        }

        /// <summary>
        /// Reuses convertView when Android supplies one and inflates a row only when it doesn't, so
        /// every visible property is set again on each call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.InspectionListItem, null);
            }
            var item = inspectionEntityListItems[position];
            var tvLabel = view.FindViewById<TextView>(Resource.Id.tvLabelInspectionListItem);
            var tvValue = view.FindViewById<TextView>(Resource.Id.tvValueInspectionListItem);
            var editButton = view.FindViewById<ImageView>(Resource.Id.ivEditInspectionListItem);
            tvLabel.Text = item.Label;
            // An item without a selected value shows an empty string rather than stale text from a
            // recycled row.
            tvValue.Text = item.SelectedValue != null ? item.SelectedValue.DisplayName : string.Empty;
            // Text colour and icon visibility are switched together, so a disabled field reads
            // gray and offers no edit icon.
            if (item.Enabled == true)
            {
                tvLabel.SetTextColor(context.Resources.GetColor(Resource.Color.black_font));
                tvValue.SetTextColor(context.Resources.GetColor(Resource.Color.black_font));
                editButton.Visibility = ViewStates.Visible;
            }
            else if (item.Enabled == false)
            {
                tvLabel.SetTextColor(context.Resources.GetColor(Resource.Color.gray_font));
                tvValue.SetTextColor(context.Resources.GetColor(Resource.Color.gray_font));
                editButton.Visibility = ViewStates.Invisible;
            }
            return view;
        }
    }
}
