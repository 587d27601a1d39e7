using System;
using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The choice of the inspection's element, surface, defect, cause, intensity, scope and stage, driven by the <see cref="InspectionObjectSelectionPresenter"/>.
	/// </summary>
	public interface IInspectionPresenter : IPresenter
	{
		void ShowInspectionEntityListItems(List<InspectionEntityListItem> inspectionEntityListItems);

		/// <summary>
		/// Hands the finished selection back to whoever opened this screen.
		/// </summary>
		void ReturnInspection(Inspection inspection);

		/// <summary>
		/// When addEmptyItem is true, the list gets an extra item titled emptyItemTitle. parent
		/// limits the values to children of that entity, and null means no parent.
		/// </summary>
		void NavigateToInspectionEntityList(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle = null, InspectionEntity parent = null);

		void NavigateBackToInspectionEntitiesList();

		void EnableDisableAttachButton(bool enabled);
	}
}
