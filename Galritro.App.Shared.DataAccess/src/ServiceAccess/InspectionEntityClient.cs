/*
 * Sends inspection data to the service over REST, one resource per kind of entity: customers,
 * projects, inspection objects, object parts, causes, pictures and inspections. All calls share
 * one RestClient, built for the given user in the constructor. Each create method builds a request
 * object from the model, POSTs it expecting 201 Created, and returns the new ID read from the
 * response body. UpdateCause uses PUT instead, and PersistInspection expects 200 OK and returns
 * nothing.
 */
using System;
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using RestSharp;
using System.Net;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    public class InspectionEntityClient : BaseServiceClient
    {
        /// <summary>
        /// Built once per instance for the user and reused by every method. Its BaseUrl also
        /// decides the project type override in PersistProject.
        /// </summary>
        private RestClient client = null; 

        public InspectionEntityClient(User user, BaseAppConfiguration configuration)
            : base(configuration)
        {
            this.client = CreateRestClientForUser(user);
        }

        /// <summary>
        /// Overridden to return true unconditionally for this client.
        /// </summary>
        public override bool AuthenticateRequests
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the service's ID for the new customer. The model object is passed along with the
        /// request and attached to any ServiceException thrown here.
        /// </summary>
        public string PersistCustomer(Customer customer)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("customer", customer);

            var request = CreateCustomerRequest.FromCustomer(customer);
            var response = this.ExecutePostRestRequest(client, "Customer", request, HttpStatusCode.Created, customer);

            if (response != null)
            {
                // The body is a JSON string, so only its leading and trailing double quotes are
                // stripped. A body of "123" with its quotes yields 123.
                var customerId = response.Content.Trim(new [] { '"' });
                // An empty body, or one holding only an empty quoted string, trims to nothing and
                // is rejected, so callers never get an empty ID.
                if (string.IsNullOrWhiteSpace(customerId)) throw new ServiceException("No customer ID was received from the service while performing the create customer request.", customer);
                return customerId;
            }

            // Reached only when the POST call returns null.
            throw new ServiceException("No response was received from the service while performing the create customer request.", customer);
        }

        public string PersistProject(Project project)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("project", project);

            // Once the request is built, a base URL containing "paintsys" in any letter case
            // replaces the mapped ProjectTypeId with the fixed value "11". Other URLs keep the
            // value mapped from the project.
            var request = CreateProjectRequest.FromProject(project);

            // Check if we are using paintsys, when we should use default ProjectType
            if (this.client.BaseUrl.ToString().ToLower().Contains("paintsys"))
                request.ProjectTypeId = "11";

            var response = this.ExecutePostRestRequest(client, "Project", request, HttpStatusCode.Created, project);

            if (response != null)
            {
                // The same quote trimming and empty-ID check as for customers apply to the project
                // ID.
                var projectId = response.Content.Trim(new[] { '"' });
                if (string.IsNullOrWhiteSpace(projectId)) throw new ServiceException("No project ID was received from the service while performing the create project request.", project);
                return projectId;
            }

            throw new ServiceException("No response was received from the service while performing the create project request.", project);
        }

        /// <summary>
        /// POSTs to "InspectionObject" and returns the quote-trimmed ID, throwing with the object
        /// attached when the ID or the response is missing.
        /// </summary>
        public string PersistInspectionObject(InspectionObject inspectionObject)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObject", inspectionObject);

            var request = CreateInspectionObjectRequest.FromInspectionObject(inspectionObject);
            var response = this.ExecutePostRestRequest(client, "InspectionObject", request, HttpStatusCode.Created, inspectionObject);

            if (response != null)
            {
                var inspectionObjectId = response.Content.Trim(new[] { '"' });
                if (string.IsNullOrWhiteSpace(inspectionObjectId)) throw new ServiceException("No inspection object ID was received from the service while performing the create inspection object request.", inspectionObject);
                return inspectionObjectId;
            }

            throw new ServiceException("No response was received from the service while performing the create inspection object request.", inspectionObject);
        }

        /// <summary>
        /// POSTs to "InspectionObjectPart" and returns the quote-trimmed ID, throwing with the part
        /// attached when the ID or the response is missing.
        /// </summary>
        public string PersistInspectionObjectPart(InspectionObjectPart inspectionObjectPart)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart", inspectionObjectPart);

            var request = CreateInspectionObjectPartRequest.FromInspectionObjectPart(inspectionObjectPart);
            var response = this.ExecutePostRestRequest(client, "InspectionObjectPart", request, HttpStatusCode.Created, inspectionObjectPart);

            if (response != null)
            {
                var inspectionObjectPartId = response.Content.Trim(new[] { '"' });
                if (string.IsNullOrWhiteSpace(inspectionObjectPartId)) throw new ServiceException("No inspection object part ID was received from the service while performing the create inspection object part request.", inspectionObjectPart);
                return inspectionObjectPartId;
            }

            throw new ServiceException("No response was received from the service while performing the create inspection object part request.", inspectionObjectPart);
        }

        /// <summary>
        /// POSTs to "Cause" and returns the quote-trimmed ID. Unlike UpdateCause, this path does
        /// not read cause.ExternalId.
        /// </summary>
        public string PersistCause(Cause cause)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("cause", cause);

            var request = CreateCauseRequest.FromCause(cause);
            var response = this.ExecutePostRestRequest(client, "Cause", request, HttpStatusCode.Created, cause);

            if (response != null)
            {
                var causeId = response.Content.Trim(new[] { '"' });
                if (string.IsNullOrWhiteSpace(causeId)) throw new ServiceException("No cause ID was received from the service while performing the create cause request.", cause);
                return causeId;
            }

            throw new ServiceException("No response was received from the service while performing the create cause request.", cause);
        }

        /// <summary>
        /// Targets the existing cause through cause.ExternalId and expects 200 OK. The body is not
        /// read. UpdateCauseRequest.FromCause also requires cause.Defect to be non-null and sends
        /// the defect's ExternalId.
        /// </summary>
        public void UpdateCause(Cause cause)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("cause", cause);

            var request = UpdateCauseRequest.FromCause(cause);
            this.ExecutePutRestRequest(client, "Cause", cause.ExternalId, request, HttpStatusCode.OK, cause);
        }

        /// <summary>
        /// The picture is linked to the part only through the part's ExternalId, so the ID the
        /// service returns is separate from the part's own.
        /// </summary>
        public string PersistPicture(InspectionObjectPart inspectionObjectPart, byte[] pictureData)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspectionObjectPart", inspectionObjectPart);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("pictureData", pictureData);

            // Base64FormattingOptions.None keeps the encoded data on one line, with no line
            // breaks. Each 3 input bytes become 4 characters, so 300 bytes become 400.
            var request = new AttachPictureRequest { ObjectPartId = inspectionObjectPart.ExternalId, PictureData = Convert.ToBase64String(pictureData, Base64FormattingOptions.None) };
            var response = this.ExecutePostRestRequest(client, "Picture", request, HttpStatusCode.Created, inspectionObjectPart);

            if (response != null)
            {
                var pictureId = response.Content.Trim(new[] { '"' });
                if (string.IsNullOrWhiteSpace(pictureId)) throw new ServiceException("No picture ID was received from the service while performing the create picture request.", inspectionObjectPart);
                return pictureId;
            }

            throw new ServiceException("No response was received from the service while performing the create picture request.", inspectionObjectPart);
        }

        /// <summary>
        /// Expects 200 OK rather than 201 Created, and the response content is ignored. A null
        /// response raises a ServiceException that carries no model object.
        /// </summary>
        public void PersistInspection(Inspection inspection)
        {
            // All mandatory arguments are filled by prior validation
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("inspection", inspection);

            var request = CreateInspectionRequest.FromInspection(inspection);
            var response = this.ExecutePostRestRequest(client, "Inspection", request, HttpStatusCode.OK);
            if (response == null) throw new ServiceException("No response was received from the service while performing the create inspection request.");
        }

    }
}
