/*
 * Fetches synchronization data from a resource path chosen by the caller at construction, using
 * one RestClient built for the user. GetSynchronizationData adds justUpdate and timestamp query
 * parameters and expects 200 OK. It then deserializes the JSON body into
 * OrderItemSynchronizeResponse and validates it before returning it.
 */
using System;
using System.Linq;
using Galritro.App.Shared.Model;
using System.Net;
using RestSharp;
using Galritro.App.Shared.Utility;
using Newtonsoft.Json;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    public class OrderItemSynchronizeClient : BaseServiceClient
    {
        private RestClient client = null;
        private string resource = null;

        public OrderItemSynchronizeClient(User user, BaseAppConfiguration configuration, string resource)
            : base(configuration)
        {
            this.client = CreateRestClientForUser(user);
            this.resource = resource;
        }

        public override bool AuthenticateRequests
        {
            get { return true; }
        }

        public OrderItemSynchronizeResponse GetSynchronizationData(bool justUpdate, DateTime updatedTimestamp)
        {
            // Invariant culture and the 24-hour HH pattern make the value independent of device
            // locale, giving 14:07:09 rather than 2:07:09 PM.
            string timestamp = updatedTimestamp.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            // bool.ToString gives "True" or "False", which is lowered to true or false. With
            // resource "Sync", the result is Sync?justUpdate=true&timestamp= followed by the
            // formatted time.
            string resourceString = string.Format(resource + "?justUpdate={0}&timestamp={1}", justUpdate.ToString().ToLower(), timestamp);
            var response = this.ExecuteGetRestRequest(client, resourceString, HttpStatusCode.OK);

            if (response != null)
            {
                var syncResponseObj = JsonConvert.DeserializeObject<OrderItemSynchronizeResponse>(response.Content);
                // Newtonsoft returns null for an empty body or the literal null. That case is
                // reported as missing data instead of being returned to the caller.
                if (syncResponseObj == null) throw new ServiceException("No synchronization data was received from the service.");

                syncResponseObj.Validate();
                return syncResponseObj;
            }

            throw new ServiceException("No response was received from the service while performing the synchronize request.");
        }
    }
}
