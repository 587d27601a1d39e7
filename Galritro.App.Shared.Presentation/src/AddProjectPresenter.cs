/*
 * Prepares and saves a new Project through the generic add flow. Init preselects the organisation
 * when only one exists, and saving gives the project a numbered default name. After the store, the
 * project's type decides which follow-up work runs.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation {
    public class AddProjectPresenter : AddInspectionEntityPresenter<Project> {
        public AddProjectPresenter(IAddProjectPresenter presenter)
            : base(presenter) {
        }

        public void Init() {
            var organisations = GetPickerFieldValues<Organisation>();

            // With exactly one organisation the view is told to set it. With none or several, the
            // choice is left to the user.
            if (organisations.Count == 1) {
                var presenter = (IAddProjectPresenter)Presenter;
                presenter.SetOrganisation();
            }
        }

        public override void SaveInspectionEntity(Project inspectionEntity) {
            var nextProjectNumber = InspectionEntityLogic.GetNextProjectNumber();
            // Set before the base validation runs, so any name the user entered is replaced.
            inspectionEntity.Name = String.Format("Nieuw project {0}", nextProjectNumber);
            base.SaveInspectionEntity(inspectionEntity);
        }

        protected override void OnAfterNewInspectionEntityCreation(Project project) {
            if (project.ProjectType != null) {
                // Matching is case-sensitive. "Offerte" updates inspection objects, and the other
                // three listed names store project activities. Any other name, or a null type,
                // does nothing.
                switch (project.ProjectType.Name) {
                    case "Offerte":
                        InspectionEntityLogic.UpdateInspectionObjectsForNewProject(project);
                        break;
                    case "Regiewerk":
                        InspectionEntityLogic.StoreProjectActivitiesForNewProject(project);
                        break;
                    case "Aanneemsom":
                        InspectionEntityLogic.StoreProjectActivitiesForNewProject(project);
                        break;
                    case "Opdrachtbon":
                        InspectionEntityLogic.StoreProjectActivitiesForNewProject(project);
                        break;
                }
            }
        }
    }
}
