using System;
using System.Linq;
using System.Net;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using Newtonsoft.Json;
using RestSharp;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Represents a common synchronization REST client for services.
    /// </summary>
    public class TimeRegistrationSynchronizeClient : BaseServiceClient
    {
        private RestClient client;

        /// <summary>
        /// Constructor for a <see cref="TimeRegistrationSynchronizeClient"/>.
        /// </summary>
        /// <param name="user">The user currently logged in.</param>
        /// <param name="configuration">The application configuration.</param>
        public TimeRegistrationSynchronizeClient(User user, BaseAppConfiguration configuration)
            : base(configuration)
        {
            this.client = this.CreateRestClientForUser(user);
        }

        /// <summary>
        /// Specifies whether or not the request should be authenticated.
        /// </summary>
        public override bool AuthenticateRequests
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Synchronizes the data available locally with the latest data from the API. The data is returned as the all fields that have been updated,
        /// and is meant to be merged with the data that's already available in the app.
        /// </summary>
        public TimeRegistrationSynchronizeResponse GetSynchronizationData(bool forceSync, DateTime updatedTimestamp)
        {
            // Only forceSync goes into the query string. It is lowercased, so true gives
            // "SynchronizeForTimeRegistration?forceTimeData=true".
            string requestUrl = string.Format("SynchronizeForTimeRegistration?forceTimeData={0}", forceSync.ToString().ToLower());
            IRestResponse response = ExecuteGetRestRequest(this.client, requestUrl, HttpStatusCode.OK);

            // This method never returns null. A null response falls through to the
            // ServiceException at the end.
            if (response != null)
            {
                // A body holding JSON null deserializes to null and is rejected just below.
                TimeRegistrationSynchronizeResponse synchronizationResponse = JsonConvert.DeserializeObject<TimeRegistrationSynchronizeResponse>(response.Content);

                if (synchronizationResponse == null)
                {
                    throw new ServiceException("No synchronization data was received from the service.");
                }

                // Validate runs before returning, so any exception it raises reaches the caller in
                // place of the data.
                synchronizationResponse.Validate();

                return synchronizationResponse;
            }

            throw new ServiceException("No response was received from the service while performing the synchronize request.");
        }

        /// <summary>
        /// Creates a customer via the service API.
        /// </summary>
        /// <param name="customer">The customer to be persisted. Cannot be null.</param>
        /// <returns>Returns the externally persisted ID for the customer.</returns>
        public string PersistCustomer(Customer customer)
        {
            // A null customer is rejected before any request is built or sent.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("customer", customer);
            // This client only inserts data, so you cannot update the customer.
            CreateCustomerRequest request = CreateCustomerRequest.FromCustomer(customer);
            // Only a response matching HttpStatusCode.Created counts here. The customer is passed
            // along with the request.
            IRestResponse response = this.ExecutePostRestRequest<CreateCustomerRequest>(this.client, "Customer", request, HttpStatusCode.Created, customer);

            if (response != null)
            {
                // Only surrounding quote characters are trimmed. For example, a quoted 17 becomes
                // 17.
                string id = response.Content.Trim(new char[] { '"' }); // Remove quotes from resulting resource URL in response
                // A body that is empty or only quotes leaves no ID. It is reported with the
                // customer attached to the exception.
                if (string.IsNullOrWhiteSpace(id))
                {
                    throw new ServiceException("No customer ID was received from the service while performing the create customer request.", customer);
                }

                return id;
            }

            // Since we are here, an entity could not be persisted. Raise an exception.
            throw new ServiceException("No response was received from the service while performing the create customer request.", customer);
        }

        /// <summary>
        /// Creates a workorder via the service API.
        /// </summary>
        /// <param name="project">The project to be persisted. Cannot be null.</param>
        /// <returns>Returns the externally persisted ID for the project.</returns>
        public string PersistProject(Project project)
        {
            // A null project is rejected before the workorder request is built.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);

            CreateWorkorderRequest request = CreateWorkorderRequest.FromProject(project);
            IRestResponse response = this.ExecutePostRestRequest<CreateWorkorderRequest>(this.client, "Workorder", request, HttpStatusCode.Created, project);

            if (response != null)
            {
                // The body carries the new ID wrapped in quotes; only those quotes are stripped.
                string id = response.Content.Trim(new char[] { '"' }); // Remove quotes from resulting resource URL in response
                // An empty ID after trimming throws, with the project attached to the exception.
                if (string.IsNullOrWhiteSpace(id))
                {
                    throw new ServiceException("No project ID was received from the service while performing the create workorder request.", project);
                }

                return id;
            }

            // Since we are here, an entity could not be persisted. Raise an exception.
            throw new ServiceException("No response was received from the service while performing the create workorder request.", project);
        }

        /// <summary>
        /// Creates an inspectionobject via the service API.
        /// </summary>
        public string PersistInspectionObject(InspectionObject inspectionObject)
        {
            // A null inspectionObject is rejected before any request is built or sent.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObject", inspectionObject);

            CreateInspectionObjectRequest request = CreateInspectionObjectRequest.FromInspectionObject(inspectionObject);
            IRestResponse response = this.ExecutePostRestRequest<CreateInspectionObjectRequest>(this.client, "InspectionObject", request, HttpStatusCode.Created, inspectionObject);

            if (response != null)
            {
                // The body carries the new ID wrapped in quotes; only those quotes are stripped.
                string id = response.Content.Trim(new char[] { '"' }); // Remove quotes from resulting resource URL in response
                // An empty ID after trimming throws, with the inspection object attached to the
                // exception.
                if (string.IsNullOrWhiteSpace(id))
                {
                    throw new ServiceException("No inspection object ID was received from the service while performing the create inspection object request.", inspectionObject);
                }

                return id;
            }

            // Since we are here, an entity could not be persisted. Raise an exception.
            throw new ServiceException("No response was received from the service while performing the create inspection object request.", inspectionObject);
        }
    }
}
