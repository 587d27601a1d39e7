using System;
using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The choice of customer type, customer, project, object and object part, driven by the <see cref="ObjectSelectionPresenter"/>.
	/// </summary>
	public interface IObjectSelectionPresenter : IPresenter
	{
		void ShowInspectionEntityListItems(List<InspectionEntityListItem> inspectionEntityList);

		/// <summary>
		/// When addEmptyItem is true, the list gets an extra item titled emptyItemTitle. parent
		/// limits the values to children of that entity.
		/// </summary>
		void NavigateToInspectionEntityList(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle = null, InspectionEntity parent = null);

		void NavigateBackToInspectionEntitiesList();

		/// <summary>
		/// Ends the whole selection flow, unlike NavigateBackToInspectionEntitiesList, which
		/// returns one level.
		/// </summary>
		void CloseObjectSelection();

		void EnableDisableAttachButton(bool enabled);
	}
}
