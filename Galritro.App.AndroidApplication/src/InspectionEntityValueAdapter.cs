/*
 * Adapts a list of InspectionEntity values to a selection ListView, one label per row with an
 * optional edit button. A null entry stands for the empty choice: it shows emptyItemText and hides
 * the button. The edit button carries its row position in Tag, and clicking it packs the row's ids
 * and names, plus the parent's name, into an Intent for AddCauseActivity. The three constructors
 * serve callers that need edit buttons and an empty label, edit buttons only, or a plain list.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Preferences;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	public class InspectionEntityValueAdapter : BaseAdapter<InspectionEntity>
	{
		List<InspectionEntity> inspectionEntityItems;
		BaseFragmentActivity context;
		/// <summary>
		/// False unless one of the two longer constructors sets it, which keeps edit buttons
		/// disabled for plain lists.
		/// </summary>
		private bool enableEditButton;
		/// <summary>
		/// Needed by HandleButtonClick for the parent name; only the two longer constructors set
		/// it.
		/// </summary>
		private InspectionEntity parent;
		private bool addEmptyItem;
		private string emptyItemText;

		/// <summary>
		/// Full form, used by InspectionSelectionFragment, which may also put a null row first for
		/// the empty choice.
		/// </summary>
		public InspectionEntityValueAdapter(BaseFragmentActivity context, List<InspectionEntity> inspectionEntityItems, bool enableEditButton, InspectionEntity parent, string emptyItemTitle) : base()
		{
			this.inspectionEntityItems = inspectionEntityItems;
			this.context = context;
			this.enableEditButton = enableEditButton;
			this.parent = parent;
			this.emptyItemText = emptyItemTitle;
		}

		public InspectionEntityValueAdapter(BaseFragmentActivity context, List<InspectionEntity> inspectionEntityItems, bool enableEditButton, InspectionEntity parent) : base()
		{
			this.inspectionEntityItems = inspectionEntityItems;
			this.context = context;
			this.enableEditButton = enableEditButton;
			this.parent = parent;
		}

		/// <summary>
		/// Plain list, as used for organisations: no edit buttons, no parent, no empty label.
		/// </summary>
		public InspectionEntityValueAdapter(BaseFragmentActivity context, List<InspectionEntity> inspectionEntityItems) : base()
		{
			this.inspectionEntityItems = inspectionEntityItems;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override InspectionEntity this[int position]
		{
			get { return inspectionEntityItems[position]; }
		}

		public override int Count
		{
			get { return inspectionEntityItems.Count; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            var view = convertView;
            if (view == null)
            {
                // Inflating against the parent with attachToRoot false keeps the row's XML layout
                // parameters without adding the row to the list itself.
                view = context.LayoutInflater.Inflate(Resource.Layout.InspectionListItemValue, parent, false);
            }

			// Layouts without the edit button return null here, so every button step is guarded.
			var editButton = view.FindViewById<Button> (Resource.Id.btnEditInspectionListItemValue);
			if (editButton != null) {
				editButton.Enabled = enableEditButton;
				// An enabled button is made visible. A disabled one keeps its current visibility
				// unless the row is the empty choice.
				if (editButton.Enabled) {
					editButton.Visibility = ViewStates.Visible;
				}
				// The position travels in Tag. Removing the handler before adding it keeps a
				// recycled row from firing it twice.
				editButton.Tag = position;
				editButton.Click -= HandleButtonClick;
				editButton.Click += HandleButtonClick;
			}
			var inspectionEntityListItemValue = inspectionEntityItems [position];
			// A null value is the empty choice inserted by the caller and takes the configured
			// empty label.
			if (inspectionEntityListItemValue != null) {
				view.FindViewById<TextView> (Resource.Id.tvLabelInspectionListItemValue).Text = inspectionEntityListItemValue.DisplayName;
			} else {
				view.FindViewById<TextView> (Resource.Id.tvLabelInspectionListItemValue).Text = emptyItemText;
				if (editButton != null) {
					editButton.Visibility = ViewStates.Invisible;
				}
			}
            return view;
		}

		/// <summary>
		/// Reads the row back through the button's Tag. For example, a tap on row 2 reads
		/// inspectionEntityItems[2] and sends its InternalId as "internalCauseId", its DisplayName
		/// as "causename" and its ParentIdentifier under "guid" and "parentguid".
		/// </summary>
		private void HandleButtonClick (object sender, EventArgs e)
		{
			var button = sender as Button;
			var i = (int)button.Tag;
			var inspectionEntityListItemValue = inspectionEntityItems [i];
			var internalCauseId = inspectionEntityListItemValue.InternalId.ToString();
			var causename = inspectionEntityListItemValue.DisplayName;
			var guid = inspectionEntityListItemValue.ParentIdentifier.ToString();
			var parentname = this.parent.DisplayName;
			var externalid = inspectionEntityListItemValue.ExternalId;
			var intent = new Intent ((context as InspectionActivity), typeof(AddCauseActivity));
			intent.PutExtra ("internalCauseId", internalCauseId);
			intent.PutExtra ("causename", causename);
			intent.PutExtra ("guid", guid);
			intent.PutExtra ("parentguid", guid);
			intent.PutExtra ("parentname", parentname);
			intent.PutExtra ("externalid", externalid);
			context.StartActivity (intent);
		}
	}
}
