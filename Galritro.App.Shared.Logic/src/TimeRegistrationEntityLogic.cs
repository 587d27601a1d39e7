using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic {
	/// <summary>
	/// Contains the time registration coordination logic.
	/// </summary>
	public class TimeRegistrationEntityLogic : LogicBase {
		/// <summary>
		/// Built once, for the user who is current when this instance is constructed.
		/// </summary>
		private TimeRegistrationSynchronizeClient timeRegistrationSynchronizeClient;

		/// <summary>
		/// These strings are the stored setting names; renaming one leaves values stored under the
		/// old name unread.
		/// </summary>
		internal const string LastUsedInspectionObjectSettingName = "LastUsedInternalInspectionObjectId";
		internal const string LastUsedProjectNumberSettingName = "LastUsedProjectNumber";

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeRegistrationEntityLogic"/> class.
		/// </summary>
		/// <param name="configuration">Logic configuration to use.</param>
		public TimeRegistrationEntityLogic(BaseAppConfiguration configuration) : base(configuration) {
			// Create the synchronization client for the current user.
			this.timeRegistrationSynchronizeClient = new TimeRegistrationSynchronizeClient(SecuritySession.CurrentUser, this.Configuration);
		}

		/// <summary>
		/// Gets the entities from the repository and refreshes the data of the given inspection object.
		/// </summary>
		/// <param name="inspectionObject">Inspection object to refresh.</param>
		public InspectionObject RefreshInspectionObject(InspectionObject inspectionObject) {
			// A null argument still opens a context and returns null. Otherwise the result is a
			// freshly loaded chain, not the instance passed in.
			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				return inspectionObject != null ? dataContext.GetInspectionObjectChain(inspectionObject.InternalId) : null;
			}
		}

		/// <summary>
		/// Gets the entities from the repository and refreshes the data of the given project.
		/// </summary>
		/// <param name="project">Project to refresh.</param>
		public Project RefreshProject(Project project) {
			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				return project != null ? dataContext.GetProjectChain(project.InternalId) : null;
			}
		}

		/// <summary>
		/// Gets the next project number to use.
		/// </summary>
		public int GetNextProjectNumber() {
			// Read, increment and store happen within one context. The number is stored before it
			// is returned, so every call uses up a number even if the caller discards it.
			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Read last used project number.
				int projectNumber = 0;
				// A missing setting, or one that does not parse, counts as 0: TryParse sets its
				// out value to 0 on failure. The first number handed out is then 1; a stored "41"
				// yields 42 and stores "42".
				string lastUsedProjectNumberSetting = this.GetSettingValue(dataContext, LastUsedProjectNumberSettingName);
				if (!String.IsNullOrWhiteSpace(lastUsedProjectNumberSetting)) {
					int.TryParse(lastUsedProjectNumberSetting, out projectNumber);
				}

				// Calculate the new project number.
				projectNumber += 1;

				// Store the new project number.
				dataContext.InsertOrUpdateSettingValue(LastUsedProjectNumberSettingName, projectNumber.ToString(), null);

				// Return the new number.
				return projectNumber;
			}
		}

		/// <summary>
		/// Store the last selected internal inspection object ID for the curently logged in user.
		/// </summary>
		/// <param name="inspectionObject">Inspection object which was selected last.</param>
		public void StoreLastSelectedInspectionObject(InspectionObject inspectionObject) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionEntity", inspectionObject);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Overwrites any earlier value with the InternalId in its string form.
				dataContext.InsertOrUpdateSettingValue(LastUsedInspectionObjectSettingName, inspectionObject.InternalId.ToString(), null);
			}
		}

		/// <summary>
		/// Delete local data for the inspection entity.
		/// </summary>
		/// <param name="inspectionEntity">Entity to delete.</param>
		/// <typeparam name="TInspectionEntity">Type of inspection entity.</typeparam>
		public void DeleteInspectionEntity<TInspectionEntity>(TInspectionEntity inspectionEntity) where TInspectionEntity : InspectionEntity {
			// The entity is deleted first. A project's activities are removed afterwards by a
			// helper that opens its own context and requires project.Activities to be non-null.
			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Delete the entity.
				dataContext.DeleteMappedObject(inspectionEntity);

				// If this was a project, then delete project's activities as well.
				if (inspectionEntity is Project) {
					this.DeleteProjectActivitiesForNewProject(inspectionEntity as Project);
				}
			}
		}

		/// <summary>
		/// Retrieve all inspection entities from the local database for the given parent internal ID.
		/// </summary>
		/// <param name="inspectionEntityType">Type of inspection entity to retrieve.</param>
		/// <param name="parent">Parent entity to retrieve child entities for.</param>
		/// <param name="filter">Optional name filter.</param>
		/// <returns>List of inspection entities.</returns>
		public IEnumerable<InspectionEntity> GetInspectionEntitiesByParent(Type inspectionEntityType, InspectionEntity parent, string filter = null) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionEntityType", inspectionEntityType);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Retrieve list containing entities.
				IEnumerable<object> mappedEntities;
				if (parent != null) {
					// The parent's runtime type and InternalId select the children; with no
					// parent, type and id are both passed as null.
					mappedEntities = dataContext.GetMappedObjectsByMappedParent(inspectionEntityType, parent.GetType(), parent.InternalId);
				} else {
					mappedEntities = dataContext.GetMappedObjectsByMappedParent(inspectionEntityType, null, null);
				}
				// Materialized before the context is disposed. The OrderBy returned below is
				// deferred, but it runs over this in-memory list.
				var entityList = mappedEntities.ToList();
				// The "as" cast turns any item that is not an InspectionEntity into a null
				// element.
				var inspectionEntities = entityList.ConvertAll(inspectionEntity => inspectionEntity as InspectionEntity);

				// Optionally filter the resulting list.
				if (filter != null) {
					// Case-insensitive through culture-sensitive ToLower. An empty filter matches
					// every entity; a null filter skips filtering.
					inspectionEntities = inspectionEntities.FindAll(i => i.DisplayName.ToLower().Contains(filter.ToLower()));
				}

				// Return results, ordered by their display names.
				return inspectionEntities.OrderBy(inspectionEntity => inspectionEntity.DisplayName);
			}
		}

		/// <summary>
		/// Retrieve all inspection entities from the local database for the given customer.
		/// </summary>
		/// <param name="customer">Customer to retrieve objects for.</param>
		/// <param name="filter">Optional name filter.</param>
		/// <returns>List of inspection entities.</returns>
		public IEnumerable<InspectionEntity> GetInspectionObjectsByCustomer(Customer customer, string filter = null) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("customer", customer);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Retrieve list containing entities.
				IEnumerable<InspectionObject> mappedEntities = null;
				if (customer != null) {
					mappedEntities = dataContext.GetInspectionObjectsByCustomer(customer);
				}
				// Materialized before the context is disposed; filtering and ordering follow the
				// same rules as GetInspectionEntitiesByParent.
				var entityList = mappedEntities.ToList();
				var inspectionEntities = entityList.ConvertAll(inspectionEntity => inspectionEntity as InspectionEntity);

				// Optionally filter the resulting list.
				if (filter != null) {
					inspectionEntities = inspectionEntities.FindAll(i => i.DisplayName.ToLower().Contains(filter.ToLower()));
				}

				// Return results, ordered by their display names.
				return inspectionEntities.OrderBy(inspectionEntity => inspectionEntity.DisplayName);
			}
		}

		/// <summary>
		/// Retrieves all entities of the given type.
		/// </summary>
		/// <param name="parentId">ID of the entity that is parent to the objects we want to retrieve.</param>
		/// <typeparam name="TInspectionEntity">Type of inspection entity to retrieve.</typeparam>
		/// <typeparam name="TParentInspectionEntity">Type of parent inspection entity to use for the query.</typeparam>
		public List<TInspectionEntity> GetAllInspectionEntities<TInspectionEntity, TParentInspectionEntity>(Guid parentId)
			where TInspectionEntity : InspectionEntity, new()
			where TParentInspectionEntity : InspectionEntity, new() {
			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				var entities = dataContext.GetMappedObjectsByMappedParent(typeof(TInspectionEntity), typeof(TParentInspectionEntity), parentId);
				if (entities == null) {
					// Callers get null, not an empty list, when the data context returns null.
					return null;
				}
				// Cast throws InvalidCastException if any returned object is not a
				// TInspectionEntity.
				return entities.Cast<TInspectionEntity>().ToList();
			}
		}

		/// <summary>
		/// Retrieves all entities of the given type.
		/// </summary>
		/// <typeparam name="TInspectionEntity">Type of inspection entity to retrieve.</typeparam>
		public List<TInspectionEntity> GetAllInspectionEntities<TInspectionEntity>() where TInspectionEntity : new() {
			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				var entities = dataContext.GetAll<TInspectionEntity>();
				if (entities == null) {
					return null;
				}
				return entities.ToList();
			}
		}

		/// <summary>
		/// Stores a newly added entity in the local data store.
		/// </summary>
		/// <param name="entity">New entity.</param>
		/// <typeparam name="TEntity">Type of entity.</typeparam>
		public void StoreNewEntity<TEntity>(TEntity entity) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("entity", entity);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Always an insert; StoreInspectionEntity is the path that can also update.
				dataContext.InsertMappedObject(entity);
			}
		}

		/// <summary>
		/// Stores an inspection entity, which can be new or existing.
		/// </summary>
		/// <param name="inspectionEntity">Inspection entity to save. Can either be a new or an existing entity.</param>
		/// <typeparam name="TInspectionEntity">Type of inspection entity to save.</typeparam>
		public void StoreInspectionEntity<TInspectionEntity>(TInspectionEntity inspectionEntity) where TInspectionEntity : InspectionEntity {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionEntity", inspectionEntity);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// A local-only entity goes through insert-or-update, so saving it repeatedly does
				// not add duplicate rows.
				if (inspectionEntity.IsLocalDataOnly) {
					// Insert the data as a new record.
					dataContext.InsertOrUpdateMappedObject(inspectionEntity);
				} else {
					// Update the existing record.
					inspectionEntity.IsDirty = true;
					// IsDirty is set before the write so the stored row carries the flag that
					// AssureInspectionEntityIsInSync checks before running its update action.
					dataContext.UpdateMappedObject(inspectionEntity);
				}
			}
		}

		/// <summary>
		/// Stores a new project's activities that is already linked to the project (by using object references).
		/// </summary>
		/// <param name="project">New project with activities that have already been linked.</param>
		public void StoreProjectActivitiesForNewProject(Project project) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("project.Activities", project.Activities);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Only the activities are inserted; the project itself is not stored here.
				dataContext.InsertMappedObjects(project.Activities);
			}
		}

		/// <summary>
		/// When a calculation gets converted to a new project, this method updates its linked inspection objects so they bind to the new project.
		/// </summary>
		/// <param name="project">New project that replaced a calculation.</param>
		public void UpdateInspectionObjectsForNewProject(Project project) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("project.CalculationId", project.CalculationId);
			if (project.CalculationId == Guid.Empty) {
				throw new ArgumentException("The calculation ID cannot be the empty GUID.", "project.CalculationId");
			}
			// project.Calculation must be set, and its InternalId must equal CalculationId.
			if (project.CalculationId != project.Calculation.InternalId) {
				throw new ArgumentException("The calculation ID's do not match.", "project.CalculationId");
			}

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Gets all inspection objects linked to same calc as project.
				var inspectionObjects = dataContext.InspectionObjects.Where(inspectionObject => inspectionObject.ProjectId == Guid.Empty && inspectionObject.CalculationId == project.CalculationId);

				// Update each object in the list so it links to the new project instead of the old calculatiation.
				bool transactionSucceeded = false;
				// Kept in a local so the restore below can put it back on each object.
				Calculation calculation = project.Calculation;
				try {
					dataContext.UpdateMappedObjectsTransactional(inspectionObjects, inspectionObject => {
						inspectionObject.Calculation = null;
						inspectionObject.CalculationId = Guid.Empty;
						inspectionObject.ProjectId = project.InternalId;
						inspectionObject.Project = project;
					});
					// Reached only when the transactional update returns without throwing.
					transactionSucceeded = true;
				} finally {
					// If this method fails (exception is thrown), then we want to reverse the changes as well. It's OK to break the chain.
					if (!transactionSucceeded) {
						try {
							// Recovery first tries to delete the calculation. The objects are
							// relinked to it only if that delete throws. Anything thrown here
							// propagates in place of the original exception.
							dataContext.DeleteMappedObject(project.Calculation);
						} catch {
							dataContext.UpdateMappedObjectsTransactional(inspectionObjects, inspectionObject => {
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
		/// Checks whether the inspection entity has been synchronized to the server, otherwise it takes appropriate action.
		/// </summary>
		/// <param name="dataContext">Data context to use.</param>
		/// <param name="inspectionEntity">Inspection entity to check.</param>
		/// <param name="createAction">Action to perform to create the entity and return the external ID.</param>
		/// <param name="updateAction">Action to perform to update the entity.</param>
		/// <typeparam name="TInspectionEntity">Type of inspection entity.</typeparam>
		public void AssureInspectionEntityIsInSync<TInspectionEntity>(TimeRegistrationDataContext dataContext, TInspectionEntity inspectionEntity, Func<TInspectionEntity, string> createAction, Action<TInspectionEntity> updateAction) where TInspectionEntity : InspectionEntity {
			// A null, empty or whitespace ExternalId counts as not yet created remotely.
			var onlineEntityExists = !String.IsNullOrWhiteSpace(inspectionEntity.ExternalId);

			// Create action.
			if (!onlineEntityExists && createAction != null) {
				// Create the entity.
				inspectionEntity.ExternalId = createAction(inspectionEntity);

				// Save the external ID to local database.
				var success = dataContext.UpdateMappedObject(inspectionEntity);
				// Example message: "Error saving Project data." when TInspectionEntity is Project.
				if (!success) {
					var errorMessage = String.Format("Error saving {0} data.", typeof(TInspectionEntity).Name);
					throw new SynchronizationException(errorMessage, inspectionEntity);
				}

				// Update action.
			} else if (inspectionEntity.IsDirty && updateAction != null) {
				// Update the entity.
				updateAction(inspectionEntity);

				// Update the dirty flag locally.
				inspectionEntity.IsDirty = false;
				// The remote update runs before the flag is cleared. If updateAction throws,
				// IsDirty stays true both in memory and in storage.
				var success = dataContext.UpdateMappedObject(inspectionEntity);
				if (!success) {
					var errorMessage = String.Format("Error saving {0} data.", typeof(TInspectionEntity).Name);
					throw new SynchronizationException(errorMessage, inspectionEntity);
				}
			}
		}

		/// <summary>
		/// Gets the value of the setting with the given name.
		/// </summary>
		/// <param name="context">Database context to use.</param>
		/// <param name="settingName">Name of setting.</param>
		private string GetSettingValue(TimeRegistrationDataContext context, string settingName) {
			// With duplicate names the first match wins. No match gives null, which
			// GetNextProjectNumber treats as 0.
			var matchingSetting = context.Settings.FirstOrDefault(setting => setting.Name == settingName);
			if (matchingSetting == null) {
				return null;
			}
			return matchingSetting.Value;
		}

		/// <summary>
		/// Deletes all project activities for the given project.
		/// </summary>
		/// <param name="project">The project to delete project activities for.</param>
		private void DeleteProjectActivitiesForNewProject(Project project) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("project.Activities", project.Activities);

			using (TimeRegistrationDataContext dataContext = new TimeRegistrationDataContext(this.Configuration)) {
				// Each activity is deleted on its own, with no surrounding transaction.
				foreach (ProjectActivity projectActivity in project.Activities) {
					dataContext.DeleteMappedObject(projectActivity);
				}
			}
		}
	}
}
