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
    /// Represents a synchronization REST client for a service.
    /// </summary>
    public class SynchronizationClient : BaseServiceClient
    {
        private RestClient client;

        /// <summary>
        /// Constructor for a <see cref="SynchronizationClient"/>.
        /// </summary>
        /// <param name="user">The user currently logged in.</param>
        /// <param name="configuration">The application configuration.</param>
        public SynchronizationClient(User user, BaseAppConfiguration configuration)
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
        /// <param name="forceCoreData">Specifies whether or not to force the refresh of the core data. The core data includes supplier and item base unit information, and is normally only synchronized once.</param>
        public SynchronizationResponse GetSynchronizationData(bool forceCoreData, bool forceInspectionData)
        {
            // bool.ToString gives "True"/"False", so the values are lowercased. For example, true
            // and false give "Synchronize?forceCoreData=true&forceInspectionData=false".
            string requestUrl = string.Format("Synchronize?forceCoreData={0}&forceInspectionData={1}", forceCoreData.ToString().ToLower(), forceInspectionData.ToString().ToLower());
            IRestResponse response = ExecuteGetRestRequest(this.client, requestUrl, HttpStatusCode.OK);

            // This method never returns null. A null response falls through to the
            // ServiceException at the end.
            if (response != null)
            {
                // A body holding JSON null deserializes to null, which is reported just below.
                SynchronizationResponse synchronizationResponse = JsonConvert.DeserializeObject<SynchronizationResponse>(response.Content);

                if (synchronizationResponse == null)
                {
                    throw new ServiceException("No synchronization data was received from the service.");
                }

                // Validate is called before returning, so any exception it raises reaches the
                // caller instead of the data.
                synchronizationResponse.Validate();

                return synchronizationResponse;
            }

            throw new ServiceException("No response was received from the service while performing the synchronize request.");
        }
    }
}
