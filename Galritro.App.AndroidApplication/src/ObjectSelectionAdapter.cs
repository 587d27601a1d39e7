using System.Collections.Generic;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The rows (label, selected value) of ObjectSelectionActivity, shown as in InspectionActivity.
	/// </summary>
	public class ObjectSelectionAdapter : InspectionEntityListItemAdapter
	{
		/// <summary>
		/// Adds nothing to InspectionEntityListItemAdapter.
		/// </summary>
		public ObjectSelectionAdapter(BaseFragmentActivity context, List<InspectionEntityListItem> inspectionEntityItems)
			: base(context, inspectionEntityItems)
		{
		}
	}
}
