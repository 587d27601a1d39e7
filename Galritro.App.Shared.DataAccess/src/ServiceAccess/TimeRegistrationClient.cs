using System.Net;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using RestSharp;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Represents a common time registration REST client for services.
    /// </summary>
    public class TimeRegistrationClient : BaseServiceClient
    {
        private RestClient client;

        /// <summary>
        /// Constructor for a <see cref="TimeRegistrationClient"/>.
        /// </summary>
        /// <param name="user">The user currently logged in.</param>
        /// <param name="configuration">The application configuration.</param>
        public TimeRegistrationClient(User user, BaseAppConfiguration configuration)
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
        /// Persists a registration to the remote service.
        /// </summary>
        /// <param name="registration">The registration to be persisted. Cannot be null.</param>
        /// <returns>Returns the externally persisted ID for the registration.</returns>
        public string PersistRegistration(Registration registration)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("registration", registration);

            CreateTimeRegistrationRequest request = CreateTimeRegistrationRequest.FromRegistration(registration);

            // A null, empty or whitespace ExternalId marks a registration unknown to the service.
            // Its new ID is then read from the response body.
            if (string.IsNullOrWhiteSpace(registration.ExternalId)) // New project
            {
                // The ID of the time registration entry is returned from the service (not a message object).
                IRestResponse response = this.ExecutePostRestRequest<CreateTimeRegistrationRequest>(this.client, "Registration", request, HttpStatusCode.Created, null);
                if (response != null)
                {
                    // Only surrounding quote characters are removed. A body of "abc" in quotes
                    // gives abc, while a body of only quotes becomes empty and throws below.
                    string id = response.Content.Trim(new char[] { '"' }); // Remove quotes from resulting resource URL in response
                    if (string.IsNullOrWhiteSpace(id))
                    {
                        throw new TimeRegistrationServiceException("No project ID was received from the service while performing the create project request.", registration);
                    }

                    return id;
                }

                // Since we are here, an entity could not be persisted. Raise an exception.
                throw new TimeRegistrationServiceException("No response was received from the service while performing the create project request.", registration);
            }
            else
            {
                // The registration endpoint is a POST and supports both cases (update if exists due to ExternalId - create if not)
                IRestResponse response = this.ExecutePostRestRequest<CreateTimeRegistrationRequest>(this.client, "Registration", request, HttpStatusCode.Created, null);
                // On this path the response body is not read. The existing ExternalId is returned
                // unchanged.
                if (response != null)
                {
                    return registration.ExternalId;
                }

                // Since we are here, an entity could not be persisted. Raise an exception.
                throw new TimeRegistrationServiceException("No response was received from the service while performing the create project request.", registration);
            }
        }

        /// <summary>
        /// Returns true only when a response came back. A null response gives false instead of the
        /// exception PersistRegistration throws. A null licensePlate throws inside FromLicensePlate
        /// before any request is sent.
        /// </summary>
        public bool PersistLicensePlate(LicensePlate licensePlate)
        {
            bool success = false;

            CreateLicensePlateRequest request = CreateLicensePlateRequest.FromLicensePlate(licensePlate);
            IRestResponse response = this.ExecutePostRestRequest<CreateLicensePlateRequest>(this.client, "LicensePlate", request, HttpStatusCode.Created, null);

            if(response == null) {
                success = false;
            } else {
                success = true;
            }

            return success;
        }
    }
}
