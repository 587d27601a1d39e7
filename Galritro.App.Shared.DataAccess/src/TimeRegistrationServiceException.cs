/*
 * Carries a failed time registration operation with a status code and the Registration it
 * concerns; unlike ServiceException, creating it sends no report.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
	public class TimeRegistrationServiceException : Exception
	{
		#region constructors

		public TimeRegistrationServiceException() { }

		public TimeRegistrationServiceException(int statusCode, string message, Registration registration) :
			base(message)
		{
			StatusCode = statusCode;
			Registration = registration;
		}

		public TimeRegistrationServiceException(string message) :
			base(message)
		{
			// -1 marks that no status code was supplied; the registration constructor below chains
			// here and keeps that value.
			StatusCode = -1;
		}

		public TimeRegistrationServiceException(string message, Registration registration) : this(message) 
		{
			Registration = registration;
		}

		#endregion

		#region properties
		
		public int StatusCode { get; protected set; }
		public Registration Registration { get; set; }

		#endregion
	}
}
