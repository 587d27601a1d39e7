/*
 * List adapter that shows each order as one text row labelled with the date it was last changed;
 * it reads straight from the list it was given and uses the row position as the item id.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
    public class OpenOrdersAdapter : BaseAdapter<Order>
    {
        private List<Order> orders;
        private BaseFragmentActivity context;

        public OpenOrdersAdapter(BaseFragmentActivity context, List<Order> orders)
        {
            this.orders = orders;
            this.context = context;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Order this[int position]
        {
            get
            {
                return orders[position];
            }
        }

        public override int Count
        {
            get
            {
                return orders.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // A recycled row is reused as it is; only a new one is inflated, with no parent root.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.ListItemLayout, null);
            }

            var order = orders[position];
            // Day and month are zero-padded to two digits and the year has four, separated by
            // dashes.
            view.FindViewById<TextView>(Resource.Id.TextView).Text = string.Format("Bestelling - {0}", order.TimestampLastChanged.ToString("dd-MM-yyyy"));

            return view;
        }
    }
}
