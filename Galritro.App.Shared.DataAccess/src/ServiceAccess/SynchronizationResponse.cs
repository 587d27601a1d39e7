using System;
using System.Collections.Generic;
using System.Linq;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Body of an item synchronization call. Validate walks the received tree and throws
    /// ServiceException at the first missing or blank value.
    /// </summary>
    public class SynchronizationResponse
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        public bool RefreshCoreData { get; set; }

        public CoreSystemData CoreData { get; set; }
        
        public bool RefreshInspectionMatrix { get; set; }

        public InspectionData InspectionMatrixData { get; set; }

        public IEnumerable<CustomerType> CustomerTypes { get; set; }

        public void Validate()
        {
            // A response with Success false is not checked at all, and ErrorMessage is left for
            // the caller.
            if (this.Success)
            {
                // Core data and the inspection matrix are only required when their refresh flag is
                // set. Otherwise they may be null.
                if (this.RefreshCoreData)
                {
                    if (this.CoreData == null) throw new ServiceException("No CoreData supplied in the synchronization response.");
                    this.CoreData.Validate();
                }

                if (this.RefreshInspectionMatrix)
                {
                    if (this.InspectionMatrixData == null) throw new ServiceException("No InspectionMatrixData supplied in the synchronization response.");
                    this.InspectionMatrixData.Validate();
                }

                // CustomerTypes is checked on every successful response, whatever the refresh
                // flags, and must hold at least one entry.
                AssertResponseElementCollectionHasElements(this.CustomerTypes, "CustomerTypes", 1);
            }
        }

        /// <summary>
        /// A null collection always throws, even with numberOfElements 0, so the service must send
        /// an empty list rather than leave it out. Each element is validated in turn, so one call
        /// checks the whole subtree below it. With numberOfElements 1, an empty list throws and a
        /// single valid element passes.
        /// </summary>
        private static void AssertResponseElementCollectionHasElements<T>(IEnumerable<T> elements, string collectionName, int numberOfElements = 0)
            where T : SynchronizationResponseElement
        {
            if (elements == null) throw new ServiceException(string.Format("No {0} data received from the service.", collectionName));
            // Count() enumerates the sequence fully and the loop enumerates it again. For a
            // filtered sequence such as ObjectParts, the filter runs twice.
            if (elements.Count() < numberOfElements) throw new ServiceException(string.Format("Expected at least {0} {1} in the synchronization response.", numberOfElements, collectionName));

            foreach (var element in elements)
            {
                if (element == null) throw new ServiceException(string.Format("The {0} collection in the synchronization response should not contain empty elements.", collectionName));
                element.Validate();
            }
        }

        /// <summary>
        /// A whitespace-only value counts as empty.
        /// </summary>
        private static void AssertStringElementHasValue(string elementValue, string elementName)
        {
            if (string.IsNullOrWhiteSpace(elementValue))
                throw new ServiceException(string.Format("The {0} element in the synchronization response cannot be empty.", elementName));
        }

        /// <summary>
        /// Core system data. Contains lookup lists that are not part of the collection responses below. Every refresh should retrieve this data as well by 
        /// specifying 'RefreshCoreData' to true.
        /// </summary>
        public class CoreSystemData
        {
            /// <summary>
            /// All available organisations.
            /// </summary>
            public IEnumerable<IdNameResponseElement> Organisations { get; set; }

            /// <summary>
            /// All available project types.
            /// </summary>
            public IEnumerable<IdNameResponseElement> ProjectTypes { get; set; }

            /// <summary>
            /// All available inspection object types.
            /// </summary>
            public IEnumerable<IdNameResponseElement> InspectionObjectTypes { get; set; }

            /// <summary>
            /// All available project activities.
            /// </summary>
            public IEnumerable<IdNameResponseElement> ProjectActivities { get; set; }

            /// <summary>
            /// All available project activity locations.
            /// </summary>
            public IEnumerable<IdNameResponseElement> ProjectActivityLocations { get; set; }

            public void Validate()
            {
                // Each collection listed here must be present and hold at least one valid entry.
                AssertResponseElementCollectionHasElements(this.Organisations, "CoreSystemData.Organisations", 1);
                AssertResponseElementCollectionHasElements(this.InspectionObjectTypes, "CoreSystemData.InspectionObjectTypes", 1);
                AssertResponseElementCollectionHasElements(this.ProjectActivities, "CoreSystemData.ProjectActivities", 1);
                AssertResponseElementCollectionHasElements(this.ProjectActivityLocations, "CoreSystemData.ProjectActivityLocations", 1);
            }
        }

        /// <summary>
        /// Inspection object matrix data. Contains all inspection object elements, surfaces, defects, causes, intensities, scopes, defect types and 
        /// matrix score rules. Every refresh should retrieve this data as well by specifying 'RefreshInspectionMatrix' to true.
        /// </summary>
        public class InspectionData
        {
            /// <summary>
            /// All available elements (not part of a hierarchy, simply all of them).
            /// </summary>
            public IEnumerable<Element> Elements { get; set; }

            /// <summary>
            /// All available defect intensities.
            /// </summary>
            public IEnumerable<IdNameResponseElement> Intensities { get; set; }

            /// <summary>
            /// All available defect scopes.
            /// </summary>
            public IEnumerable<IdNameResponseElement> Scopes { get; set; }

            /// <summary>
            /// All available defect types.
            /// </summary>
            public IEnumerable<IdNameResponseElement> DefectTypes { get; set; }

            /// <summary>
            /// All available matrix score rules.
            /// </summary>
            public IEnumerable<MatrixScoreRule> Matrix { get; set; }

            public void Validate()
            {
                // Every matrix list must be non-null and non-empty. Validating Elements descends
                // into their Surfaces and Defects.
                AssertResponseElementCollectionHasElements(this.Elements, "InspectionData.Elements", 1);
                AssertResponseElementCollectionHasElements(this.Intensities, "InspectionData.Intensities", 1);
                AssertResponseElementCollectionHasElements(this.Scopes, "InspectionData.Scopes", 1);
                AssertResponseElementCollectionHasElements(this.DefectTypes, "InspectionData.DefectTypes", 1);
                AssertResponseElementCollectionHasElements(this.Matrix, "InspectionData.Matrix", 1);
            }
        }

        #region Primitive types

        /// <summary>
        /// Base for every element type passed to AssertResponseElementCollectionHasElements. Each
        /// subclass decides which of its fields are required.
        /// </summary>
        public abstract class SynchronizationResponseElement
        {
            public abstract void Validate();
        }

        public class IdNameResponseElement : SynchronizationResponseElement
        {
            public string Id { get; set; }

            public string Name { get; set; }

            public override void Validate()
            {
                // The runtime type name is used, so a blank Id on a Customer reports "Customer.Id"
                // rather than "IdNameResponseElement.Id".
                var elementType = this.GetType().Name;

                AssertStringElementHasValue(this.Id, elementType + ".Id");
                AssertStringElementHasValue(this.Name, elementType + ".Name");
            }
        }

        #endregion

        #region Top level collections

        /// <summary>
        /// A CustomerType has zero or more Customers.
        /// </summary>
        public class CustomerType : IdNameResponseElement
        {
            /// <summary>
            /// Collection of Customers for this CustomerType.
            /// </summary>
            public IEnumerable<Customer> Customers { get; set; }

            public override void Validate()
            {
                base.Validate();
                // Customers may be empty but not null.
                AssertResponseElementCollectionHasElements(this.Customers, "CustomerType.Customers", 0);
            }
        }

        /// <summary>
        /// A Customer has zero or more Projects and Calculations.
        /// </summary>
        public class Customer : IdNameResponseElement
        {
            /// <summary>
            /// Collection of Projects for this Customer.
            /// </summary>
            public IEnumerable<Project> Projects { get; set; }

            /// <summary>
            /// Collection of Calculations for this Customer.
            /// </summary>
            public IEnumerable<Calculation> Calculations { get; set; }

            public override void Validate()
            {
                base.Validate();
                // Projects and Calculations must both be present as lists, and either may be
                // empty.
                AssertResponseElementCollectionHasElements(this.Projects, "Customer.Projects", 0);
                AssertResponseElementCollectionHasElements(this.Calculations, "Customer.Calculations", 0);
            }
        }

        /// <summary>
        /// A Project has zero or more InspectionObjects.
        /// </summary>
        public class Project : IdNameResponseElement
        {
            /// <summary>
            /// Collection of InspectionObjects for this Project.
            /// </summary>
            public IEnumerable<InspectionObject> Objects { get; set; }

            public override void Validate()
            {
                base.Validate();
                AssertResponseElementCollectionHasElements(this.Objects, "Project.Objects", 0);
            }
        }

        /// <summary>
        /// A Calculation has zero or more InspectionObjects.
        /// </summary>
        public class Calculation : IdNameResponseElement
        {
            /// <summary>
            /// Collection of InspectionObjects for this Calculation.
            /// </summary>
            public IEnumerable<InspectionObject> Objects { get; set; }

            public override void Validate()
            {
                base.Validate();
                AssertResponseElementCollectionHasElements(this.Objects, "Calculation.Objects", 0);
            }
        }

        #endregion

        #region Core objects

        /// <summary>
        /// An InspectionObject has Id, ObjectTypeId, name, street, house number, zipcode, city and zero or more ObjectParts.
        /// </summary>
        public class InspectionObject : IdNameResponseElement
        {
            /// <summary>
            /// InspectionObjectType identifier.
            /// </summary>
            public string ObjectTypeId { get; set; }

            /// <summary>
            /// Street.
            /// </summary>
            public string Street { get; set; }

            /// <summary>
            /// House number.
            /// </summary>
            public string HouseNumber { get; set; }

            /// <summary>
            /// Zipcode.
            /// </summary>
            public string Zipcode { get; set; }

            /// <summary>
            /// City.
            /// </summary>
            public string City { get; set; }

            /// <summary>
            /// Collection of ObjectParts for this InspectionObject.
            /// </summary>
            public IEnumerable<IdNameResponseElement> ObjectParts { get; set; }

            public override void Validate()
            {
                // base.Validate is not called here, so a blank Name is accepted. Only Id and
                // ObjectTypeId are required, and the address fields are not checked.
                AssertStringElementHasValue(this.Id, "InspectionObject.Id");
                AssertStringElementHasValue(this.ObjectTypeId, "InspectionObject.ObjectTypeId");

                // Drops object parts with a blank Name but keeps null entries, so the null check
                // below still rejects them. Where is deferred, so ObjectParts now holds a query
                // over the original list that runs each time it is enumerated. A null ObjectParts
                // stays null and fails below.
                this.ObjectParts = this.ObjectParts?.Where(objectPart => objectPart == null || !string.IsNullOrWhiteSpace(objectPart.Name));
                AssertResponseElementCollectionHasElements(this.ObjectParts, "InspectionObject.ObjectParts", 0);
            }
        }

        /// <summary>
        /// An Element has zero or more Surfaces.
        /// </summary>
        public class Element : IdNameResponseElement
        {
            /// <summary>
            /// Collection of Surfaces for this Element.
            /// </summary>
            public IEnumerable<Surface> Surfaces { get; set; }

            public override void Validate()
            {
                base.Validate();
                AssertResponseElementCollectionHasElements(this.Surfaces, "Element.Surfaces", 0);
            }
        }

        /// <summary>
        /// A Surface has zero or more Defects.
        /// </summary>
        public class Surface : IdNameResponseElement
        {
            /// <summary>
            /// Collection of Defects for this Surface.
            /// </summary>
            public IEnumerable<Defect> Defects { get; set; }

            public override void Validate()
            {
                base.Validate();
                AssertResponseElementCollectionHasElements(this.Defects, "Surface.Defects", 0);
            }
        }

        /// <summary>
        /// A Defect has DefectType, name and zero or more DevelopmentStages and Causes.
        /// </summary>
        public class Defect : IdNameResponseElement
        {
            /// <summary>
            /// DefectType identifier.
            /// </summary>
            public string DefectTypeId { get; set; }

            /// <summary>
            /// Collection of DevelopmentStages for this Defect.
            /// </summary>
            public IEnumerable<IdNameResponseElement> DevelopmentStages { get; set; }

            /// <summary>
            /// Collection of Causes for this Defect.
            /// </summary>
            public IEnumerable<IdNameResponseElement> Causes { get; set; }

            public override void Validate()
            {
                // Besides Id and Name, a defect needs a DefectTypeId. Both child lists must be
                // present but may be empty.
                base.Validate();
                AssertStringElementHasValue(this.DefectTypeId, "Defect.DefectTypeId");
                AssertResponseElementCollectionHasElements(this.DevelopmentStages, "Defect.DevelopmentStages", 0);
                AssertResponseElementCollectionHasElements(this.Causes, "Defect.Causes", 0);
            }
        }

        /// <summary>
        /// A MatrixScoreRule has DefectType identifier, Intensity identifier, Scope identifier and a Score.
        /// </summary>
        public class MatrixScoreRule : SynchronizationResponseElement
        {
            /// <summary>
            /// DefectType identifier.
            /// </summary>
            public string DefectTypeId { get; set; }

            /// <summary>
            /// Intensity identifier.
            /// </summary>
            public string IntensityId { get; set; }

            /// <summary>
            /// Scope identifier.
            /// </summary>
            public string ScopeId { get; set; }

            /// <summary>
            /// Score.
            /// </summary>
            public string Score { get; set; }

            public override void Validate()
            {
                // Score is text, and only a non-blank value is required.
                AssertStringElementHasValue(this.DefectTypeId, "MatrixScoreRule.DefectTypeId");
                AssertStringElementHasValue(this.IntensityId, "MatrixScoreRule.IntensityId");
                AssertStringElementHasValue(this.ScopeId, "MatrixScoreRule.ScopeId");
                AssertStringElementHasValue(this.Score, "MatrixScoreRule.Score");
            }
        }

        #endregion
    }
}
