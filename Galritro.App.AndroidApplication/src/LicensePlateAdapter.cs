/*
 * Supplies a ListView with one text row per LicensePlate, showing its Name. Assigning
 * LicensePlates replaces the backing list and calls NotifyDataSetChanged, so the list redraws. The
 * selection fragment reads the same property to map a tapped position back to a plate.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;
using Java.Lang;

namespace Galritro.App.AndroidApplication
{
    public class LicensePlateAdapter : BaseAdapter
    {
        Context context;
        /// <summary>
        /// Starts empty, so Count is 0 until the first assignment.
        /// </summary>
        List<LicensePlate> licensePlates = new List<LicensePlate>();

        public LicensePlateAdapter(Context context)
            : base()
        {
            this.context = context;
        }

        public List<LicensePlate> LicensePlates
        {
            get
            {
                return licensePlates;
            }

            set
            {
                licensePlates = value;
                // Without this call the ListView would keep showing the old rows and count.
                NotifyDataSetChanged();
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
                convertView = LayoutInflater.From(context).Inflate(Resource.Layout.ActivityFragment_ListItem, parent, false);

            var tv = convertView.FindViewById<TextView>(Resource.Id.ActivityFragment_ListItem_Text);
            tv.Text = licensePlates[position].Name;

            return convertView;
        }

        public override int Count
        {
            get
            {
                return licensePlates.Count;
            }
        }
    }
}
