/*
 * Pushes locally created or changed customers, projects and inspection objects to the remote time
 * registration service, then rebuilds the local time registration SQLite store from the service's
 * reply. Synchronize runs the whole cycle in a fixed order: upload the parents before the
 * children, delete those local rows, fetch the synchronization data, copy the configured database
 * into a temporary file, wipe and refill its tables in one bulk import, and finally copy that file
 * over the local database. The generic AssureInspectionEntit* helpers do each upload, using the
 * Get*ToSynchronize query methods and the Persist* calls of one service client. That client is
 * created in the constructor and shared by every method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Exceptions;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;


namespace Galritro.App.Shared.Logic
{
    public class TimeRegistrationSynchronizationLogic : LogicBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the time registration synchronize proxy
        /// </summary>
        private TimeRegistrationSynchronizeClient timeRegistrationSynchronizeClient;

        #endregion

        /// <summary>
        /// The service client is built once per instance from SecuritySession.CurrentUser as it is
        /// at this moment, so every later upload and download goes out under that user.
        /// </summary>
        public TimeRegistrationSynchronizationLogic(Shared.Utility.BaseAppConfiguration configuration)
            : base(configuration)
        {
            timeRegistrationSynchronizeClient = new TimeRegistrationSynchronizeClient(SecuritySession.CurrentUser,this.Configuration);
        }

        /// <summary>
        /// Synchronise remote database with locally stored data.
        /// </summary>
        /// <param name="progressCallback">Callback that receives the progress messages</param>
        /// <param name="updatedTimestamp">Last time(s) customer, project or object were updated on the main database server (used for fast sync)</param>
        /// <param name="forceSync">Forced full database synchronization for time registration item</param>
        public void Synchronize(Action<string> progressCallback, DateTime updatedTimestamp, bool forceSync = false)
        {
          // Temporary database that the import writes into; it only replaces the live file at the
          // end of Synchronize. If a run stops early the file stays behind, and the check before
          // File.Copy below removes it on the next run.
          var localTimeRegistrationDatabasePathTasks = Path.Combine(Configuration.LocalDataPath, "Galritro_TimeRegistration_sync.s3db");
          using (var timeRegistrationDataContext = new TimeRegistrationDataContext(Configuration))
          {
            #region Sync Projects- Order Equipment- Order Object

            // Uploads run parents first (customers, then projects that hold CustomerId, then
            // objects that hold ProjectId), so a parent already has its ExternalId by the time a
            // child that references it is sent. The update action is null, so only entities
            // without an ExternalId are sent; dirty entities that already have one are skipped.
            this.AssureInspectionEntitiesAreInSync<Customer>(timeRegistrationDataContext, GetCustomersToSynchronize, timeRegistrationSynchronizeClient.PersistCustomer, null, progressCallback, Message.SynchronizationProgressBusyUploadingCustomerFormat);

            this.AssureInspectionEntitiesAreInSync<Project>(timeRegistrationDataContext, GetProjectsToSynchronize, timeRegistrationSynchronizeClient.PersistProject, null, progressCallback, Message.SynchronizationProgressBusyUploadingProjectFormat);

            this.AssureInspectionEntitiesAreInSync<InspectionObject>(timeRegistrationDataContext, GetInspectionObjectsToSynchronize, timeRegistrationSynchronizeClient.PersistInspectionObject, null, progressCallback, Message.SynchronizationProgressBusyUploadingInspectionObjectFormat);

            // Remove local data from the database
            timeRegistrationDataContext.DeleteAll<InspectionObject>();
            // The local rows are deleted only after every upload above has succeeded. An upload
            // failure throws before this point and leaves unsent rows in place for the next
            // attempt.
            timeRegistrationDataContext.DeleteAll<Project>();
            timeRegistrationDataContext.DeleteAll<Customer>();
            #endregion

            string message = Configuration.GetApplicationMessage(Message.SynchronizationProgressBusyRetrievingDatabase);
            // The callback is invoked directly, so callers must pass a non-null progressCallback
            // or this throws.
            progressCallback(message);

            // Retrieve databases
            TimeRegistrationSynchronizeResponse response = timeRegistrationSynchronizeClient.GetSynchronizationData(forceSync, updatedTimestamp);

            // Nothing local is touched after this check when the service reports failure; an empty
            // or whitespace ErrorMessage is replaced by the generic incomplete-synchronization
            // text.
            if (!response.Success)
            {
              string errorMessage = response.ErrorMessage;
              if ((string.IsNullOrWhiteSpace(errorMessage)))
              {
                errorMessage = Configuration.GetApplicationMessage(Message.ErrorSynchronizationIncompleteException);
              }
              throw new SynchronizationException(errorMessage);
            }

            // Clean the temp time registration database
            if (File.Exists(localTimeRegistrationDatabasePathTasks))
            {
              // File.Copy below is called without overwrite and throws IOException if the target
              // exists, so a file left by an earlier run must be removed first.
              File.Delete(localTimeRegistrationDatabasePathTasks);
            }

            // Copy the received time regstration database to the local data part so it holds the
            // correct data from the previous run (to maintain user's work)
            File.Copy(Configuration.TimeRegistrationDatabasePath, localTimeRegistrationDatabasePathTasks);

            // This text is passed to every InsertAll call as messageFormat and is sent to the
            // callback unchanged, without string.Format.
            message = Configuration.GetApplicationMessage(Message.SynchronizationProgressBusyImportingData);
            progressCallback(message);

            // Architectural hack.
            // Using the dataManager to copy the data over, but the dataManager is based on v4-SQLite (and the datafile from v3-SQLite is not upwards compatible)
            // Therefore first open the database with v4-SQLite, and then replace the downloaded database by the v4-database
            using (TimeRegistrationDataContext syncDataContext = new TimeRegistrationDataContext(localTimeRegistrationDatabasePathTasks))
            {
              // StartBulkImport is paired with EndBulkImport at the end of this block, so every
              // insert below belongs to the same bulk import.
              syncDataContext.StartBulkImport();
              // RegistrationType and LicensePlate are filled by plain loops further down, so these
              // deletes are their only clearing step. The types filled by InsertAll are deleted
              // again inside that method, and ProjectType is cleared only there.
              syncDataContext.DeleteAll<Organisation>();
              syncDataContext.DeleteAll<InspectionObjectType>();
              syncDataContext.DeleteAll<Activity>();
              syncDataContext.DeleteAll<ActivityLocation>();
              syncDataContext.DeleteAll<RegistrationType>();
              syncDataContext.DeleteAll<LicensePlate>();

              // Each InsertAll call gives a row a new InternalId and takes its ExternalId from the
              // service Id; the lambda copies only Name.
              this.InsertAll<TimeRegistrationSynchronizeResponse.IdNameResponseElement, Organisation>(syncDataContext, response.CoreTimeRegistrationData.Organisations, progressCallback, message, (syncOrganisation, newOrganisation) => { newOrganisation.Name = syncOrganisation.Name; });
              this.InsertAll<TimeRegistrationSynchronizeResponse.IdNameResponseElement, ProjectType>(syncDataContext, response.CoreTimeRegistrationData.ProjectTypes, progressCallback, message, (syncProjectType, newProjectType) => { newProjectType.Name = syncProjectType.Name; });
              // Inspection object types have to be stored before the customer tree below, because
              // each inspection object looks up its type by ExternalId in this table.
              this.InsertAll<TimeRegistrationSynchronizeResponse.IdNameResponseElement, InspectionObjectType>(syncDataContext, response.CoreTimeRegistrationData.InspectionObjectTypes, progressCallback, message, (syncInspectionObjectType, newInspectionObjectType) => { newInspectionObjectType.Name = syncInspectionObjectType.Name; });
              this.InsertAll<TimeRegistrationSynchronizeResponse.IdNameResponseElement, Activity>(syncDataContext, response.CoreTimeRegistrationData.ProjectActivities, progressCallback, message, (syncActivity, newActivity) => { newActivity.Name = syncActivity.Name; });

              // Insert all the registration types
              foreach (TimeRegistrationSynchronizeResponse.RegistrationType registrationType in response.CoreTimeRegistrationData.RegistrationTypes)
              {
                  // Only ExternalId and Name are set here; no InternalId is assigned, unlike the
                  // rows made by InsertAll.
                  RegistrationType newRegistrationType = new RegistrationType();
                  newRegistrationType.ExternalId = registrationType.Id;
                  newRegistrationType.Name = registrationType.Name;

                  syncDataContext.InsertMappedObject(newRegistrationType);
              }

              this.InsertAll<TimeRegistrationSynchronizeResponse.IdNameResponseElement, ActivityLocation>(syncDataContext, response.CoreTimeRegistrationData.ProjectActivityLocations, progressCallback, message, (syncLocation, newLocation) => { newLocation.Name = syncLocation.Name; });

              // Insert all the license plates
              foreach (string licensePlate in response.CoreTimeRegistrationData.LicensePlates)
              {
                  // License plates come as bare strings with no server id, so each gets a new
                  // Guid; a repeated string becomes a separate row.
                  LicensePlate newLicensePlate = new LicensePlate();
                  newLicensePlate.Id = Guid.NewGuid();
                  newLicensePlate.Name = licensePlate;

                  syncDataContext.InsertMappedObject(newLicensePlate);
              }

              int customerCount = 0;
              foreach (TimeRegistrationSynchronizeResponse.Customer syncCustomer in response.CoreTimeRegistrationData.Customers)
              {
                // The tree is rebuilt as customer, then its projects, then their objects. Children
                // are linked through the new InternalId values, not the server Ids, so the parent
                // has to be created before its children.
                Customer customer = new Customer();
                customer.InternalId = Guid.NewGuid();
                customer.ExternalId = syncCustomer.Id;
                customer.Name = syncCustomer.Name;
                syncDataContext.InsertMappedObject(customer);
                customerCount++;

                int projectCount = 0;
                foreach (TimeRegistrationSynchronizeResponse.Project syncProject in syncCustomer.projects)
                {
                  Project project = new Project();
                  project.InternalId = Guid.NewGuid();
                  project.ExternalId = syncProject.Id;
                  project.CustomerId = customer.InternalId;
                  // A null project name is stored as an empty string; the other text fields are
                  // copied as they are.
                  project.Name = syncProject.Name ?? string.Empty;
                  project.AllowItemRegistration = syncProject.AllowItemRegistration;
                  syncDataContext.InsertMappedObject(project);
                  projectCount++;

                  int inspectionObjectCount = 0;
                    foreach (TimeRegistrationSynchronizeResponse.InspectionObject syncInspectionObject in syncProject.objects)
                    {
                      // This is one query per object against the types inserted above, matched on
                      // the server's type id. For example, an object with ObjectTypeId "7" and no
                      // stored type with ExternalId "7" gets Guid.Empty and a null ObjectTypeName.
                      InspectionObjectType inspectionObjectType = syncDataContext.InspectionObjectTypes.FirstOrDefault(x => x.ExternalId == syncInspectionObject.ObjectTypeId);

                      InspectionObject inspectionObject = new InspectionObject();
                      inspectionObject.InternalId = Guid.NewGuid();
                      inspectionObject.ExternalId = syncInspectionObject.Id;
                      inspectionObject.ObjectTypeId = inspectionObjectType != null ? inspectionObjectType.InternalId : Guid.Empty;
                      inspectionObject.ProjectId = project.InternalId;
                      inspectionObject.Street = syncInspectionObject.Street;
                      inspectionObject.HouseNumber = syncInspectionObject.HouseNumber;
                      inspectionObject.Zipcode = syncInspectionObject.Zipcode;
                      inspectionObject.City = syncInspectionObject.City;
                      // Object type is optional, when this is encounterd the name
                      // will not be set due to doing the lookup of the
                      // inspectionObjectType here in android. Set the 
                      // type name directly.

                      inspectionObject.ObjectTypeName = inspectionObjectType != null ? inspectionObjectType.Name : null;

                      syncDataContext.InsertMappedObject(inspectionObject);
                      inspectionObjectCount++;
                    }
                }
              }

              // Store the week schedule.

              // First remove any existing records that were stored into the work task database.
              syncDataContext.DeleteAll<WeekSchedule>();
              // Week and day schedules are replaced in full on every run, so only the schedules in
              // this response remain.
              syncDataContext.DeleteAll<DaySchedule>();
              // Then insert the fresh data into the work task database.
              foreach (TimeRegistrationSynchronizeResponse.WeekSchedule syncWeekSchedule in response.CoreTimeRegistrationData.WeekSchedules)
              {
                  WeekSchedule weekSchedule = new WeekSchedule();
                  weekSchedule.InternalId = Guid.NewGuid();
                  weekSchedule.ExternalId = syncWeekSchedule.Id;
                  // With Convert.ToDateTime a null value becomes DateTime.MinValue, and a value
                  // that can't be converted throws, which ends the import before EndBulkImport.
                  weekSchedule.StartDate = Convert.ToDateTime(syncWeekSchedule.StartDate);
                  weekSchedule.EndDate = Convert.ToDateTime(syncWeekSchedule.EndDate);
                  // SyncTimestamp is local time when the row is written, not a value from the
                  // service.
                  weekSchedule.SyncTimestamp = DateTime.Now;
                  syncDataContext.InsertMappedObject(weekSchedule);

                  foreach (TimeRegistrationSynchronizeResponse.DaySchedule daySchedule in syncWeekSchedule.DaySchedules)
                  {
                      DaySchedule newDaySchedule = new DaySchedule();
                      newDaySchedule.Id = Guid.NewGuid();
                      // The link to the parent week is stored as the string form of its
                      // InternalId, not as a Guid.
                      newDaySchedule.WeekScheduleId = weekSchedule.InternalId.ToString();
                      newDaySchedule.DayOfWeek = daySchedule.DayOfWeek;
                      newDaySchedule.StartWork = Convert.ToDateTime(daySchedule.StartWork);
                      newDaySchedule.EndWork = Convert.ToDateTime(daySchedule.EndWork);
                      int breakDuration;

                      // A break duration that doesn't parse as an int leaves the property at its
                      // default. For example, "30" stores 30, while null or "30m" sets nothing.
                      if (int.TryParse(daySchedule.BreakDuration, out breakDuration))
                      {
                          newDaySchedule.BreakDuration = breakDuration;
                      }
                      
                      syncDataContext.InsertMappedObject(newDaySchedule);
                  }
              }

              syncDataContext.EndBulkImport();
            }
          }

          // Overwrite local task data with newly received data
          string timeRegistrationDatabasePath = Path.Combine(Configuration.LocalDataPath, "GalritroTimeRegistration.s3db");
          // This runs after both using blocks have ended, so the live database is overwritten
          // (overwrite is true) only when the whole import has finished. The temporary file is
          // removed afterwards.
          File.Copy(localTimeRegistrationDatabasePathTasks, timeRegistrationDatabasePath, true);
          File.Delete(localTimeRegistrationDatabasePathTasks);
        }

        /// <summary>
        /// Uploads only new projects, in their own data context, without downloading. Their
        /// customers have to have ExternalIds already, because this call doesn't upload customers
        /// first.
        /// </summary>
        public void PersistProject(Action<string> progressCallback)
        {
            using (var timeRegistrationDataContext = new TimeRegistrationDataContext(Configuration))
            {
                #region Sync Projects- Order Equipment- Order Object

                this.AssureInspectionEntitiesAreInSync<Project>(timeRegistrationDataContext, GetProjectsToSynchronize, timeRegistrationSynchronizeClient.PersistProject, null, progressCallback, Message.SynchronizationProgressBusyUploadingProjectFormat);
                #endregion
            }
        }

        /// <summary>
        /// Uploads only customers that have no ExternalId yet, in their own data context. Local
        /// data isn't deleted and nothing is downloaded.
        /// </summary>
        public void PersistCustomer(Action<string> progressCallback)
        {
            using (var timeRegistrationDataContext = new TimeRegistrationDataContext(Configuration))
            {
                #region Sync Customers- Order Equipment- Order Object

                this.AssureInspectionEntitiesAreInSync<Customer>(timeRegistrationDataContext, GetCustomersToSynchronize, timeRegistrationSynchronizeClient.PersistCustomer, null, progressCallback, Message.SynchronizationProgressBusyUploadingCustomerFormat);
                #endregion
            }
        }

        /// <summary>
        /// Uploads only new inspection objects. Their projects and customers aren't uploaded here,
        /// so they should be in sync first.
        /// </summary>
        public void PersistInspectionObject(Action<string> progressCallback)
        {
            using (var timeRegistrationDataContext = new TimeRegistrationDataContext(Configuration))
            {
                #region Sync ObjectEquipment

                this.AssureInspectionEntitiesAreInSync<InspectionObject>(timeRegistrationDataContext, GetInspectionObjectsToSynchronize, timeRegistrationSynchronizeClient.PersistInspectionObject, null, progressCallback, Message.SynchronizationProgressBusyUploadingInspectionObjectFormat);
                #endregion
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when the WeekSchedules table can't be reached, so callers can
        /// treat that value as "never synchronized".
        /// </summary>
        public DateTime GetLastSyncTimestamp()
        {
            var lastSynchronized = DateTime.MinValue;
            using (var timeRegistrationDataContext = new TimeRegistrationDataContext(this.Configuration))
            {
                // You can call an invalid database!
                if (timeRegistrationDataContext.WeekSchedules != null)
                {
                    lastSynchronized = timeRegistrationDataContext.LastSynchronizedTimestamp();
                }
            }
            return lastSynchronized;
        }

        /// <summary>
        /// Makes sure one inspection object and its whole parent chain exist on the service, in the
        /// order customer, project, object, so each child is sent after its parent has an
        /// ExternalId.
        /// </summary>
        internal void AssureWorkOrderObjectTreeIsInSync(TimeRegistrationDataContext dataContext, InspectionObject inspectionObject)
        {
            // The checks run in this order because each one dereferences the property checked
            // before it. A null Project is reported as such rather than as a
            // NullReferenceException.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObject", inspectionObject);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObject.Project", inspectionObject.Project);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObject.Project.Customer", inspectionObject.Project.Customer);

            try
            {
                this.AssureInspectionEntityIsInSync<Customer>(dataContext, inspectionObject.Project.Customer, timeRegistrationSynchronizeClient.PersistCustomer, null);
                this.AssureInspectionEntityIsInSync<Project>(dataContext, inspectionObject.Project, timeRegistrationSynchronizeClient.PersistProject, null);
                this.AssureInspectionEntityIsInSync<InspectionObject>(dataContext, inspectionObject, timeRegistrationSynchronizeClient.PersistInspectionObject, null);

            }
            catch (ServiceException serviceException)
            {
                // When the service doesn't say which entity failed, the inspection object passed
                // in is blamed, so the SynchronizationException always carries an entity.
                InspectionEntity failedInspectionEntity = serviceException.InspectionEntity == null
                                                              ? inspectionObject
                                                              : serviceException.InspectionEntity;
                throw new SynchronizationException("Error interacting with the TallaZa service.", serviceException, failedInspectionEntity);
            }

        }

        /// <summary>
        /// Runs retrieveAction once and then brings each returned entity in sync, reporting 1-based
        /// progress. The format receives {0} as the position and {1} as the total; with three
        /// projects the callback gets (1,3), (2,3) and (3,3). A null result is skipped without a
        /// message, and an empty result sends no message.
        /// </summary>
        public void AssureInspectionEntitiesAreInSync<TInspectionEntity>(
            TimeRegistrationDataContext dataContext,
            Func<TimeRegistrationDataContext, IEnumerable<TInspectionEntity>> retrieveAction,
            Func<TInspectionEntity, string> createAction,
            Action<TInspectionEntity> updateAction,
            Action<string> progressCallback,
            Message progressMessageFormat) where TInspectionEntity : InspectionEntity, new()
        {
            IEnumerable<TInspectionEntity> inspectionEntitiesToSynchronize = retrieveAction(dataContext);
            if (inspectionEntitiesToSynchronize != null)
            {
                string message = Configuration.GetApplicationMessage(progressMessageFormat);
                // Count() enumerates the sequence once and foreach enumerates it again. The
                // Get*ToSynchronize methods return lists, so both passes see the same items.
                var totalCount = inspectionEntitiesToSynchronize.Count();
                int i = 1;
                foreach (TInspectionEntity inspectionEntityToSynchronize in inspectionEntitiesToSynchronize)
                {
                    string progressMessage = string.Format(message, i++, totalCount);
                    progressCallback(progressMessage);
                    AssureInspectionEntityIsInSync(dataContext, inspectionEntityToSynchronize, createAction, updateAction);
                }
            }
        }

        /// <summary>
        /// Chooses a single action per entity. If it has no ExternalId and createAction is given,
        /// it is created and the returned id is saved. Otherwise, if it is dirty and updateAction
        /// is given, it is updated and its flag cleared. In every other case nothing happens.
        /// </summary>
        public void AssureInspectionEntityIsInSync<TInspectionEntity>(
            TimeRegistrationDataContext dataContext,
            TInspectionEntity inspectionEntity,
            Func<TInspectionEntity, string> createAction,
            Action<TInspectionEntity> updateAction) where TInspectionEntity : InspectionEntity
        {
            // An ExternalId that is null, empty or only whitespace marks the entity as never sent
            // to the service.
            bool inspectionEntityIsNew = string.IsNullOrWhiteSpace(inspectionEntity.ExternalId);

            if (inspectionEntityIsNew && createAction != null)
            {
                // The create branch doesn't reset IsDirty. For example, a new dirty project gets
                // its ExternalId but stays dirty, so a later pass with an update action would send
                // it again.
                inspectionEntity.ExternalId = createAction(inspectionEntity);

                // A false result from UpdateMappedObject is turned into a SynchronizationException
                // that names the entity type and carries the entity, so the service id just
                // obtained isn't lost silently.
                bool updated = dataContext.UpdateMappedObject(inspectionEntity);
                if (!updated)
                {
                    string message = string.Format("Error saving {0} data.", typeof(TInspectionEntity).Name);
                    throw new SynchronizationException(message, inspectionEntity);                    
                }
            }
            else if (inspectionEntity.IsDirty && updateAction != null)
            {
                updateAction(inspectionEntity);
                // The flag is cleared before saving, so the stored row is marked clean only when
                // the save below succeeds.
                inspectionEntity.IsDirty = false;

                bool updated = dataContext.UpdateMappedObject(inspectionEntity);
                if (!updated)
                {
                    string message = string.Format("Error saving {0} data.", typeof(TInspectionEntity).Name);
                    throw new SynchronizationException(message, inspectionEntity);
                }
            }
        }


        /// <summary>
        /// Replaces every row of one reference type with the rows from the service. All existing
        /// rows of TInspectionEntity are deleted first, the callback gets messageFormat once rather
        /// than per item, and each item is inserted with a new InternalId and the service Id as
        /// ExternalId. A null syncEntities throws in the foreach after the delete has run.
        /// </summary>
        private void InsertAll<TSyncEntity, TInspectionEntity>(TimeRegistrationDataContext dataContext, IEnumerable<TSyncEntity> syncEntities, Action<string> progressCallback, string messageFormat, Action<TSyncEntity, TInspectionEntity> fillAction)
            where TSyncEntity : TimeRegistrationSynchronizeResponse.IdNameResponseElement
            where TInspectionEntity : InspectionEntity, new()
        {
            dataContext.DeleteAll<TInspectionEntity>();
            progressCallback(messageFormat);
            foreach (TSyncEntity syncEntity in syncEntities)
            {
                TInspectionEntity inspectionEntity = new TInspectionEntity();
                inspectionEntity.InternalId = Guid.NewGuid();
                inspectionEntity.ExternalId = syncEntity.Id;

                fillAction(syncEntity, inspectionEntity);

                dataContext.InsertMappedObject(inspectionEntity);
            }
        }

        /// <summary>
        /// Selects the projects to upload, meaning those without an ExternalId or marked dirty, and
        /// attaches their related rows so the upload can read them. ToList keeps the loaded
        /// objects, so the navigation properties set in the loop are on the entities returned.
        /// </summary>
        public IEnumerable<Project> GetProjectsToSynchronize(TimeRegistrationDataContext dataContext)
        {
            // Every lookup below uses FirstOrDefault, so a missing related row leaves that
            // navigation property null instead of throwing.
            var projectsToSynchronize = dataContext.Projects.Where(project => string.IsNullOrWhiteSpace(project.ExternalId) || project.IsDirty)
                               .ToList();
            foreach (Project project in projectsToSynchronize)
            {
                // Conditionally load navigation properties

                // The Customer entity is mandatory, it's always present.
                project.Customer = dataContext.Customers.FirstOrDefault(customer => customer.InternalId == project.CustomerId);

                // The Project-type entity is mandatory, it's always present.
                project.ProjectType = dataContext.ProjectTypes.FirstOrDefault(projectType => projectType.InternalId == project.ProjectTypeId);

                // The Organisation entity is mandatory, it's always present.
                project.Organisation = dataContext.Organisations.FirstOrDefault(organisation => organisation.InternalId == project.OrganisationId);

                // Project-activity is optional, clear all activities in the first place
                project.Activities = dataContext.ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId)
                                .ToList();

                // Each project activity also gets its Activity and ActivityLocation attached; an
                // ActivityLocationId that matches no row leaves ActivityLocation null.
                foreach (ProjectActivity projectActivity in project.Activities)
                {
                    // The Activity entity is mandatory, it's present in a ProjectActivity
                    projectActivity.Activity = dataContext.Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
                    // Conditional: The activitylocation may not be present on the ProjectActivity
                    projectActivity.ActivityLocation = dataContext.ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
                }
            }
            return projectsToSynchronize;
        }

        /// <summary>
        /// Selects inspection objects without an ExternalId or marked dirty and attaches Project
        /// and ObjectType, the same way as for projects. The attached Project's Customer isn't
        /// loaded here.
        /// </summary>
        public IEnumerable<InspectionObject> GetInspectionObjectsToSynchronize(TimeRegistrationDataContext dataContext)
        {
            var workOrderObjectsToSynchronize = dataContext.InspectionObjects.Where(inspectionObject => string.IsNullOrWhiteSpace(inspectionObject.ExternalId) || inspectionObject.IsDirty)
                                                      .ToList();
            foreach (InspectionObject inspectionObject in workOrderObjectsToSynchronize)
            {
                // Conditionally load navigation properties

                // The Customer/Project entity is mandatory, it's always present.
                inspectionObject.Project = dataContext.Projects.FirstOrDefault(project => project.InternalId == inspectionObject.ProjectId);

                // The Object-type entity is mandatory, it's always present.
                inspectionObject.ObjectType = dataContext.InspectionObjectTypes.FirstOrDefault(inspectionObjectType => inspectionObjectType.InternalId == inspectionObject.ObjectTypeId);

            }
            return workOrderObjectsToSynchronize;
        }

        /// <summary>
        /// Selects customers without an ExternalId or marked dirty, and resets CustomerTypeId on
        /// each selected customer to Guid.Empty. The reset is made in memory, so it goes with the
        /// entity into PersistCustomer and into the UpdateMappedObject call that follows a create.
        /// </summary>
        private IEnumerable<Customer> GetCustomersToSynchronize(TimeRegistrationDataContext dataContext)
        {
            var customersToSynchronize = dataContext.Customers.Where(customer => string.IsNullOrWhiteSpace(customer.ExternalId) || customer.IsDirty)
                               .ToList();
            foreach (Customer customer in customersToSynchronize)
            {
                customer.CustomerTypeId = default(Guid);
            }
            return customersToSynchronize;
        }
    }
}
