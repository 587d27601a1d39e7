using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Body of a time registration synchronization call. As with the item sync, nothing is checked
    /// when Success is false, and core data is only checked when its refresh flag is set.
    /// </summary>
    public class TimeRegistrationSynchronizeResponse
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        public bool RefreshCoreTimeRegistrationData { get; set; }

        public CoreData CoreTimeRegistrationData { get; set; }

        public void Validate()
        {
            if (this.Success)
            {
                if (this.RefreshCoreTimeRegistrationData)
                {
                    if (this.CoreTimeRegistrationData == null) throw new ServiceException("No CoreTimeRegistrationData supplied in the synchronization response.");
                    this.CoreTimeRegistrationData.Validate();
                }
            }
        }

        /// <summary>
        /// Same rules as the item sync helper: a null collection throws even for a minimum of 0,
        /// and every element is validated.
        /// </summary>
        private static void AssertResponseElementCollectionHasElements<T>(IEnumerable<T> elements, string collectionName, int numberOfElements = 0)
            where T : TimeSynchronizationResponseElement
        {
            if (elements == null) throw new ServiceException(string.Format("No {0} data received from the service.", collectionName));
            if (elements.Count() < numberOfElements) throw new ServiceException(string.Format("Expected at least {0} {1} in the synchronization response.", numberOfElements, collectionName));

            foreach (var element in elements)
            {
                if (element == null) throw new ServiceException(string.Format("The {0} collection in the synchronization response should not contain empty elements.", collectionName));
                element.Validate();
            }
        }

        private static void AssertStringElementHasValue(string elementValue, string elementName)
        {
            if (string.IsNullOrWhiteSpace(elementValue))
                throw new ServiceException(string.Format("The {0} element in the synchronization response cannot be empty.", elementName));
        }

        /// <summary>
        /// Core system data. Contains lookup lists that are not part of the collection responses below. Every refresh should retrieve this data as well by 
        /// specifying 'RefreshCoreTimeRegistrationData' to true.
        /// </summary>
        public class CoreData
        {
            /// <summary>
            /// Organisations known to the central system.
            /// </summary>
            public IEnumerable<IdNameResponseElement> Organisations { get; set; }

            /// <summary>
            /// ProjectTypes known to the central system. Visible in dropdown when creating new project.
            /// </summary>
            public IEnumerable<IdNameResponseElement> ProjectTypes { get; set; }

            /// <summary>
            /// InpectionObjectTypes known to the central system. Visible in dropdown when creating new object.
            /// </summary>
            public IEnumerable<IdNameResponseElement> InspectionObjectTypes { get; set; }

            /// <summary>
            /// Project activities known to the central system. Visible in dropdown in ActivityDetailView when 'Werk buiten project'.
            /// </summary>
            public IEnumerable<ProjectActivity> ProjectActivities { get; set; }

            /// <summary>
            /// ProjectActivitieLocations known to the central system. Visible in dropdown in ActivityDetailView when 'Werk buiten project'.
            /// </summary>
            public IEnumerable<IdNameResponseElement> ProjectActivityLocations { get; set; }

            /// <summary>
            /// List containing the customers.
            /// </summary>
            public IEnumerable<Customer> Customers { get; set; }

            /// <summary>
            /// List containing the registration types known by the central server. Note that this replaces WorkExceptionTypes
            /// </summary>
            public IEnumerable<RegistrationType> RegistrationTypes { get; set; }

            /// <summary>
            /// The active workweek schedules for the current user
            /// </summary>
            public IEnumerable<WeekSchedule> WeekSchedules { get; set; }

            /// <summary>
            /// Registered license plates for the user
            /// </summary>
            public IEnumerable<string> LicensePlates { get; set; }

            public void Validate()
            {
                // Only the presence of each list is checked here. The lists may be empty and their
                // elements are not validated one by one.
                if (this.Organisations == null) throw new ServiceException("No Organisations supplied in the synchronization response.");
                if (this.InspectionObjectTypes == null) throw new ServiceException("No InspectionObjectTypes supplied in the synchronization response.");
                if (this.ProjectActivities == null) throw new ServiceException("No ProjectActivities supplied in the synchronization response.");
                if (this.ProjectActivityLocations == null) throw new ServiceException("No ProjectActivityLocations supplied in the synchronization response.");
                if (this.Customers == null) throw new ServiceException("No Customers supplied in the synchronization response.");
                if (this.RegistrationTypes == null) throw new ServiceException("No SpecialLeaveTypes supplied in the synchronization response.");
                if (this.WeekSchedules == null) throw new ServiceException("No WeekSchedules supplied in the synchronization response.");
                // LicensePlates is optional. A missing list becomes an empty one, so callers can
                // enumerate it without a null check.
                if (this.LicensePlates == null) this.LicensePlates = new List<string>();
            }
        }

        /// <summary>
        /// This is a separate base from the item sync element, so this class's helper only accepts
        /// elements declared here.
        /// </summary>
        public abstract class TimeSynchronizationResponseElement
        {
            public abstract void Validate();
        }

        /// <summary>
        /// Generic element that identifies itself by ID and has a name, can be used for many different collection types.
        /// </summary>
        public class IdNameResponseElement :  TimeSynchronizationResponseElement
        {
            /// <summary>
            /// The server ID of the object.
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// The name of the object.
            /// </summary>
            public string Name { get; set; }

            public override void Validate()
            {
                // The runtime type name is used, so messages name the concrete type, such as
                // "Project.Id".
                var elementType = this.GetType().Name;

                AssertStringElementHasValue(this.Id, elementType + ".Id");
                AssertStringElementHasValue(this.Name, elementType + ".Name");
            }
        }
        
        /// <summary>
        /// A Customer has a list of projects.
        /// </summary>
        public class Customer : IdNameResponseElement
        {
            /// <summary>
            /// This is a public field rather than a property, and Newtonsoft.Json binds it all the
            /// same. The element's Validate does not look at it.
            /// </summary>
            public IEnumerable<Project> projects;
        }

        /// <summary>
        /// A Project has a list of inspectionobjects.
        /// </summary>
        public class Project : IdNameResponseElement
        {
            public IEnumerable<InspectionObject> objects;
            /// <summary>
            /// A missing value in the JSON leaves it false.
            /// </summary>
            public bool AllowItemRegistration { get; set; }
        }

        /// <summary>
        /// A ProjectActivity has a list of Activities
        /// </summary>
        public class ProjectActivity : IdNameResponseElement
        {
            /// <summary>
            /// This is a public field that Newtonsoft.Json binds like the fields above, and it is
            /// not validated.
            /// </summary>
            public IEnumerable<Activity> activities;
        }

        /// <summary>
        /// A registration type has :
        /// - An id
        /// - A name
        /// </summary>
        public class RegistrationType : IdNameResponseElement
        {
        }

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
                // Name is not required here; only Id and ObjectTypeId are.
                AssertStringElementHasValue(this.Id, "InspectionObject.Id");
                AssertStringElementHasValue(this.ObjectTypeId, "InspectionObject.ObjectTypeId");

                // Blank-named parts are dropped and null entries are kept so the check below
                // rejects them. The result is a deferred query over the original list.
                this.ObjectParts = this.ObjectParts?.Where(objectPart => objectPart == null || !string.IsNullOrWhiteSpace(objectPart.Name));
                AssertResponseElementCollectionHasElements(this.ObjectParts, "InspectionObject.ObjectParts", 0);
            }
        }

        /// <summary>
        /// This is not a response element, so it has no Validate, and its dates and times stay as
        /// unparsed strings.
        /// </summary>
        public class WeekSchedule
        {
            public string Id { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public IEnumerable<DaySchedule> DaySchedules { get; set; }
        }

        public class DaySchedule
        {
            public string Id { get; set; }
            public string DayOfWeek { get; set; }
            public string StartWork { get; set; }
            public string EndWork { get; set; }
            public string BreakDuration { get; set; }
        }
    }
}
