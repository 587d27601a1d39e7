using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The list of values of one inspection entity type that ObjectSelectionActivity shows: ListItemSelectionFragment serves it.
	/// </summary>
	public class ListItemSelectionFragmentOld : ListItemSelectionFragment
	{
		/// <summary>
		/// Parameterless form; it leaves every setting to the base class default constructor.
		/// </summary>
		public ListItemSelectionFragmentOld()
		{
		}

		/// <summary>
		/// Forwards all arguments unchanged to the base constructor.
		/// </summary>
		public ListItemSelectionFragmentOld(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle, InspectionEntity parent)
			: base(inspectionEntityType, title, enableAddButton, enableEditButton, addEmptyItem, emptyItemTitle, parent)
		{
		}
	}
}
