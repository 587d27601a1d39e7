/*
 * Builds RestSharp clients for a per-domain API root, optionally with HTTP Basic credentials. It
 * sends GET requests and JSON POST and PUT requests, and turns unexpected HTTP status codes into
 * typed exceptions. Subclasses create a client and pass it, with the expected status, to an
 * Execute method. They get the response back only when its status matched or ProcessStatusCode let
 * it through. Configuration supplies the User-Agent of every client.
 */
using System;
using System.Net;
using System.Text;
using RestSharp;
using Xamarin;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public abstract class BaseServiceClient {
		private const string ServiceUrlFormat = "https://{0}/index.php/api/";
		private const string TestingPictureUploadServiceUrl = "http://inspection-service.example/api/";
		/// <summary>
		/// 600000 ms is ten minutes, applied to every client this class creates.
		/// </summary>
		private const int ServiceTimeoutInMilliseconds = 600000;

		#region Constructors

		/// <summary>
		/// A null configuration is rejected through ArgumentHelper, so Configuration is never null
		/// for subclasses.
		/// </summary>
		public BaseServiceClient (BaseAppConfiguration configuration) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("configuration", configuration);
			Configuration = configuration;
		}

		#endregion

		#region Properties
		
		public BaseAppConfiguration Configuration { get; private set; }

		/// <summary>
		/// Supplied by each subclass; nothing in this class reads it.
		/// </summary>
		public abstract bool AuthenticateRequests {
			get;
		}

		#endregion

		#region Protected service request methods

		/// <summary>
		/// Creates an unauthenticated client whose base URL puts the domain between the HTTPS
		/// scheme and the fixed API path, with the device identifier sent as the User-Agent.
		/// </summary>
		protected RestClient CreateRestClient (string domain) {
			var serviceUrl = string.Format (ServiceUrlFormat, domain);
			var restClient = new RestClient (serviceUrl) {
				Timeout = ServiceTimeoutInMilliseconds,
				UserAgent = Configuration.UniqueDeviceIdentifier
			};

			return restClient;
		}

		protected RestClient CreateRestClient (string domain, string username, string password) {
			var restClient = CreateRestClient (domain);
			// Builds the HTTP Basic credential: "username:password" encoded as UTF-8, then as
			// Base64; string.Format writes a null username or password as an empty string.
			var loginInformation = Encoding.UTF8.GetBytes (string.Format ("{0}:{1}", username, password));
			var loginInformationBase64 = Convert.ToBase64String (loginInformation);

			// Added as a default header, so every request made through this client carries the
			// credentials.
			restClient.AddDefaultHeader ("Authorization", "Basic " + loginInformationBase64);

			return restClient;
		}

		protected RestClient CreateRestClientForUser (User user) {
			return CreateRestClient (user.Domain, user.Username, user.Password);
		}

		/// <summary>
		/// Same timeout and User-Agent as CreateRestClient, but with a fixed base URL instead of a
		/// per-domain one and no Authorization header.
		/// </summary>
		protected RestClient CreateRestClientForTestingPictureUpload () {
			var serviceUrl = TestingPictureUploadServiceUrl;
			var restClient = new RestClient (serviceUrl) {
				Timeout = ServiceTimeoutInMilliseconds,
				UserAgent = Configuration.UniqueDeviceIdentifier
			};

			return restClient;
		}

		/// <summary>
		/// Sends a GET and returns the response. The checks sit in a finally block, so if building
		/// or executing the request throws, the response is still null and the ServiceException
		/// thrown there replaces the original exception.
		/// </summary>
		protected IRestResponse ExecuteGetRestRequest (RestClient client, string resource, HttpStatusCode expectedResponseCode = HttpStatusCode.OK) {
			IRestResponse restResponse = null;
			try {
				var restRequest = new RestRequest (resource, Method.GET);
				restResponse = ExecuteRestRequest (client, restRequest);
			} finally {
				if (restResponse == null) {
					throw new ServiceException ("No response received from service at " + client.BaseUrl);
				}
				// Any status other than the expected one goes to ProcessStatusCode, which still
				// lets a success code through: expecting NoContent and receiving OK returns the
				// response without an exception.
				if (restResponse.StatusCode != expectedResponseCode) {
					ProcessStatusCode (restResponse);
				}
			}
			return restResponse;
		}

		/// <summary>
		/// Serializes requestBody as JSON and POSTs it, with the same finally-block checks as the
		/// GET; the optional inspection entity is passed into any exception thrown here.
		/// </summary>
		protected IRestResponse ExecutePostRestRequest<T> (RestClient client, string resource, T requestBody, HttpStatusCode expectedResponseCode = HttpStatusCode.OK, InspectionEntity inspectionEntity = null) {
			IRestResponse restResponse = null;
			try {
				var restRequest = new RestRequest (resource, Method.POST);
				restRequest.RequestFormat = DataFormat.Json;
				restRequest.AddBody (requestBody);
				restResponse = ExecuteRestRequest (client, restRequest);
			} finally {
				if (restResponse == null) {
					throw new ServiceException ("No response received from service at " + client.BaseUrl, inspectionEntity);
				}
				if (restResponse.StatusCode != expectedResponseCode) {
					ProcessStatusCode (restResponse, inspectionEntity);
				}
			}

			return restResponse;
		}

		protected IRestResponse ExecutePutRestRequest<T> (RestClient client, string resource, string identifier, T requestBody, HttpStatusCode expectedResponseCode = HttpStatusCode.OK, InspectionEntity inspectionEntity = null) {
			IRestResponse restResponse = null;
			try {
				// The identifier becomes the last path segment: resource "projects" with
				// identifier "12" gives "projects/12".
				var urlResource = string.Format ("{0}/{1}", resource, identifier);
				var restRequest = new RestRequest (urlResource, Method.PUT);
				restRequest.RequestFormat = DataFormat.Json;
				restRequest.AddBody (requestBody);
				restResponse = ExecuteRestRequest (client, restRequest);
			} finally {
				if (restResponse == null) {
					throw new ServiceException ("No response received from service at " + client.BaseUrl, inspectionEntity);
				}
				if (restResponse.StatusCode != expectedResponseCode) {
					ProcessStatusCode (restResponse, inspectionEntity);
				}
			}
			return restResponse;
		}

		protected IRestResponse ExecuteRestRequest (RestClient client, RestRequest restRequest) {
			return client.Execute (restRequest);
		}

		/// <summary>
		/// Maps a status to an exception, or returns for OK, Created, Accepted and NoContent; the
		/// Execute methods call it only when the status differs from the expected one.
		/// </summary>
		protected void ProcessStatusCode (IRestResponse response, InspectionEntity inspectionEntity = null) {
			// A transport error recorded on the response is reported to Insights first, whatever
			// the status turns out to be.
			if (response.ErrorException != null) {
				Insights.Report (response.ErrorException);
			}

			// Null content becomes empty, so the failure exceptions below always receive a string.
			var content = response.Content ?? string.Empty;
			var statusCode = response.StatusCode;
			switch (response.StatusCode) {
			case HttpStatusCode.OK:
			case HttpStatusCode.Created:
			case HttpStatusCode.Accepted:
			case HttpStatusCode.NoContent:
				break;
			case HttpStatusCode.Unauthorized:
				throw new NotAuthorizedException ((int)statusCode, inspectionEntity);
			case HttpStatusCode.Forbidden:
			case HttpStatusCode.MethodNotAllowed:
				throw new NotAuthorizedException ((int)statusCode, inspectionEntity);
			case HttpStatusCode.NotFound:
				throw new ObjectNotFoundException ((int)statusCode, inspectionEntity);
			case HttpStatusCode.BadRequest:
			case HttpStatusCode.NotAcceptable:
			case HttpStatusCode.RequestTimeout:
			case HttpStatusCode.Conflict:
			case HttpStatusCode.RequestEntityTooLarge:
			case HttpStatusCode.RequestUriTooLong:
			case HttpStatusCode.UnsupportedMediaType:
				throw new TranscientFailureException ((int)statusCode, content, inspectionEntity);
			case HttpStatusCode.InternalServerError:
			case HttpStatusCode.NotImplemented:
			case HttpStatusCode.BadGateway:
			case HttpStatusCode.ServiceUnavailable:
			case HttpStatusCode.GatewayTimeout:
			case HttpStatusCode.HttpVersionNotSupported:
				throw new PermanentFailureException ((int)statusCode, content, inspectionEntity);
			// Any unlisted code, including a zero status or a redirect, ends here as a generic
			// ServiceException with a fixed message.
			default:
				throw new ServiceException ((int)statusCode, "Onbekende fout", inspectionEntity);
			}
		}

		#endregion
	}
}
