/*
 * Backs a list of activities with one on/off flag per row. GetView inflates or reuses a row,
 * stores the row's position in its Tag and colours it from that position's flag. A tap flips the
 * flag and recolours the row, and callers read the choices back by position through Active.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Model = Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The activities of one location in AddProjectActivity; tapping a row switches the activity on or off.
	/// </summary>
	public class ActivityAtLocationAdapter : BaseAdapter<Model.Activity>
	{
		List<Model.Activity> activities;
		BaseFragmentActivity context;
		/// <summary>
		/// One flag per activity, indexed by position, all false at start; it is sized from the
		/// list's count at construction, so a longer list later would index past it.
		/// </summary>
		bool[] active;

		public ActivityAtLocationAdapter(BaseFragmentActivity context, List<Model.Activity> activities)
			: base()
		{
			this.activities = activities;
			this.context = context;
			this.active = new bool[activities.Count];
		}

		public bool Active(int position)
		{
			return active[position];
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override Model.Activity this[int position]
		{
			get { return activities[position]; }
		}

		public override int Count
		{
			get { return activities.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.ActivitySwitch, parent, false);
				// The handler is attached only when a row is first inflated, and recycled rows
				// keep it, so the handler reads the position from Tag instead of capturing it.
				view.FindViewById(Resource.Id.llActivitySwitch).Click += HandleRowClick;
			}

			var row = view.FindViewById(Resource.Id.llActivitySwitch);
			// Tag is rewritten on every bind because a recycled row may now stand for another
			// position.
			row.Tag = position;
			ShowState(row);
			view.FindViewById<TextView>(Resource.Id.tvActivity).Text = activities[position].DisplayName;
			return view;
		}

		private void HandleRowClick(object sender, EventArgs e)
		{
			var row = (View)sender;
			active[(int)row.Tag] = !active[(int)row.Tag];
			ShowState(row);
		}

		private void ShowState(View row)
		{
			row.SetBackgroundColor(context.Resources.GetColor(active[(int)row.Tag] ? Resource.Color.light_orange : Resource.Color.white));
		}
	}
}
