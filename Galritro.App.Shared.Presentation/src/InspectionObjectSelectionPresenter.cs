/*
 * Drives a step-by-step picker that fills an Inspection one entity at a time, where each step's
 * options depend on an earlier choice. A static step list is built once from the model's parent
 * chain and copied for each presenter. The view calls OnInspectionEntityListItemSelected to open a
 * step, GetInspectionEntityTypeValues to fetch its options, and OnInspectionEntityValueSelected to
 * store a choice. Each choice recomputes which steps are enabled and visible, clears dependent
 * later choices, writes every step into selectedInspection and refreshes the attach button.
 * Initialize loads or resets the selection, and CompleteInspection hands the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
    /// <summary>
    ///     Presenter for the <see cref="IInspectionPresenter" />.
    /// </summary>
    public class InspectionObjectSelectionPresenter : PresenterBase<IInspectionPresenter>
    {
        #region Fields

        /// <summary>
        /// Template step list shared by all instances; only the static constructor writes to it.
        /// </summary>
        private static readonly List<InspectionEntityListItem> baseInspectionEntityList;
        private readonly InspectionEntityLogic inspectionEntityLogic;

        /// <summary>
        /// Per-instance copy in which list order is step order; the enable rules compare each entry
        /// with the one before it.
        /// </summary>
        private List<InspectionEntityListItem> inspectionEntityList;
        /// <summary>
        /// FillInspection writes every step into this object, and both the attach button and
        /// CompleteInspection read it.
        /// </summary>
        private Inspection selectedInspection;

        #endregion

        #region Constructing and destructing

        /// <summary>
        ///     Initializes a new instance of the <see cref="InspectionObjectSelectionPresenter" /> class.
        /// </summary>
        /// <param name="entitySelectorPresenter">
        ///     The <see cref="IInspectionPresenter" /> that should be controlled by this instance.
        /// </param>
        public InspectionObjectSelectionPresenter(IInspectionPresenter entitySelectorPresenter) : base(entitySelectorPresenter)
        {
            inspectionEntityLogic = new InspectionEntityLogic(Presenter.Configuration);
            // Items are copied field by field so that Enabled, Visible and SelectedValue changes
            // stay in this instance and never reach the shared template.
            inspectionEntityList = baseInspectionEntityList.Select(item => new InspectionEntityListItem { Label = item.Label, InspectionEntityType = item.InspectionEntityType,
                Enabled = item.Enabled, CanCreateNewInstance = item.CanCreateNewInstance, CanEditExistingInstance = item.CanEditExistingInstance, Visible = item.Visible }).ToList();
            selectedInspection = new Inspection();
        }

        static InspectionObjectSelectionPresenter()
        {
            // Every type reached through the Cause parent chain needs a label here, or the
            // dictionary lookup in CreateInspectionEntityListItem throws.
            Dictionary<Type, string> entityNames = new Dictionary<Type, string>();
            entityNames.Add(typeof(Model.Element), "Element");
            entityNames.Add(typeof(Model.Surface), "Ondergrond");
            entityNames.Add(typeof(Model.Defect), "Gebrek");
            entityNames.Add(typeof(Model.Scope), "Omvang");
            entityNames.Add(typeof(Model.Intensity), "Intensiteit");
            entityNames.Add(typeof(Model.DevelopmentStage), "Fase");
            entityNames.Add(typeof(Model.Cause), "Oorzaak");

            baseInspectionEntityList = new List<InspectionEntityListItem>();
            // Walks from Cause up through ParentType, inserting each step at index 0, so the chain
            // ends root first with Cause last; the loop stops at an entity with no ParentType.
            InspectionEntity inspectionEntity = new Model.Cause();
            while (inspectionEntity != null)
            {
                inspectionEntity = CreateInspectionEntityListItem(entityNames, inspectionEntity, 0);
            }

            // Intensity, Scope and DevelopmentStage are appended after the chain in this order,
            // and the parent instances returned for them are not walked.
            inspectionEntity = new Model.Intensity();
            inspectionEntity = CreateInspectionEntityListItem(entityNames, inspectionEntity, baseInspectionEntityList.Count);

            inspectionEntity = new Model.Scope();
            inspectionEntity = CreateInspectionEntityListItem(entityNames, inspectionEntity, baseInspectionEntityList.Count);

            inspectionEntity = new Model.DevelopmentStage();
            inspectionEntity = CreateInspectionEntityListItem(entityNames, inspectionEntity, baseInspectionEntityList.Count);

          
            // Only the first step starts enabled; the other steps wait for their predecessor's
            // value.
            baseInspectionEntityList[0].Enabled = true;
        }

        #endregion

        #region Public methods

        public void Initialize(Inspection inspection)
        {
            if (inspection != null)
            {
                this.selectedInspection = inspection;
                // Values are loaded before the enable rules run, because
                // UpdateInspectionEntityListItems reads each predecessor's SelectedValue.
                FillListItem(typeof(Cause), inspection.Cause);
                FillListItem(typeof(Element), inspection.Element);
                FillListItem(typeof(Surface), inspection.Surface);
                FillListItem(typeof(Defect), inspection.Defect);
                FillListItem(typeof(Scope), inspection.Scope);
                FillListItem(typeof(Intensity), inspection.Intensity);
                FillListItem(typeof(DevelopmentStage), inspection.DevelopmentStage);

                UpdateInspectionEntityListItems();
            }
            else
            {
                this.selectedInspection = new Inspection();
                // Reset: only the first step is enabled and every choice is cleared, while the
                // Visible flags stay as they were.
                for (int i = 0; i < inspectionEntityList.Count; i++)
                {
                    inspectionEntityList[i].Enabled = i == 0;
                    inspectionEntityList[i].SelectedValue = null;
                }
            }
            UpdateAttachButton();
            // Only visible steps go to the view, so a hidden DevelopmentStage step is not shown.
            Presenter.ShowInspectionEntityListItems((from item in inspectionEntityList where item.Visible select item).ToList());
        }

        public void CompleteInspection() {
            Presenter.ReturnInspection(selectedInspection);
        }


        public void OnInspectionEntityListItemSelected(InspectionEntityListItem inspectionEntityListItem)
        {
            // The entry is found by type, so the Enabled check uses this presenter's state and not
            // the flags of the item the view passed in.
            var index = inspectionEntityList.FindIndex(inspectionEntity => inspectionEntity.InspectionEntityType == inspectionEntityListItem.InspectionEntityType);
            if (inspectionEntityList[index].Enabled)
            {

                // By default a step's options are filtered by the value chosen in the step before
                // it; the first step has no parent.
                InspectionEntity selectedParentEntity = index > 0 ? inspectionEntityList[index - 1].SelectedValue : null;

                var presentationText = inspectionEntityListItem.Label + " selecteren";
                var showNewItemByDefault = inspectionEntityListItem.InspectionEntityType == typeof(Cause) || inspectionEntityListItem.InspectionEntityType == typeof(DevelopmentStage);
                var message = Presenter.Configuration.GetApplicationMessage(Message.InspectionNavigateBack);

                if (inspectionEntityListItem.InspectionEntityType == typeof(DevelopmentStage)) {
                    // DevelopmentStage options are filtered by the chosen Defect instead of by its
                    // list predecessor.
                    selectedParentEntity = inspectionEntityList.FirstOrDefault(li => li.InspectionEntityType == typeof(Defect)).SelectedValue;
                }

                Presenter.NavigateToInspectionEntityList(inspectionEntityList[index].InspectionEntityType, presentationText, inspectionEntityListItem.CanCreateNewInstance, 
                    inspectionEntityListItem.CanEditExistingInstance, showNewItemByDefault, message, selectedParentEntity);
            }
        }

        public IEnumerable<InspectionEntity> GetInspectionEntityTypeValues(Type inspectionEntityType, InspectionEntity parent, string filter)
        {
            // The parent is the one handed to NavigateToInspectionEntityList, and the filter is
            // the user's search text.
            return inspectionEntityLogic.GetInspectionEntitiesByParent(inspectionEntityType, parent, filter);
        }

        public void OnInspectionEntityValueSelected(Type inspectionEntityType, InspectionEntity value)
        {
            var index = inspectionEntityList.FindIndex(inspectionEntityListItem => inspectionEntityListItem.InspectionEntityType == inspectionEntityType);

            inspectionEntityList[index].SelectedValue = value;
            // defectIndex marks where the dependency chain stops. If the changed step lies at or
            // after a Defect that has a value, every step after Defect is enabled on its own.
            // Otherwise defectIndex becomes Count, so the i > defectIndex test never holds and
            // each step needs its predecessor's value.
            var defectIndex = inspectionEntityList.FindIndex(inspectionEntityListItem => inspectionEntityListItem.InspectionEntityType == typeof(Defect));
            if (index < defectIndex  || inspectionEntityList[defectIndex].SelectedValue == null)
            {
                defectIndex = inspectionEntityList.Count;
            }

            for (int i = 0; i < inspectionEntityList.Count; i++)
            {
                // Enabled is computed before this step is cleared below, but after the previous
                // step was cleared in the prior pass. For example, changing step 0 before Defect
                // leaves step 1 enabled but clears it, so step 2 then sees a null predecessor and
                // is disabled.
                inspectionEntityList[i].Enabled = i == 0 ||  inspectionEntityList[i - 1].SelectedValue != null || i > defectIndex;
                inspectionEntityList[i].Visible = true;

                if (inspectionEntityList[i].InspectionEntityType == typeof(DevelopmentStage) && inspectionEntityList[i].Enabled)
                {
                    // i - 4 is the entry just before Cause, because Intensity, Scope and
                    // DevelopmentStage follow Cause in the static layout. DevelopmentStage is
                    // disabled and hidden when that value has no children.
                    var parent = inspectionEntityList[i - 4].SelectedValue;
                    var availableItems = new List<InspectionEntity>(inspectionEntityLogic.GetInspectionEntitiesByParent(inspectionEntityList[i].InspectionEntityType, parent, null));
                    inspectionEntityList[i].Enabled = availableItems.Count > 0;
                    inspectionEntityList[i].Visible = inspectionEntityList[i].Enabled;
                }

                // Later choices are kept only when the changed step lies after a selected Defect.
                // For example, with Defect at index 2 holding a value, picking step 4 keeps steps
                // 5 and 6, while changing Defect itself clears every step after it.
                if (i > index && index <= defectIndex)
                {
                    inspectionEntityList[i].SelectedValue = null;
                }

                // Every step is written back, so a cleared step also sets the matching Inspection
                // property to null and its id to Guid.Empty.
                FillInspection(inspectionEntityList[i].SelectedValue, inspectionEntityList[i].InspectionEntityType);
            }

           
            

            UpdateAttachButton();
            Presenter.ShowInspectionEntityListItems((from item in inspectionEntityList where item.Visible select item).ToList());
            Presenter.NavigateBackToInspectionEntitiesList();
        }

        #endregion

        /// <summary>
        /// Inserts one template item for the entity's runtime type at addAt, with create and edit
        /// allowed only for Cause. It returns a fresh instance of the entity's ParentType, or null
        /// when there is none, which ends the static constructor's walk.
        /// </summary>
        static InspectionEntity CreateInspectionEntityListItem(Dictionary<Type, string> entityNames, InspectionEntity inspectionEntity, int addAt) {
            var inspectionEntityType = inspectionEntity.GetType();
            var inspectionEntityListItem = new InspectionEntityListItem
            {
                InspectionEntityType = inspectionEntityType,
                Label = entityNames[inspectionEntityType],
                CanCreateNewInstance = inspectionEntityType == typeof(Cause),
                CanEditExistingInstance = inspectionEntityType == typeof(Cause),
                Visible = true
            };
            baseInspectionEntityList.Insert(addAt, inspectionEntityListItem);

            // ParentType needs a public parameterless constructor, and a type that is not an
            // InspectionEntity yields null, which also ends the walk.
            inspectionEntity = inspectionEntity.ParentType != null ? Activator.CreateInstance(inspectionEntity.ParentType) as InspectionEntity : null;
            return inspectionEntity;
        }

        #region Private methods

        void FillListItem(Type entityType, InspectionEntity entity) {
            // entityType must be one of the list's steps, because the index is used without a
            // check.
            var index = inspectionEntityList.FindIndex(inspectionEntity => inspectionEntity.InspectionEntityType == entityType);
            inspectionEntityList[index].SelectedValue = entity;
        }

        void FillInspection(InspectionEntity entity, Type entityType) {
            // A type not matched here leaves the inspection unchanged.
            if (entityType == typeof(Element))
            {
                selectedInspection.Element = entity as Element;
                selectedInspection.ElementId = (entity == null ? Guid.Empty : entity.InternalId);
            }
            else if (entityType == typeof(Surface))
            {
                selectedInspection.Surface = entity as Surface;
                selectedInspection.SurfaceId = (entity == null ? Guid.Empty : entity.InternalId);
            } else if (entityType == typeof(Defect))
            {
                selectedInspection.Defect = entity as Defect;
                selectedInspection.DefectId = (entity == null ? Guid.Empty : entity.InternalId);
            } else if (entityType == typeof(Scope))
            {
                selectedInspection.Scope = entity as Scope;
                selectedInspection.ScopeId = (entity == null ? Guid.Empty : entity.InternalId);
            } else if (entityType == typeof(Intensity))
            {
                selectedInspection.Intensity = entity as Intensity;
                selectedInspection.IntensityId = (entity == null ? Guid.Empty : entity.InternalId);
            } else if (entityType == typeof(DevelopmentStage))
            {
                selectedInspection.DevelopmentStage = entity as DevelopmentStage;
                selectedInspection.DevelopmentStageId = (entity == null ? Guid.Empty : entity.InternalId);
            } else if (entityType == typeof(Cause)) {
                selectedInspection.Cause = entity as Cause;
                selectedInspection.CauseId = (entity == null ? Guid.Empty : entity.InternalId);
            }
        }

        /// <summary>
        /// Uses the same enable rule as OnInspectionEntityValueSelected, but with no changed step:
        /// the Defect cutoff applies whenever Defect has a value, nothing is cleared, and Visible
        /// is set only for DevelopmentStage.
        /// </summary>
        void UpdateInspectionEntityListItems() 
        {
            var defectIndex = inspectionEntityList.FindIndex(inspectionEntityListItem => inspectionEntityListItem.InspectionEntityType == typeof(Defect));
            if (inspectionEntityList[defectIndex].SelectedValue == null)
            {
                defectIndex = inspectionEntityList.Count;
            }

            for (int i = 0; i < inspectionEntityList.Count; i++)
            {
                inspectionEntityList[i].Enabled = i == 0 || inspectionEntityList[i - 1].SelectedValue != null || i > defectIndex;

                if (inspectionEntityList[i].InspectionEntityType == typeof(DevelopmentStage) && inspectionEntityList[i].Enabled)
                {
                    // Same i - 4 lookup as in OnInspectionEntityValueSelected: the entry just
                    // before Cause.
                    var parent = inspectionEntityList[i - 4].SelectedValue;
                    var availableItems = new List<InspectionEntity>(inspectionEntityLogic.GetInspectionEntitiesByParent(inspectionEntityList[i].InspectionEntityType, parent, null));
                    inspectionEntityList[i].Enabled = availableItems.Count > 0;
                    inspectionEntityList[i].Visible = inspectionEntityList[i].Enabled;

                }

            }
        }

        void UpdateAttachButton()
        {
            // Cause and DevelopmentStage are optional; the other five values must all be set.
            var enabled = selectedInspection.Element != null
                && selectedInspection.Surface != null
                && selectedInspection.Defect != null
                && selectedInspection.Intensity != null
                && selectedInspection.Scope != null;
            Presenter.EnableDisableAttachButton(enabled);
        }
        #endregion
    }
}
