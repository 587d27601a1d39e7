/*
 * Saves a Project from the time-registration screens. It gives the project a numbered default
 * name, enables item registration for the "regiewerk" type and, once the project is stored,
 * creates its project activities.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation {
	public class AddProjectForTimeRegistrationPresenter : AddTimeRegistrationEntityPresenter<Project>
	{
		public AddProjectForTimeRegistrationPresenter (IAddProjectForTimeRegistrationPresenter presenter)
			: base (presenter)
		{
		}

		public override void SaveInspectionEntity (Project inspectionEntity)
		{
			var nextProjectNumber = TimeRegistrationEntityLogic.GetNextProjectNumber();
			// The type name is lower-cased before the compare, so "Regiewerk" also matches; a null
			// ProjectType skips the check.
			if (inspectionEntity.ProjectType != null && inspectionEntity.ProjectType.Name.ToLower().Equals ("regiewerk")) {
				inspectionEntity.AllowItemRegistration = true;
			}
			inspectionEntity.Name = String.Format("Nieuw project {0}", nextProjectNumber);
			base.SaveInspectionEntity (inspectionEntity);
		}

		protected override void OnAfterNewInspectionEntityCreation (Project project)
		{
			TimeRegistrationEntityLogic.StoreProjectActivitiesForNewProject (project);
		}
	}
}
