/*
 * Marks a refused service call, handing a fixed message, status code and inspection entity to
 * ServiceException.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
	public class NotAuthorizedException : ServiceException
	{
		#region constructors
		/// <summary>
		/// Uses the parameterless base constructor, so StatusCode stays 0 and no report is sent.
		/// </summary>
		public NotAuthorizedException() { }

		public NotAuthorizedException(int statusCode, InspectionEntity inspectionEntity) :
			base(statusCode, "Toegang geweigerd", inspectionEntity)
		{ }
		#endregion
	}
}
