/*
 * Carries a failed Order operation with a status code and the Order involved; unlike
 * ServiceException, creating it sends no report.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
	public class OrderServiceException : Exception
	{
		#region constructors

		public OrderServiceException() { }

		public OrderServiceException(int statusCode, string message, Order order) :
			base(message)
		{
			StatusCode = statusCode;
			Order = order;
		}

		public OrderServiceException(string message) :
			base(message)
		{
			// -1 marks that no status code was supplied.
			StatusCode = -1;
		}

		/// <summary>
		/// Chains to the message constructor, so StatusCode is -1 here too.
		/// </summary>
		public OrderServiceException(string message, Order order) : this(message)
		{
			Order = order;
		}

		#endregion

		#region properties
		
		public int StatusCode { get; protected set; }
		public Order Order { get; set; }

		#endregion
	}
}
