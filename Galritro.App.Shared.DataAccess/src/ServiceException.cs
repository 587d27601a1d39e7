/*
 * Base exception for service failures, carrying a status code and an optional inspection entity.
 * The constructors that take a message also send a report to Xamarin Insights, while the
 * parameterless one reports nothing.
 */
using System;
using Galritro.App.Shared.Model;
using Xamarin;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
	public class ServiceException : Exception
	{
		#region constructors

		public ServiceException() { }

		public ServiceException(int statusCode, string message, InspectionEntity inspectionEntity) :
			base(message)
		{
			// The report is sent before the fields are set, so every subclass built through this
			// constructor is logged at construction.
			Insights.Report(new Exception(string.Format("Statuscode: {0} - Message: {1}", statusCode, message)));
			StatusCode = statusCode;
			InspectionEntity = inspectionEntity;
		}

		public ServiceException(string message) :
			base(message)
		{
			Insights.Report(new Exception(string.Format("Statuscode: -1 - Message: {0}", message))); 
			StatusCode = -1;
		}

		/// <summary>
		/// Chains to the message constructor, so it reports with status -1.
		/// </summary>
		public ServiceException(string message, InspectionEntity inspectionEntity) : this(message)
		{
			InspectionEntity = inspectionEntity;
		}

		#endregion

		#region properties
		
		public int StatusCode { get; protected set; }
		public InspectionEntity InspectionEntity { get; set; }

		#endregion
	}
}
