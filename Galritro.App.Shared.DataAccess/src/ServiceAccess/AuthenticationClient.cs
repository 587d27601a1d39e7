/*
 * Signs a user in by sending a GET to the user resource with a client built from the domain and
 * credentials, then reads the display name and permission list from the JSON reply. A missing
 * response or a reply that deserializes to null becomes a ServiceException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Galritro.App.Shared.Utility;
using Galritro.App.Shared.DataAccess.ServiceAccess.Contract;

using RestSharp;
using Newtonsoft.Json;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
	public class AuthenticationClient : BaseServiceClient
	{
		#region constructors

		public AuthenticationClient(BaseAppConfiguration configuration)
			: base(configuration)
		{ }

		#endregion

		#region properties

		/// <summary>
		/// Always false for this client; the credentials reach the request through CreateRestClient
		/// instead.
		/// </summary>
		public override bool AuthenticateRequests
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region public methods

		public void Authenticate(string domain, string username, string password, out string name, out List<string> userPermissions)
		{
			// The outputs start as null, so the caller's variables hold null if either exception
			// below is thrown.
			name = null;
			userPermissions = null;

			RestClient restClient = CreateRestClient(domain, username, password);
			// HttpStatusCode.OK is passed to the base call as the status expected for this
			// request.
			IRestResponse response = ExecuteGetRestRequest(restClient, "user", HttpStatusCode.OK);

			if (response != null)
			{
				AuthenticationResponse authenticationResponse = JsonConvert.DeserializeObject<AuthenticationResponse>(response.Content);

				if (authenticationResponse != null)
				{
					name = authenticationResponse.Name;
					userPermissions = authenticationResponse.UserPermissions;
				}
				else
				{
					throw new ServiceException("No AuthenticationResponse was received from the service while performing the authentication request.");
				}
			}
			else
			{
				throw new ServiceException("No response was received from the service while performing the authentication request.");
			}
		}

		#endregion
	}
}
