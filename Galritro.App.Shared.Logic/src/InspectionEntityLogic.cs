using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic
{
    /// <summary>
    /// Handles business logic with regards to inspection entities.
    /// </summary>
    public class InspectionEntityLogic : LogicBase
    {
        /// <summary>
        /// These names are the keys of rows in the Setting table. Renaming one makes earlier stored
        /// values unreachable.
        /// </summary>
        internal const string LastUsedInspectionObjectPartSettingName = "LastUsedInternalInspectionObjectPartId";
        internal const string LastUsedProjectNumberSettingName = "LastUsedProjectNumber";

        /// <summary>
        /// Creates an instance of <see cref="InspectionEntityLogic"/>.
        /// </summary>
        public InspectionEntityLogic(BaseAppConfiguration configuration)
            : base(configuration)
        {
        }

        /// <summary>
        /// Retrieves the inspection object part that was used during a previous session, and returns it in its entirety.
        /// </summary>
        /// <returns>The last used inspection object part.</returns>
        public InspectionObjectPart GetLastSelectedInspectionObjectPart()
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                // Returns null when the setting is missing or blank.
                var inspectionObjectPartId = GetSettingValue(context, LastUsedInspectionObjectPartSettingName);
                if (string.IsNullOrWhiteSpace(inspectionObjectPartId))
                {
                    return null;
                }

                // The Guid constructor throws FormatException if the stored text is not a GUID.
                var internalId = new Guid(inspectionObjectPartId);
                return context.GetInspectionObjectPartChain(internalId);
            }
        }

        /// <summary>
        /// Retrieves an up to date copy of the object that has been passed in.
        /// This is useful if your object is only partially retrieved.
        /// </summary>
        /// <param name="inspectionObject">The inspection object.</param>
        /// <returns>A completely filled inspection object.</returns>
        public InspectionObject RefreshInspectionObject(InspectionObject inspectionObject)
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                return inspectionObject == null ? null : context.GetInspectionObjectChain(inspectionObject.InternalId);
            }
        }

        /// <summary>
        /// Retrieves an up to date copy of the object that has been passed in.
        /// This is useful if your object is only partially retrieved.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>A completely filled project.</returns>
        public Project RefreshProject(Project project)
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                return project == null ? null : context.GetProjectChain(project.InternalId);
            }
        }

        /// <summary>
        /// Retrieves an up to date copy of the object that has been passed in.
        /// This is useful if your object is only partially retrieved.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <returns>A completely filled customer.</returns>
        public Customer RefreshCustomer(Customer customer)
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                return customer == null ? null : context.GetCustomerChain(customer.InternalId);
            }
        }

        /// <summary>
        /// Gets the next project number.
        /// </summary>
        /// <returns>The next project number.</returns>
        public int GetNextProjectNumber()
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                // A missing or unparsable value counts as 0, so the first number handed out is 1.
                // A stored "41" returns 42 and stores "42".
                var projectNumber = 0;
                var lastProjectNumber = GetSettingValue(context, LastUsedProjectNumberSettingName);
                if (!string.IsNullOrWhiteSpace(lastProjectNumber))
                {
                    // On failure TryParse sets projectNumber back to 0.
                    int.TryParse(lastProjectNumber, out projectNumber);
                }

                // In the default unchecked context, int.MaxValue wraps to int.MinValue here.
                projectNumber++;

                context.InsertOrUpdateSettingValue(LastUsedProjectNumberSettingName, projectNumber.ToString(), null);

                return projectNumber;
            }
        }

        /// <summary>
        /// Reads all inspection entities from outside of the inspection hirearchy.
        /// </summary>
        public List<TInspectionEntity> GetAllInspectionEntities<TInspectionEntity>()
            where TInspectionEntity : new()
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                var entities = context.GetAll<TInspectionEntity>();

                // The rows are turned into a list before the context is disposed. The deferred
                // query must not run after the connection is gone.
                return entities == null ? null : entities.ToList();
            }
        }

        /// <summary>
        /// Stores an entity that is not an inspection entity.
        /// </summary>
        public void StoreNewEntity<TEntity>(TEntity entity)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("entity", entity);

            using (var context = new InspectionDataContext(Configuration))
            {
                context.InsertMappedObject(entity);
            }
        }

        /// <summary>
        /// Stores all project activities that are related to a single project.
        /// </summary>
        /// <param name="project">The project to store the activities for.</param>
        public void StoreProjectActivitiesForNewProject(Project project)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);
            // Activities must not be null. An empty list inserts nothing.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("project.Activities", project.Activities);

            using (var context = new InspectionDataContext(Configuration))
            {
                // Insert all activities
                context.InsertMappedObjects<ProjectActivity>(project.Activities);
            }
        }

        /// <summary>
        /// Updates the inspection objects that are part of a project that has been created.
        /// </summary>
        public void UpdateInspectionObjectsForNewProject(Project project)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("project.CalculationId", project.CalculationId);
            if (project.CalculationId == Guid.Empty)
            {
                throw new ArgumentException("The calculation ID cannot be the empty GUID.", "project.CalculationId");
            }
            // project.Calculation must be set, and its InternalId must equal CalculationId.
            if (project.CalculationId != project.Calculation.InternalId)
            {
                throw new ArgumentException("The calculation ID's do not match.", "project.CalculationId");
            }

            using (var context = new InspectionDataContext(Configuration))
            {
                // Get all inspection objects that are part of the calculation of the project.
                var inspectionObjects = context.InspectionObjects.Where(
                    (inspectionObject) =>
                    (inspectionObject.ProjectId == Guid.Empty) && (inspectionObject.CalculationId == project.CalculationId));

                // Flag to determine if the transaction was complete
                var updateCompleted = false;
                var calculation = project.Calculation;

                try
                {
                    // Update all inspection objects so that they don't reference the calculation anymore, but link to the project.
                    context.UpdateMappedObjectsTransactional(inspectionObjects, (inspectionObject) =>
                                                                        {
                                                                            inspectionObject.Calculation = null;
                                                                            inspectionObject.CalculationId = Guid.Empty;
                                                                            inspectionObject.ProjectId = project.InternalId;
                                                                            inspectionObject.Project = project;
                                                                        });

                    updateCompleted = true;
                }
                finally
                {
                    // If the project update was not completed, then delete the calculation.
                    if (!updateCompleted)
                    {
                        try
                        {
                            context.DeleteMappedObject(project.Calculation);
                        }
                        catch
                        {
                            // Link the inspection objects back to the calculation
                            context.UpdateMappedObjectsTransactional(inspectionObjects, (inspectionObject) =>
                                                                                            {
                                                                                                inspectionObject.Calculation = calculation;
                                                                                                inspectionObject.CalculationId = calculation.InternalId;
                                                                                                inspectionObject.ProjectId = Guid.Empty;
                                                                                                inspectionObject.Project = null;
                                                                                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a new picture to an inspection object part.
        /// </summary>
        public Picture AttachPicture(InspectionObjectPart inspectionObjectPart, byte[] pictureData)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart", inspectionObjectPart);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("pictureData", pictureData);

            // Save the image to a file
            var imagePath = Configuration.SaveInspectionImage(pictureData);
            var transactionComplete = false;

            // Create a new picture
            var picture = new Picture()
            {
                InternalId = Guid.NewGuid(),
                InspectionObjectPartId = inspectionObjectPart.InternalId,
                Path = imagePath,
                InspectionObjectPart = inspectionObjectPart
            };

            try
            {
                // Store it in the database
                using (var context = new InspectionDataContext(Configuration))
                {
                    context.InsertMappedObject(picture);
                }

                transactionComplete = true;
            }
            finally
            {
                // If there is an error storing the picture's reference to the DB, then delete the image.
                if (!transactionComplete)
                {
                    Configuration.DeleteInspectionImage(imagePath);
                }
            }

            return picture;
        }

        /// <summary>
        /// Stores the last selected inspection object part ID.
        /// </summary>
        /// <param name="inspectionObjectPart">The inspection object part.</param>
        public void StoreLastSelectedInspectionObjectPart(InspectionObjectPart inspectionObjectPart)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionEntity", inspectionObjectPart);

            using (var context = new InspectionDataContext(Configuration))
            {
                // Stored as the Guid's text, which GetLastSelectedInspectionObjectPart reads back
                // with new Guid.
                context.InsertOrUpdateSettingValue(LastUsedInspectionObjectPartSettingName, inspectionObjectPart.InternalId.ToString(), null);
            }
        }

        public void DeleteInspectionEntity<TInspectionEntity>(TInspectionEntity inspectionEntity)
            where TInspectionEntity : InspectionEntity
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                context.DeleteMappedObject(inspectionEntity);
            }
        }

        /// <summary>
        /// Gets all inspection entities based on the type, filter and parent.
        /// </summary>
        /// <param name="inspectionEntityType">Type of the inspection entity.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The inspection entities matching the filters.</returns>
        /// <exception cref="System.ArgumentNullException">When the inspection entity type is null.</exception>
        public IEnumerable<InspectionEntity> GetInspectionEntitiesByParent(Type inspectionEntityType,
                                                                           InspectionEntity parent,
                                                                           string filter = null)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionEntityType", inspectionEntityType);

            using (var context = new InspectionDataContext(Configuration))
            {
                IEnumerable<object> mappedObjects = null;

                // DevelopmentStage rows are always matched through their Defect foreign key,
                // whatever the runtime type of parent is.
                if (parent != null && inspectionEntityType == typeof(DevelopmentStage))
                {
                    mappedObjects = context.GetMappedObjectsByMappedParent(inspectionEntityType, typeof(Defect),
                                                                           parent.InternalId);
                }
                else if (parent != null)
                {
                    mappedObjects = context.GetMappedObjectsByMappedParent(inspectionEntityType, parent.GetType(),
                                                                           parent.InternalId);
                }
                else
                {
                    mappedObjects = context.GetMappedObjectsByMappedParent(inspectionEntityType, null, null);
                }

                // Get all inspection entities
                var allEntities = mappedObjects.ToList();
                // Rows are read into a list here, inside the using. The OrderBy returned below
                // runs later over this list and needs no connection.
                var entities = allEntities.ConvertAll(inspectionEntity => inspectionEntity as InspectionEntity);

                // Filter on the display name
                if (filter != null)
                {
                    // Both sides are lower-cased with the current culture, so the match ignores
                    // case. For example, "Wall" matches "Outer wall".
                    entities = entities.FindAll(i => i.DisplayName.ToLower().Contains(filter.ToLower()));
                }

                // Order the inspection entities by their name and return the result
                return entities.OrderBy(inspectionEntity => inspectionEntity.DisplayName);
            }
        }

        /// <summary>
        /// Gets the inspection entities by parent.
        /// </summary>
        /// <typeparam name="TInspectionEntity">The type of the inspection entity.</typeparam>
        /// <typeparam name="TParentInspectionEntity">The type of the parent inspection entity.</typeparam>
        /// <param name="parentId">The parent identifier.</param>
        /// <returns>List of inspection entities.</returns>
        public List<TInspectionEntity> GetAllInspectionEntities<TInspectionEntity, TParentInspectionEntity>(Guid parentId)
            where TInspectionEntity : InspectionEntity, new()
            where TParentInspectionEntity : InspectionEntity, new()
        {
            using (var context = new InspectionDataContext(Configuration))
            {
                var mappedObjects = context.GetMappedObjectsByMappedParent(typeof(TInspectionEntity), typeof(TParentInspectionEntity), parentId);
                if (mappedObjects == null)
                {
                    return null;
                }

                // Cast is deferred, so ToList forces it before the context is disposed. A row of
                // another type throws InvalidCastException.
                return mappedObjects.Cast<TInspectionEntity>().ToList();
            }
        }

        /// <summary>
        /// Stores the inspection entity.
        /// </summary>
        /// <typeparam name="TInspectionEntity">The type of the inspection entity.</typeparam>
        /// <param name="inspectionEntity">The inspection entity.</param>
        /// <exception cref="System.ArgumentNullException">When the inspection entity is null.</exception>
        public void StoreInspectionEntity<TInspectionEntity>(TInspectionEntity inspectionEntity)
            where TInspectionEntity : InspectionEntity
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionEntity", inspectionEntity);

            using (var context = new InspectionDataContext(Configuration))
            {
                // Now perform the action on the entity
                if (inspectionEntity.IsLocalDataOnly)
                {
                    context.InsertOrUpdateMappedObject<TInspectionEntity>(inspectionEntity);
                }
                else
                {
                    inspectionEntity.IsDirty = true;
                    context.UpdateMappedObject(inspectionEntity);
                }
            }
        }

        /// <summary>
        /// Reads the value of a stored setting.
        /// </summary>
        /// <param name="context">The data context.</param>
        /// <param name="settingName">The name of the setting.</param>
        /// <returns>The value of the setting, or null if it does not exist.</returns>
        private string GetSettingValue(InspectionDataContext context, string settingName)
        {
            var setting = context.Settings.FirstOrDefault(s => s.Name == settingName);

            return setting == null ? null : setting.Value;
        }
    }
}
