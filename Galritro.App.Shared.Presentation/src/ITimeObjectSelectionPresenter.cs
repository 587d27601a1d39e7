using System;
using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The choice of the work (customer, project, object) or of illness, time off or special leave for a registration,
	/// driven by the <see cref="TimeObjectSelectionPresenter"/>.
	/// </summary>
	public interface ITimeObjectSelectionPresenter : IPresenter
	{
		void ShowInspectionEntityListItems(List<InspectionEntityListItem> inspectionEntityList);

		/// <summary>
		/// When addEmptyItem is true, the list gets an extra item titled emptyItemTitle. parent
		/// limits the values to children of that entity.
		/// </summary>
		void NavigateToInspectionEntityList(Type inspectionEntityType, string title, bool enableAddButton, bool enableEditButton, bool addEmptyItem, string emptyItemTitle = null, InspectionEntity parent = null);

		void NavigateBackToTimeObjectSelection();

		/// <summary>
		/// Passes the special leave types the indirect hours screen should offer.
		/// </summary>
		void NavigateToIndirectHoursSelection(List<RegistrationType> specialLeaveTypes);

		void NavigateToAdvancedTimeRegistration();

		void EnableDisableAttachButton(bool enabled);

		/// <summary>
		/// Switches the special leave option on or off as a whole.
		/// </summary>
		void EnableDisableSpecialLeaves(bool enabled);
	}
}
