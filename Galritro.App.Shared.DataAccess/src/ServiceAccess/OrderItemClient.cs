/*
 * Sends orders and item registrations to the service and downloads files from it, all through one
 * RestClient built for the user at construction. SendOrder and SendItemRegistration build the same
 * CreateOrderRequest from an Order and differ only in the resource they POST to. Both expect 200
 * OK and return the literal "OK" whenever a response comes back. When the response is null, they
 * throw OrderServiceException carrying the order.
 */
using System;
using System.Linq;
using Galritro.App.Shared.Model;
using System.Net;
using Galritro.App.Shared.Utility;
using RestSharp;
using Newtonsoft.Json;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    public class OrderItemClient : BaseServiceClient
    {
        private RestClient client = null;

        public OrderItemClient(User user, BaseAppConfiguration configuration)
            : base(configuration)
        {
            this.client = CreateRestClientForUser(user);
        }

        public override bool AuthenticateRequests
        {
            get { return true; }
        }

        public String SendOrder(Order order) 
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("order", order);

            var request = CreateOrderRequest.FromOrder(order);
            // The response body is never read, so the result is "OK" whatever the service returns.
            var response = this.ExecutePostRestRequest(client, "Order", request, HttpStatusCode.OK);

            if (response != null)
                return "OK";
            else
                throw new OrderServiceException("No response was received from the service while performing the send order request.", order);
        }

        public String SendItemRegistration(Order order)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("order", order);

            var request = CreateOrderRequest.FromOrder(order);
            var response = this.ExecutePostRestRequest(client, "ItemRegistration", request, HttpStatusCode.OK);

            if (response != null)
                return "OK";
            else
                throw new OrderServiceException("No response was received from the service while performing the item registration request.", order);
        }

        /// <summary>
        /// Downloads a file of the service, such as an item's PDF file, by its url relative to the service.
        /// </summary>
        public byte[] DownloadFile(string url)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("url", url);

            // Unlike the POST calls, this one passes no expected status code. The body's raw bytes
            // are returned as received.
            return this.ExecuteGetRestRequest(client, url).RawBytes;
        }
    }
}
