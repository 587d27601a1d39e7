/*
 * Backs both the activity and the location selection lists with one text row per InspectionEntity,
 * showing its DisplayName. Setting List replaces the data and calls NotifyDataSetChanged. Both
 * fragments also index List by click position to find the chosen entity, so the rows and the
 * lookup share one source.
 */
using System;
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
    public class SelectInspectionObjectAdapter : BaseAdapter
    {
        Context context;
        /// <summary>
        /// Starts empty, so Count is 0 until the presenter supplies data.
        /// </summary>
        List<InspectionEntity> list = new List<InspectionEntity>();

        public SelectInspectionObjectAdapter(Context context)
            : base()
        {
            this.context = context;
        }
        public List<InspectionEntity> List
        {
            get
            {
                return list;
            }

            set
            {
                list = value;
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
            tv.Text = list[position].DisplayName;
    
            return convertView;
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }
    }
}
