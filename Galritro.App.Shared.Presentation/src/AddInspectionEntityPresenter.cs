/*
 * Validates an inspection entity, stores it on a background thread and then reports the outcome on
 * the GUI thread, either by navigating to the entity list or by showing a storage error. Picker
 * values and storage both go through one InspectionEntityLogic, which is built from the view's
 * configuration. Subclasses add follow-up work by overriding OnAfterNewInspectionEntityCreation,
 * which runs right after the store. If that hook throws, a local-only entity is removed again.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation {
    public class AddInspectionEntityPresenter<TInspectionEntity>
        : PresenterBase<IAddInspectionEntityPresenter<TInspectionEntity>>
        where TInspectionEntity : InspectionEntity {
        public AddInspectionEntityPresenter(IAddInspectionEntityPresenter<TInspectionEntity> presenter)
            : base(presenter) {
            // Built once from the view's configuration and shared by the picker queries and the
            // save.
            InspectionEntityLogic = new InspectionEntityLogic(presenter.Configuration);
        }

        protected InspectionEntityLogic InspectionEntityLogic { get; private set; }

        public List<T> GetPickerFieldValues<T, TParent>(Guid parentId)
            where T : InspectionEntity, new()
            where TParent : InspectionEntity, new() {
            return InspectionEntityLogic.GetAllInspectionEntities<T, TParent>(parentId);
        }

        public List<T> GetPickerFieldValues<T>() where T : new() {
            return InspectionEntityLogic.GetAllInspectionEntities<T>();
        }

        /// <summary>
        /// A null entity is ignored without any feedback. An invalid one shows the invalid-fields
        /// error, and nothing is stored.
        /// </summary>
        public virtual void SaveInspectionEntity(TInspectionEntity inspectionEntity) {
            if (inspectionEntity != null) {
                var valid = inspectionEntity.Validate();
                if (valid) {
                    Presenter.ShowNetworkActivityIndicator();
                    // Storing and the hook run off the GUI thread, so the view is touched again
                    // only through ExecuteOnGuiThread.
                    Presenter.ExecuteOnNewThread(newInspectionEntity => {
                        var saved = false;
                        var entityCreated = false;
                        try {
                            InspectionEntityLogic.StoreInspectionEntity(inspectionEntity);
                            entityCreated = true;
                            OnAfterNewInspectionEntityCreation(inspectionEntity);
                            saved = true;
                        }
                        catch (Exception) {
                            saved = false;
                            // entityCreated tells a failed store apart from a failed hook. Only in
                            // the second case does a stored local-only entity exist that needs
                            // removing.
                            if (entityCreated && inspectionEntity.IsLocalDataOnly) {
                                InspectionEntityLogic.DeleteInspectionEntity(inspectionEntity);
                            }
                        }
                        finally {
                            // Runs on both paths, so the indicator shown above is hidden either
                            // way; saved is passed in as the success value.
                            Presenter.ExecuteOnGuiThread<bool>(success => {
                                Presenter.HideNetworkActivityIndicator();
                                if (success) {
                                    Presenter.NavigateToInspectionEntitiesList();
                                } else {
                                    ShowErrorDialog(Message.TimeRegistrationProjectEntity_StorageError);
                                }
                            }, saved);
                        }
                    }, inspectionEntity);
                }
                else {
                    ShowErrorDialog(Message.TimeRegistrationProjectEntity_InvalidFields);
                }
            }
        }

        /// <summary>
        /// Empty by default. An exception thrown here makes the save count as failed.
        /// </summary>
        protected virtual void OnAfterNewInspectionEntityCreation(TInspectionEntity inspectionEntity) {
        }
    }
}
