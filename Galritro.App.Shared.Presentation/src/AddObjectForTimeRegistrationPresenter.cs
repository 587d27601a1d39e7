/*
 * Binds the time-registration add flow to InspectionObject without adding behaviour; validation,
 * storing and upload come from the generic base.
 */
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
	public class AddObjectForTimeRegistrationPresenter : AddTimeRegistrationEntityPresenter<InspectionObject>
	{
		public AddObjectForTimeRegistrationPresenter (IAddTimeRegistrationEntityPresenter<InspectionObject> presenter)
			: base (presenter)
		{
		}
	}
}
