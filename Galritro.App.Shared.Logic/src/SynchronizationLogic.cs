/*
 * Keeps a local inspection database and a remote service in step, in two phases. First, local
 * entities that were never sent (blank ExternalId) or are marked dirty are uploaded through the
 * inspection entity client in parent-first order, and each stores the remote identifier the
 * service returns. Then the full data set is fetched through the synchronization client and
 * written into a copy of the local database. In that copy the user-owned tables are emptied and
 * rebuilt with fresh InternalIds, while the core and matrix tables are rebuilt only when the
 * response asks for it. The copy then replaces the database file, and the single-item entry points
 * reuse the same helpers but also upload the parent chain first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using SReq = Galritro.App.Shared.DataAccess.ServiceAccess.SynchronizationResponse;
using System.IO;

namespace Galritro.App.Shared.Logic
{
    /// <summary>
    /// Retrieve and persist calculations, projects, inspection object, inspection object parts, objects types, intensities, defect types...
    /// </summary>
    public class SynchronizationLogic : LogicBase
    {
        /// <summary>
        /// Client used for every single-entity upload; its Persist calls return the remote
        /// identifier that is stored as ExternalId.
        /// </summary>
        private InspectionEntityClient inspectionEntityClient;
        /// <summary>
        /// Client used only to fetch the full synchronization data set in Synchronize.
        /// </summary>
        private SynchronizationClient synchronizationClient;


        /// <summary>
        /// The current user is read once here for both clients, so a later change of
        /// SecuritySession.CurrentUser does not reach this instance.
        /// </summary>
        public SynchronizationLogic(BaseAppConfiguration configuration) :
            base(configuration)
        {
            this.inspectionEntityClient = new InspectionEntityClient(SecuritySession.CurrentUser, this.Configuration);
            this.synchronizationClient = new SynchronizationClient(SecuritySession.CurrentUser, Configuration);
        }

        /// <summary>
        /// Persist the given inspection image
        /// </summary>
        /// <param name="picture"></param>
        /// <param name="inspectionObjectPart"></param>
        public void SynchronizeInspectionImage(Picture picture, InspectionObjectPart inspectionObjectPart)
        {
            // Uploads one picture on its own. Passing true makes the helper first upload the
            // customer, project, inspection object and part chain, so the part has an ExternalId
            // before the picture is sent.
            using (InspectionDataContext dataContext = new InspectionDataContext(this.Configuration))
            {
                this.AssureInspectionImageIsInSync(dataContext, picture, inspectionObjectPart, true);
            }
        }

        /// <summary>
        /// Persist the given inspection
        /// </summary>
        /// <param name="inspection"></param>
        public void SynchronizeInspection(Inspection inspection)
        {
            // Uploads one inspection. Passing true makes the helper first upload its picture (with
            // that picture's parent chain) and its cause. On success the inspection row is removed
            // from the local database.
            using (InspectionDataContext dataContext = new InspectionDataContext(this.Configuration))
            {
                this.AssureInspectionIsInSync(dataContext, inspection, true);
            }
        }

        /// <summary>
        /// Save all inspection related entities to the local storage.
        /// 
        /// </summary>
        /// <param name="progressCallback">
        /// The function to call to deliver progress updates. The parameter is a textual progress message.
        /// </param>
        public void Synchronize(Action<string> progressCallback, bool uploadNewData = true, bool forceCompleteSynchronization = false)
        {
            // Working copy that receives the downloaded data. It replaces the database file only
            // after every step below has succeeded, so a failure before the final copy leaves the
            // live database without any downloaded data. A leftover copy from such a run is
            // deleted at the start of the next run.
            string synchronizationDBFilenamePath = Path.Combine(this.Configuration.LocalDataPath, "Galritro_sync.s3db");

            using (InspectionDataContext dataContext = new InspectionDataContext(this.Configuration))
            {
                // Upload phase, parent first: customers, projects, inspection objects, parts and
                // causes, then pictures and inspections, so each child is sent after its parent
                // has an ExternalId. Only causes get an update action; for the other four types a
                // dirty entity that already has an ExternalId is left as it is.
                if (uploadNewData)
                {
                    AssureInspectionEntitiesAreInSync<Customer>(dataContext, this.GetCustomersToSynchronize, inspectionEntityClient.PersistCustomer, null, progressCallback, Message.SynchronizationMessageSubmittingCustomer);
                    AssureInspectionEntitiesAreInSync<Project>(dataContext, this.GetProjectsToSynchronize, inspectionEntityClient.PersistProject, null, progressCallback, Message.SynchronizationMessageSubmittingProject);
                    AssureInspectionEntitiesAreInSync<InspectionObject>(dataContext, this.GetInspectionObjectsToSynchronize, inspectionEntityClient.PersistInspectionObject, null, progressCallback, Message.SynchronizationMessageSubmittingInspectionObject);
                    AssureInspectionEntitiesAreInSync<InspectionObjectPart>(dataContext, this.GetInspectionObjectPartsToSynchronize, inspectionEntityClient.PersistInspectionObjectPart, null, progressCallback, Message.SynchronizationMessageSubmittingInspectionObjectPart);
                    AssureInspectionEntitiesAreInSync<Cause>(dataContext, this.GetCausesToSynchronize, inspectionEntityClient.PersistCause, inspectionEntityClient.UpdateCause, progressCallback, Message.SynchronizationMessageSubmittingCause);
                    // false skips the per-picture parent upload because the four calls above have
                    // already handled customers, projects, objects and parts.
                    this.AssureInspectionImagesAreInSync(dataContext, progressCallback, false);
                    // false relies on the earlier steps for pictures and causes; every inspection
                    // sent here is deleted locally.
                    this.AssureInspectionsAreInSync(dataContext, progressCallback, false);
                }

                // Retrieving data from the service
                string message = Configuration.GetApplicationMessage(Message.SynchronizationMessageRetrievingSynchronizationData);
                progressCallback(message);

                // forceCompleteSynchronization is passed for both request parameters.
                SynchronizationResponse synchronizationResponse = synchronizationClient.GetSynchronizationData(forceCompleteSynchronization, forceCompleteSynchronization);

                // A failed response stops the run before any file is touched; a blank error text
                // is replaced with the generic unknown-error message.
                if (!synchronizationResponse.Success)
                {
                    string errorMessage = synchronizationResponse.ErrorMessage;
                    if (string.IsNullOrWhiteSpace(errorMessage))
                        errorMessage = Configuration.GetApplicationMessage(Message.ApplicationMessageUnknownError);
                    throw new SynchronizationException(errorMessage);
                }

                // Create a synchronization database file by copying the user's current database
                if(File.Exists(synchronizationDBFilenamePath))
                {
                    // A file left by an interrupted run is removed, because File.Copy without the
                    // overwrite flag throws when the target exists.
                    File.Delete(synchronizationDBFilenamePath);
                }
                // Starting from a copy keeps the tables that are not cleared below, such as
                // Settings and, when no refresh is requested, the core and matrix data, with their
                // existing InternalIds.
                File.Copy(this.Configuration.DatabasePath, synchronizationDBFilenamePath);

                message = Configuration.GetApplicationMessage(Message.SynchronizationMessageSynchronizingDataLocally);
                progressCallback(message);

                using (InspectionDataContext syncDataContext = new InspectionDataContext(synchronizationDBFilenamePath))
                {
                    // Clear the synchronization database file
                    syncDataContext.DeleteAll<Inspection>();
                    // User data tables are always emptied and rebuilt from the response. Any local
                    // inspection, picture or never-sent entity that the upload phase did not send,
                    // for example when uploadNewData is false, is therefore absent from the new
                    // database.
                    syncDataContext.DeleteAll<Picture>();
                    syncDataContext.DeleteAll<InspectionObjectPart>();
                    syncDataContext.DeleteAll<InspectionObject>();
                    syncDataContext.DeleteAll<Project>();
                    syncDataContext.DeleteAll<Calculation>();
                    syncDataContext.DeleteAll<Customer>();
                    syncDataContext.DeleteAll<CustomerType>();

                    // Insert the core data
                    if (synchronizationResponse.RefreshCoreData)
                    {
                        // Core data is replaced only when the response sets RefreshCoreData;
                        // otherwise the copied tables and their InternalIds stay.
                        message = Configuration.GetApplicationMessage(Message.SynchronizationMessageRefreshingCoreData);
                        progressCallback(message);

                        // InsertAll also clears its own target table, so ProjectType, which is not
                        // listed here, is still emptied before its rows are inserted.
                        syncDataContext.DeleteAll<ActivityLocation>();
                        syncDataContext.DeleteAll<Activity>();
                        syncDataContext.DeleteAll<InspectionObjectType>();
                        syncDataContext.DeleteAll<Organisation>();
                        // Each element becomes a new row with a fresh InternalId and the server Id
                        // as ExternalId; the lambda copies the Name.
                        this.InsertAll<SReq.IdNameResponseElement, Organisation>(syncDataContext, synchronizationResponse.CoreData.Organisations, progressCallback, message, (syncOrganisation, newOrganisation) => newOrganisation.Name = syncOrganisation.Name);
                        this.InsertAll<SReq.IdNameResponseElement, ProjectType>(syncDataContext, synchronizationResponse.CoreData.ProjectTypes, progressCallback, message, (syncProjectType, newProjectType) => newProjectType.Name = syncProjectType.Name);
                        this.InsertAll<SReq.IdNameResponseElement, InspectionObjectType>(syncDataContext, synchronizationResponse.CoreData.InspectionObjectTypes, progressCallback, message, (syncInspectionObjectType, newInspectionObjectType) => newInspectionObjectType.Name = syncInspectionObjectType.Name);
                        this.InsertAll<SReq.IdNameResponseElement, Activity>(syncDataContext, synchronizationResponse.CoreData.ProjectActivities, progressCallback, message, (syncActivity, newActivity) => newActivity.Name = syncActivity.Name);
                        this.InsertAll<SReq.IdNameResponseElement, ActivityLocation>(syncDataContext, synchronizationResponse.CoreData.ProjectActivityLocations, progressCallback, message, (syncLocation, newLocation) => newLocation.Name = syncLocation.Name);
                    }

                    message = Configuration.GetApplicationMessage(Message.SynchronizationMessageSynchronizingDataLocally);
                    progressCallback(message);

                    // Everything up to EndBulkImport is inserted inside one bulk import on the
                    // working copy; the core data above is inserted before it starts.
                    syncDataContext.StartBulkImport();

                    if (synchronizationResponse.RefreshInspectionMatrix)
                    {
                        // Refresh the InspectionMatrix
                        message = Configuration.GetApplicationMessage(Message.SynchronizationMessageRefreshingInspectionMatrix);
                        progressCallback(message);

                        // Every matrix table is emptied so that rules, elements, surfaces,
                        // defects, stages and causes are rebuilt together with the lookups they
                        // point to.
                        syncDataContext.DeleteAll<Cause>();
                        syncDataContext.DeleteAll<DevelopmentStage>();
                        syncDataContext.DeleteAll<Defect>();
                        syncDataContext.DeleteAll<Surface>();
                        syncDataContext.DeleteAll<Element>();
                        syncDataContext.DeleteAll<MatrixScoreRule>();
                        syncDataContext.DeleteAll<DefectType>();
                        syncDataContext.DeleteAll<Intensity>();
                        syncDataContext.DeleteAll<Scope>();

                        // The three lookup tables go in first because the rules and defects below
                        // refer to them.
                        this.InsertAll<SReq.IdNameResponseElement, Intensity>(syncDataContext, synchronizationResponse.InspectionMatrixData.Intensities, progressCallback, message, (syncIntensity, newIntensity) => newIntensity.Name = syncIntensity.Name);
                        this.InsertAll<SReq.IdNameResponseElement, Scope>(syncDataContext, synchronizationResponse.InspectionMatrixData.Scopes, progressCallback, message, (syncScope, newScope) => newScope.Name = syncScope.Name);
                        this.InsertAll<SReq.IdNameResponseElement, DefectType>(syncDataContext, synchronizationResponse.InspectionMatrixData.DefectTypes, progressCallback, message, (syncDefectType, newDefectType) => newDefectType.Name = syncDefectType.Name);

                        // Load certain modified inspection matrix data back for use with a just-inserted counterpart.
                        IEnumerable<DefectType> storedDefectTypes = syncDataContext.DefectTypes.ToArray();
                        // Reading the rows back yields the InternalIds just generated. ToArray
                        // keeps them in memory, so each lookup in the loops below runs against
                        // these arrays.
                        IEnumerable<Intensity> storedIntensities = syncDataContext.Intensities.ToArray();
                        IEnumerable<Scope> storedScopes = syncDataContext.Scopes.ToArray();

                        // Each rule arrives with server Ids and is stored with local InternalIds.
                        // For example, a rule with DefectTypeId "D7", IntensityId "I2", ScopeId
                        // "S1" and Score 3 finds the stored rows whose ExternalId is "D7", "I2"
                        // and "S1" and stores their InternalIds with score 3. A missing lookup
                        // aborts the whole run with a SynchronizationException.
                        foreach (SReq.MatrixScoreRule syncMatrixScoreRule in synchronizationResponse.InspectionMatrixData.Matrix)
                        {
                            DefectType defectType = storedDefectTypes.FirstOrDefault(storedDefectType => storedDefectType.ExternalId == syncMatrixScoreRule.DefectTypeId);

                            if (defectType == null)
                            {
                                throw new SynchronizationException("errorMessage");
                            }

                            Intensity intensity = storedIntensities.FirstOrDefault(storedIntensity => storedIntensity.ExternalId == syncMatrixScoreRule.IntensityId);
                            if (intensity == null)
                            {
                                throw new SynchronizationException("errorMessage");
                            }


                            Scope scope = storedScopes.FirstOrDefault(storedScope => storedScope.ExternalId == syncMatrixScoreRule.ScopeId);
                            if (scope == null)
                            {
                                throw new SynchronizationException("errorMessage");
                            }

                            // The rule gets no ExternalId; only a new InternalId, the three
                            // foreign keys and the score are stored.
                            MatrixScoreRule syncMatrixScoreRuleDO = new MatrixScoreRule();
                            syncMatrixScoreRuleDO.InternalId = Guid.NewGuid();
                            syncMatrixScoreRuleDO.DefectTypeId = defectType.InternalId;
                            syncMatrixScoreRuleDO.IntensityId = intensity.InternalId;
                            syncMatrixScoreRuleDO.ScopeId = scope.InternalId;
                            syncMatrixScoreRuleDO.Score = syncMatrixScoreRule.Score;
                            syncDataContext.InsertMappedObject<MatrixScoreRule>(syncMatrixScoreRuleDO);
                        }

                        // Elements, surfaces, defects, development stages and causes are nested in
                        // the response. Each child is inserted after its parent and linked through
                        // the parent's new InternalId.
                        foreach(SReq.Element syncElement in synchronizationResponse.InspectionMatrixData.Elements)
                        {
                            Element elementDO = new Element();
                            elementDO.InternalId = Guid.NewGuid();
                            elementDO.ExternalId = syncElement.Id;
                            elementDO.Name = syncElement.Name;
                            syncDataContext.InsertMappedObject(elementDO);

                            foreach(SReq.Surface syncSurface in syncElement.Surfaces)
                            {
                                Surface surfaceDO = new Surface();
                                surfaceDO.InternalId = Guid.NewGuid();
                                surfaceDO.ExternalId = syncSurface.Id;
                                surfaceDO.Name = syncSurface.Name;
                                surfaceDO.ElementId = elementDO.InternalId;
                                syncDataContext.InsertMappedObject(surfaceDO);

                                foreach(SReq.Defect syncDefect in syncSurface.Defects)
                                {
                                    // Defects are linked to their type the same way rules are, and
                                    // an unknown DefectTypeId aborts the run.
                                    DefectType defectType = storedDefectTypes.FirstOrDefault(storedDefectType => storedDefectType.ExternalId == syncDefect.DefectTypeId);

                                    if (defectType == null)
                                    {
                                        throw new SynchronizationException("errorMessage");
                                    }

                                    Defect defectDO = new Defect();
                                    defectDO.InternalId = Guid.NewGuid();
                                    defectDO.ExternalId = syncDefect.Id;
                                    defectDO.Name = syncDefect.Name;
                                    defectDO.DefectTypeId = defectType.InternalId;
                                    defectDO.SurfaceId = surfaceDO.InternalId;
                                    syncDataContext.InsertMappedObject(defectDO);

                                    foreach(SReq.IdNameResponseElement syncDevelopmentStage in syncDefect.DevelopmentStages)
                                    {
                                        DevelopmentStage developmentStageDO = new DevelopmentStage();
                                        developmentStageDO.InternalId = Guid.NewGuid();
                                        developmentStageDO.ExternalId = syncDevelopmentStage.Id;
                                        developmentStageDO.Name = syncDevelopmentStage.Name;
                                        developmentStageDO.DefectId = defectDO.InternalId;
                                        syncDataContext.InsertMappedObject(developmentStageDO);
                                    }

                                    // The Cause table is emptied only when the matrix is
                                    // refreshed, so only then are local causes replaced by the
                                    // server's causes for each defect.
                                    foreach(SReq.IdNameResponseElement syncCause in syncDefect.Causes)
                                    {
                                        Cause causeDO = new Cause();
                                        causeDO.InternalId = Guid.NewGuid();
                                        causeDO.ExternalId = syncCause.Id;
                                        causeDO.Name = syncCause.Name;
                                        causeDO.DefectId = defectDO.InternalId;
                                        syncDataContext.InsertMappedObject(causeDO);
                                    }
                                }                                    
                            }
                        }
                    }

                    // The customer tree below is rebuilt on every run, whatever the refresh flags
                    // say.
                    message = Configuration.GetApplicationMessage(Message.SynchronizationMessageRefreshingCalculationTree);
                    progressCallback(message);

                    // Customer types, customers, calculations, projects, inspection objects and
                    // parts are inserted top-down. Each child takes its parent's newly generated
                    // InternalId as its foreign key.
                    foreach (SReq.CustomerType syncCustomerType in synchronizationResponse.CustomerTypes)
                    {
                        CustomerType customerTypeDO = new CustomerType() 
                        {
                            InternalId = Guid.NewGuid(),
                            ExternalId = syncCustomerType.Id,
                            Name = syncCustomerType.Name,
                        };
                        syncDataContext.InsertMappedObject<CustomerType>(customerTypeDO);

                        foreach (SReq.Customer syncCustomer in syncCustomerType.Customers)
                        {
                            Customer customerDO = new Customer() 
                            {
                                InternalId = Guid.NewGuid(),
                                ExternalId = syncCustomer.Id,
                                Name = syncCustomer.Name,
                                CustomerTypeId = customerTypeDO.InternalId,
                            };
                            syncDataContext.InsertMappedObject<Customer>(customerDO);

                            foreach (SReq.Calculation syncCalculation in syncCustomer.Calculations)
                            {
                                Calculation calculation = new Calculation() 
                                {
                                    InternalId = Guid.NewGuid(),
                                    ExternalId = syncCalculation.Id,
                                    Name = syncCalculation.Name,
                                    CustomerId = customerDO.InternalId,
                                };
                                syncDataContext.InsertMappedObject<Calculation>(calculation);

                                // The lambda is the only difference between the calculation and
                                // project paths: it sets which parent the inspection object
                                // belongs to before insertion.
                                this.SynchronizeInspectionObjects(syncDataContext, syncCalculation.Objects, (inspectionObject) => inspectionObject.CalculationId = calculation.InternalId, progressCallback, message);
                            }

                            foreach (SReq.Project syncProject in syncCustomer.Projects)
                            {
                                Project projectDO = new Project() 
                                {
                                    InternalId = Guid.NewGuid(),
                                    ExternalId = syncProject.Id,
                                    Name = syncProject.Name,
                                    CustomerId = customerDO.InternalId,
                                    AllowItemRegistration = false, // ATTENTION: All projects are off-limit
                                };
                                syncDataContext.InsertMappedObject<Project>(projectDO);

                                // Same helper, now attaching each inspection object to the project
                                // instead of a calculation.
                                this.SynchronizeInspectionObjects(syncDataContext, syncProject.Objects, (inspectionObject) => inspectionObject.ProjectId = projectDO.InternalId, progressCallback, message);
                            }
                        }
                    }

                    // Closes the bulk import opened above; the setting remapping below runs
                    // outside it.
                    syncDataContext.EndBulkImport();

                    // Every part has a new InternalId in the copy, so the remembered last-used
                    // part id is remapped through the part's ExternalId. For example, the stored
                    // id names live part P with ExternalId "X"; the copy's part with ExternalId
                    // "X" has the new id Q, so Q becomes the stored value.
                    Setting userInternalInspectionObjectPartIdSetting = dataContext.Settings.FirstOrDefault(setting => setting.Name == "LastUsedInternalInspectionObjectPartId");
                    if (userInternalInspectionObjectPartIdSetting != null)
                    {
                        // Look up the last used inspection object part in the user's current data
                        Guid internalIdentifier = new Guid(userInternalInspectionObjectPartIdSetting.Value);
                        // new Guid throws on text that is not a valid Guid, which aborts the run
                        // before the file swap.
                        InspectionObjectPart lastInspectionObjectPart = dataContext.InspectionObjectParts.FirstOrDefault(iop => iop.InternalId == internalIdentifier);
                        // If the part, or its counterpart in the copy, is not found, the setting
                        // is left unchanged.
                        if (lastInspectionObjectPart != null)
                        {
                            // Find the corresponding InspectionObjectPart in the synchronized data by its ExternalId
                            InspectionObjectPart syncInspectionObjectPart = syncDataContext.InspectionObjectParts.FirstOrDefault(iop => iop.ExternalId == lastInspectionObjectPart.ExternalId);
                            if (syncInspectionObjectPart != null)
                            {
                                // Only the in-memory object from the live context changes; no
                                // update is sent to the live context, whose file is overwritten
                                // below.
                                userInternalInspectionObjectPartIdSetting.Value = syncInspectionObjectPart.InternalId.ToString();

                                // The Settings entry of the synchronization database must be updated with the new value.
                                Setting syncInternalInspectionObjectPartIdSetting = syncDataContext.Settings.FirstOrDefault(setting => setting.Name == "LastUsedInternalInspectionObjectPartId");
                                if (syncInternalInspectionObjectPartIdSetting == null)
                                {
                                    // When the copy has no such row, the object read from the live
                                    // context is inserted with the new value.
                                    syncDataContext.InsertMappedObject<Setting>(userInternalInspectionObjectPartIdSetting);
                                }
                                else
                                {
                                    syncInternalInspectionObjectPartIdSetting.Value = userInternalInspectionObjectPartIdSetting.Value;
                                    syncDataContext.UpdateMappedObject<Setting>(syncInternalInspectionObjectPartIdSetting);
                                }
                            }
                        }
                    }
                }
            }

            // The synchronization database is the official database
            // All useful differences with the old database have been applied to it
            // So the sync database can now be copied over to replace the old database
            string databaseFilenamePath = Path.Combine(this.Configuration.LocalDataPath, "Galritro.s3db");
            // Runs after both contexts have been disposed. The working copy overwrites the
            // database file in LocalDataPath and is then removed.
            File.Copy(synchronizationDBFilenamePath, databaseFilenamePath, true);
            File.Delete(synchronizationDBFilenamePath);
        }

        /// <summary>
        /// Determine if there is data that should be synchronized.
        /// </summary>
        /// <returns></returns>
        public bool CheckDataToSynchronizeAvailable()
        {
            // Counts pending work: dirty rows of the six uploadable types, every stored inspection
            // (they are deleted once sent, so any that remain are pending) and dirty license
            // plates from the time registration data.
            int synchronizationCount = 0;
            using (InspectionDataContext dataContext = new InspectionDataContext(this.Configuration))
            {
                synchronizationCount = dataContext.GetDirtyInspectionObjectCount("Customer");
                synchronizationCount += dataContext.GetDirtyInspectionObjectCount("Project");
                synchronizationCount += dataContext.GetDirtyInspectionObjectCount("InspectionObject");
                synchronizationCount += dataContext.GetDirtyInspectionObjectCount("InspectionObjectPart");
                synchronizationCount += dataContext.GetDirtyInspectionObjectCount("Picture");
                synchronizationCount += dataContext.GetDirtyInspectionObjectCount("Cause");
                synchronizationCount += dataContext.Inspections.Count();

                using(TimeRegistrationDataContext timeRegistrationDataContext = new TimeRegistrationDataContext(this.Configuration))
                {
                    synchronizationCount += timeRegistrationDataContext.LicensePlates.Count(lp => lp.IsDirty);
                }

                // For example, zero dirty rows and zero inspections give a count of 0, so the
                // result then depends only on customer types. An empty CustomerTypes table, as
                // before the first download, still returns true.
                if (synchronizationCount > 0)
                    return true;

                // If there is none, a synchronization is still required when no customer data
                // has been retrieved yet.
                return !dataContext.CustomerTypes.Any();
            }
        }

        /// <summary>
        /// Copy all entities of the given type from one InspectionDataContext to another
        /// </summary>
        /// <typeparam name="TInspectionEntity"></typeparam>
        /// <param name="srcDataContext"></param>
        /// <param name="dstDataContext"></param>
        /// <param name="progressCallback"></param>
        /// <param name="messageFormat"></param>
        private void CopyInspectionEntities<TInspectionEntity>(InspectionDataContext srcDataContext, InspectionDataContext dstDataContext, Action<string> progressCallback, string messageFormat)
            where TInspectionEntity : new()
        {
            // The destination table is emptied before the source rows are inserted, so the result
            // replaces the table rather than merging into it.
            IEnumerable<TInspectionEntity> inspectionObjectEntities = srcDataContext.GetAll<TInspectionEntity>();

            dstDataContext.DeleteAll<TInspectionEntity>();
            dstDataContext.InsertMappedObjects<TInspectionEntity>(inspectionObjectEntities);
        }

        /// <summary>
        /// Inserts each downloaded inspection object and its parts into the working copy. The
        /// object type is resolved by ExternalId with First, which throws if InspectionObjectTypes
        /// lacks that type, so those types must already be stored. beforeSaveAction must set the
        /// parent key, either calculation or project.
        /// </summary>
        private void SynchronizeInspectionObjects(InspectionDataContext syncDataContext, IEnumerable<SReq.InspectionObject> syncInspectionObjects, Action<InspectionObject> beforeSaveAction, Action<string> progressCallback, string messageFormat)
        {
            foreach (SReq.InspectionObject syncInspectionObject in syncInspectionObjects)
            {
                InspectionObjectType inspectionObjectType = syncDataContext.InspectionObjectTypes.First(x => x.ExternalId == syncInspectionObject.ObjectTypeId);
                InspectionObject inspectionObject = new InspectionObject() 
                {
                    InternalId = Guid.NewGuid(),
                    ExternalId = syncInspectionObject.Id,
                    Street = syncInspectionObject.Street,
                    HouseNumber = syncInspectionObject.HouseNumber,
                    Zipcode = syncInspectionObject.Zipcode,
                    City = syncInspectionObject.City,
                    ObjectTypeId = inspectionObjectType.InternalId,
                    ObjectTypeName = inspectionObjectType.Name,
                };

                // Called before the insert so the parent key is part of the stored row.
                beforeSaveAction(inspectionObject);

                syncDataContext.InsertMappedObject<InspectionObject>(inspectionObject);

                // Each part takes the new InternalId of its object as InspectionObjectId.
                foreach (SReq.IdNameResponseElement syncInspectionObjectPart in syncInspectionObject.ObjectParts)
                {
                    InspectionObjectPart inspectionObjectPart = new InspectionObjectPart()
                    {
                        InternalId = Guid.NewGuid(),
                        ExternalId = syncInspectionObjectPart.Id,
                        Name = syncInspectionObjectPart.Name,
                        InspectionObjectId = inspectionObject.InternalId
                    };

                    syncDataContext.InsertMappedObject<InspectionObjectPart>(inspectionObjectPart);
                }

            }
        }

        /// <summary>
        /// Generic loader for id-and-name lookups. It empties the target table, reports the message
        /// once, then inserts one row per element with a fresh InternalId and the server Id as
        /// ExternalId; fillAction copies the remaining fields. An empty sequence leaves the table
        /// empty.
        /// </summary>
        private void InsertAll<TSyncEntity, TInspectionEntity>(InspectionDataContext dataContext, IEnumerable<TSyncEntity> syncEntities, Action<string> progressCallback, string messageFormat, Action<TSyncEntity, TInspectionEntity> fillAction)
            where TSyncEntity : SReq.IdNameResponseElement
            where TInspectionEntity : InspectionEntity, new()
        {
            dataContext.DeleteAll<TInspectionEntity>();
            progressCallback(messageFormat);

            foreach (TSyncEntity syncEntity in syncEntities)
            {
                TInspectionEntity newEntity = new TInspectionEntity();
                newEntity.InternalId = Guid.NewGuid();
                newEntity.ExternalId = syncEntity.Id;
                fillAction(syncEntity, newEntity);
                dataContext.InsertMappedObject<TInspectionEntity>(newEntity);
            }
        }

        /// <summary>
        /// Chooses between create, update or nothing for one entity. A blank ExternalId means it
        /// was never sent, so createAction uploads it and its return value becomes the ExternalId.
        /// Otherwise a dirty entity goes through updateAction. In both branches the row is then
        /// saved locally, and a failed save throws a SynchronizationException carrying the entity.
        /// A null action disables its branch, so a never-sent entity with no createAction falls
        /// through to the dirty check.
        /// </summary>
        private void AssureInspectionEntityIsInSync<TInspectionEntity>(InspectionDataContext dataContext, TInspectionEntity inspectionEntity, Func<TInspectionEntity, string> createAction, Action<TInspectionEntity> updateAction)
            where TInspectionEntity : InspectionEntity
        {
            bool isNewEntity = string.IsNullOrWhiteSpace(inspectionEntity.ExternalId);

            if (isNewEntity && createAction != null)
            {
                // The object has never been synchronized before and should be created
                inspectionEntity.ExternalId = createAction(inspectionEntity);

                bool success = dataContext.UpdateMappedObject<TInspectionEntity>(inspectionEntity);
                if (!success)
                {
                    string messageFormatString = string.Format("Error saving {0} data.", typeof(TInspectionEntity).Name);
                    throw new SynchronizationException(messageFormatString, inspectionEntity);
                }
            }
            else if (inspectionEntity.IsDirty && updateAction != null)
            {
                // The object has been synchronized before, but has changed
                updateAction(inspectionEntity);

                // IsDirty is cleared before the save so the stored row no longer counts as
                // pending; if updateAction throws, neither the flag nor the row changes.
                inspectionEntity.IsDirty = false;
                bool success = dataContext.UpdateMappedObject<TInspectionEntity>(inspectionEntity);

                if (!success)
                {
                    string messageFormatString = string.Format("Error saving {0} data.", typeof(TInspectionEntity).Name);
                    throw new SynchronizationException(messageFormatString, inspectionEntity);
                }
            }

            // In all other cases neither an insert or update action is executed.
            // This mainly happens when the object already exists remotely and thus there is
            // no insert performed.
            // In addition, the object is not changed, so no update is required.
        }

        /// <summary>
        /// Runs AssureInspectionEntityIsInSync over every entity from retrieveAction and reports
        /// progress before each one. The template is formatted with the 1-based position and the
        /// total, so the third of five entities gives the arguments 3 and 5. The first failing
        /// entity stops the loop, and the exception propagates.
        /// </summary>
        private void AssureInspectionEntitiesAreInSync<TInspectionEntity>(InspectionDataContext dataContext, Func<InspectionDataContext, IEnumerable<TInspectionEntity>> retrieveAction, Func<TInspectionEntity, string> createAction, Action<TInspectionEntity> updateAction, Action<string> progressCallback, Message progressMessageFormat)
            where TInspectionEntity : InspectionEntity, new()
        {
            IEnumerable<TInspectionEntity> inspectionEntitiesToSynchronize = retrieveAction(dataContext);

            if (inspectionEntitiesToSynchronize != null)
            {
                string updateProgressMessage = this.Configuration.GetApplicationMessage(progressMessageFormat);
                int i = 1;
                // Count enumerates the sequence; the retrieve methods used in this class return
                // lists, so no second query runs.
                int totalCount = inspectionEntitiesToSynchronize.Count();

                // Synchronize inspection entities
                foreach (TInspectionEntity inspectionEntityToSynchronize in inspectionEntitiesToSynchronize)
                {
                    string progressMessage = string.Format(updateProgressMessage, i++, totalCount);
                    progressCallback(progressMessage);

                    AssureInspectionEntityIsInSync<TInspectionEntity>(dataContext, inspectionEntityToSynchronize, createAction, updateAction);
                }
            }
        }

        /// <summary>
        /// Uploads, parent first, the customer, project, inspection object and part above one part.
        /// Every link up to CustomerType must be loaded, or an argument assertion throws. Only
        /// creation happens here: no update action is passed, so already-sent entities are left
        /// alone even if dirty.
        /// </summary>
        private void AssureInspectionObjectPartTreeIsInSync(InspectionDataContext dataContext, InspectionObjectPart inspectionObjectPart)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart", inspectionObjectPart);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart.InspectionObject", inspectionObjectPart.InspectionObject);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart.InspectionObject.Project", inspectionObjectPart.InspectionObject.Project);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart.InspectionObject.Project.Customer", inspectionObjectPart.InspectionObject.Project.Customer);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart.InspectionObject.Project.Customer.CustomerType", inspectionObjectPart.InspectionObject.Project.Customer.CustomerType);

            try
            {
                this.AssureInspectionEntityIsInSync<Customer>(dataContext, inspectionObjectPart.InspectionObject.Project.Customer, this.inspectionEntityClient.PersistCustomer, null);
                this.AssureInspectionEntityIsInSync<Project>(dataContext, inspectionObjectPart.InspectionObject.Project, this.inspectionEntityClient.PersistProject, null);
                this.AssureInspectionEntityIsInSync<InspectionObject>(dataContext, inspectionObjectPart.InspectionObject, this.inspectionEntityClient.PersistInspectionObject, null);
                this.AssureInspectionEntityIsInSync<InspectionObjectPart>(dataContext, inspectionObjectPart, this.inspectionEntityClient.PersistInspectionObjectPart, null);
            }
            catch (ServiceException x)
            {
                // A ServiceException is rethrown as a SynchronizationException naming the failing
                // entity, or the part when the exception names none.
                InspectionEntity entity = (x.InspectionEntity != null) ? x.InspectionEntity : inspectionObjectPart;
                throw new SynchronizationException("Error interacting with the TallaZa service.", x, entity);
            }
        }

        /// <summary>
        /// Uploads every picture without an ExternalId. The query pairs each picture with its part
        /// by InspectionObjectPartId and attaches the part through Fill; a picture whose part is
        /// not found is left out. The query is deferred, so Count and the foreach each run it.
        /// </summary>
        private void AssureInspectionImagesAreInSync(InspectionDataContext dataContext, Action<string> progressCallback, bool assureChildsAreInSync)
        {
            // List all pictures that are not yet known to TallaZa, together with their inspection object part.
            IEnumerable<Picture> pictures = dataContext.Pictures.SelectMany(picture => dataContext.InspectionObjectParts, (picture, inspectionObjectPart) => new { picture, inspectionObjectPart }).Where((a) => 
                a.picture.InspectionObjectPartId == a.inspectionObjectPart.InternalId
                && string.IsNullOrWhiteSpace(a.picture.ExternalId)).Select((a) => a.picture.Fill(a.inspectionObjectPart));

            if (pictures != null)
            {
                string updateProgressMessage = this.Configuration.GetApplicationMessage(Message.SynchronizationMessageSubmittingPictures);
                int picturesCount = pictures.Count();
                int i = 1;

                foreach (Picture picture in pictures)
                {
                    string progressMessage = string.Format(updateProgressMessage, i++, picturesCount);
                    progressCallback(progressMessage);

                    // The part passed here is the one attached to the picture by Fill.
                    this.AssureInspectionImageIsInSync(dataContext, picture, picture.InspectionObjectPart, assureChildsAreInSync);
                }
            }
        }

        /// <summary>
        /// Uploads one picture if it has no ExternalId; a picture that was already sent is left
        /// unchanged. The part must have an ExternalId by the string assertion, either from the
        /// optional tree upload or from an earlier run, or that assertion throws.
        /// </summary>
        private void AssureInspectionImageIsInSync(InspectionDataContext dataContext, Picture picture, InspectionObjectPart inspectionObjectPart, bool synchronizeChildEntities)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("picture", picture);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart", inspectionObjectPart);

            if (synchronizeChildEntities)
            {
                this.AssureInspectionObjectPartTreeIsInSync(dataContext, inspectionObjectPart);
            }

            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("inspectionObjectPart.ExternalId", inspectionObjectPart.ExternalId);

            bool isNewEntity = string.IsNullOrWhiteSpace(picture.ExternalId);
            if (isNewEntity)
            {
                // The bytes are read from the picture's Path through the configuration and sent
                // with the part; the returned id is stored on the local row.
                byte[] imageData = this.Configuration.GetInspectionImageData(picture.Path);
                picture.ExternalId = this.inspectionEntityClient.PersistPicture(inspectionObjectPart, imageData);
                bool success = dataContext.UpdateMappedObject<Picture>(picture);

                if (!success)
                {
                    throw new SynchronizationException("Error saving picture data", picture);
                }

                // Delete temp file
                try { this.Configuration.DeleteInspectionImage(picture.Path); }
                catch { }
            }
        }

        /// <summary>
        /// Materialized with ToList because each sent inspection is deleted inside the loop. Before
        /// each one is sent, its related rows are loaded by their id columns. Any that are not
        /// found stay null, and all of them except Cause are then rejected by
        /// AssureInspectionIsInSync.
        /// </summary>
        private void AssureInspectionsAreInSync(InspectionDataContext dataContext, Action<string> progressCallback, bool assureChildEntitiesAreInSync)
        {
            IEnumerable<Inspection> inspections = dataContext.Inspections.ToList();
            int inspectionCount = inspections.Count();

            if (inspectionCount > 0)
            {
                string updateProgressMessage = this.Configuration.GetApplicationMessage(Message.SynchronizationMessageSubmittingInspections);
                int i = 1;

                foreach (Inspection inspection in inspections)
                {
                    string progressMessage = string.Format(updateProgressMessage, i++, inspectionCount);
                    progressCallback(progressMessage);

                    inspection.Cause = dataContext.Causes.FirstOrDefault(cause => cause.InternalId == inspection.CauseId);
                    inspection.Defect = dataContext.Defects.FirstOrDefault(defect => defect.InternalId == inspection.DefectId);
                    inspection.DevelopmentStage = dataContext.DevelopmentStages.FirstOrDefault(developmentStage => developmentStage.InternalId == inspection.DevelopmentStageId);
                    inspection.Element = dataContext.Elements.FirstOrDefault(element => element.InternalId == inspection.ElementId);
                    inspection.InspectionObjectPart = dataContext.InspectionObjectParts.FirstOrDefault(inspectionObjectPart => inspectionObjectPart.InternalId == inspection.InspectionObjectPartId);
                    inspection.Intensity = dataContext.Intensities.FirstOrDefault(intensity => intensity.InternalId == inspection.IntensityId);
                    inspection.Picture = dataContext.Pictures.FirstOrDefault(picture => picture.InternalId == inspection.PictureId);
                    inspection.Scope = dataContext.Scopes.FirstOrDefault(scope => scope.InternalId == inspection.ScopeId);
                    inspection.Surface = dataContext.Surfaces.FirstOrDefault(surface => surface.InternalId == inspection.SurfaceId);

                    this.AssureInspectionIsInSync(dataContext, inspection, assureChildEntitiesAreInSync);
                }
            }
        }

        /// <summary>
        /// Sends one inspection, and every related entity except Cause is required. With
        /// synchronizeChildEntities, its picture (with the picture's part chain) and its optional
        /// cause are uploaded first, and the cause gets the inspection's Defect attached before
        /// that call. The part and the picture must both have an ExternalId before the inspection
        /// itself is persisted.
        /// </summary>
        private void AssureInspectionIsInSync(InspectionDataContext dataContext, Inspection inspection, bool synchronizeChildEntities)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection", inspection);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Element", inspection.Element);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Surface", inspection.Surface);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Defect", inspection.Defect);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Intensity", inspection.Intensity);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Scope", inspection.Scope);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.InspectionObjectPart", inspection.InspectionObjectPart);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection.Picture", inspection.Picture);

            if (synchronizeChildEntities)
            {
                this.AssureInspectionImageIsInSync(dataContext, inspection.Picture, inspection.InspectionObjectPart, true);
                if (inspection.Cause != null)
                {
                    inspection.Cause.Defect = inspection.Defect;
                    this.AssureInspectionEntityIsInSync<Cause>(dataContext, inspection.Cause, this.inspectionEntityClient.PersistCause, this.inspectionEntityClient.UpdateCause);
                }
            }

            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("inspection.InspectionObjectPart.ExternalId", inspection.InspectionObjectPart.ExternalId);
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("inspection.Picture.ExternalId", inspection.Picture.ExternalId);

            // If we've made it this far...
            try
            {
                // The local inspection is deleted only after the service call returns, so a failed
                // call keeps it for the next run; the failure surfaces as a
                // SynchronizationException.
                this.inspectionEntityClient.PersistInspection(inspection);

                // Everything went well... delete the inspection
                dataContext.DeleteMappedObject<Inspection>(inspection);
            }
            catch (ServiceException x)
            {
                throw new SynchronizationException("Error interacting with the TallaZa service while synchronizing inspections.", x);
            }
        }

        /// <summary>
        /// Selects customers that were never sent (blank ExternalId) or are dirty, and attaches
        /// their CustomerType. ToList fixes the set, so these assignments stay on the objects that
        /// are returned.
        /// </summary>
        private IEnumerable<Customer> GetCustomersToSynchronize(InspectionDataContext dataContext)
        {
            IEnumerable<Customer> customersTosynchronize = dataContext.Customers.Where(customer => string.IsNullOrWhiteSpace(customer.ExternalId) || customer.IsDirty).ToList();

            foreach (Customer customer in customersTosynchronize)
            {
                customer.CustomerType = dataContext.CustomerTypes.FirstOrDefault(customerType => customerType.InternalId == customer.CustomerTypeId);
            }

            return customersTosynchronize;
        }

        /// <summary>
        /// Same selection for projects. Each one gets its customer, project type, organisation,
        /// calculation and activity links attached, and each link gets its activity and location,
        /// before the list goes to the upload step. A row that is not found leaves its property
        /// null.
        /// </summary>
        private IEnumerable<Project> GetProjectsToSynchronize(InspectionDataContext dataContext)
        {
            IEnumerable<Project> projectsToSynchronize = dataContext.Projects.Where(project => string.IsNullOrWhiteSpace(project.ExternalId) || project.IsDirty).ToList();

            foreach (Project project in projectsToSynchronize)
            {
                project.Customer = dataContext.Customers.FirstOrDefault(customer => customer.InternalId == project.CustomerId);
                project.ProjectType = dataContext.ProjectTypes.FirstOrDefault(projectType => projectType.InternalId == project.ProjectTypeId);
                project.Organisation = dataContext.Organisations.FirstOrDefault(organisation => organisation.InternalId == project.OrganisationId);
                project.Calculation = dataContext.Calculations.FirstOrDefault(calculation => calculation.InternalId == project.CalculationId);
                project.Activities = dataContext.ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId).ToList();

                foreach (ProjectActivity projectActivity in project.Activities)
                {
                    projectActivity.Activity = dataContext.Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
                    projectActivity.ActivityLocation = dataContext.ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
                }
            }

            return projectsToSynchronize;
        }

        /// <summary>
        /// Selects inspection objects that were never sent or are dirty, and attaches their project
        /// and object type.
        /// </summary>
        private IEnumerable<InspectionObject> GetInspectionObjectsToSynchronize(InspectionDataContext dataContext)
        {
            IEnumerable<InspectionObject> inspectionObjectsToSynchronize = dataContext.InspectionObjects.Where(inspectionObject => string.IsNullOrWhiteSpace(inspectionObject.ExternalId) || inspectionObject.IsDirty).ToList();

            foreach (InspectionObject inspectionObject in inspectionObjectsToSynchronize)
            {
                inspectionObject.Project = dataContext.Projects.FirstOrDefault(project => project.InternalId == inspectionObject.ProjectId);
                inspectionObject.ObjectType = dataContext.InspectionObjectTypes.FirstOrDefault(inspectionObjectType => inspectionObjectType.InternalId == inspectionObject.ObjectTypeId);
            }

            return inspectionObjectsToSynchronize;
        }

        /// <summary>
        /// Selects parts that were never sent or are dirty, and attaches their inspection object.
        /// </summary>
        private IEnumerable<InspectionObjectPart> GetInspectionObjectPartsToSynchronize(InspectionDataContext dataContext)
        {
            IEnumerable<InspectionObjectPart> inspectionObjectPartsToSynchronize = dataContext.InspectionObjectParts.Where(inspectionObjectPart => string.IsNullOrWhiteSpace(inspectionObjectPart.ExternalId) || inspectionObjectPart.IsDirty).ToList();

            foreach (InspectionObjectPart inspectionObjectPart in inspectionObjectPartsToSynchronize)
            {
                inspectionObjectPart.InspectionObject = dataContext.InspectionObjects.FirstOrDefault(inspectionObject => inspectionObject.InternalId == inspectionObjectPart.InspectionObjectId);
            }

            return inspectionObjectPartsToSynchronize;
        }

        /// <summary>
        /// Selects causes that were never sent or are dirty, and attaches their defect. Causes are
        /// the only type in the bulk upload whose dirty, already-sent rows are also updated
        /// remotely.
        /// </summary>
        private IEnumerable<Cause> GetCausesToSynchronize(InspectionDataContext dataContext)
        {
            IEnumerable<Cause> causesTosynchronize = dataContext.Causes.Where(cause => string.IsNullOrWhiteSpace(cause.ExternalId) || cause.IsDirty).ToList();

            foreach (Cause cause in causesTosynchronize)
            {
                cause.Defect = dataContext.Defects.FirstOrDefault(defect => defect.InternalId == cause.DefectId);
            }

            return causesTosynchronize;
        }
    }
}
