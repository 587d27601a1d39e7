/*
 * Marks an object the service could not find, passing a fixed message, status code and entity to
 * ServiceException.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
	public class ObjectNotFoundException : ServiceException
	{
		#region constructors

		public ObjectNotFoundException() { }

		public ObjectNotFoundException(int statusCode, InspectionEntity inspectionEntity) :
			base(statusCode, "Gebouw niet gevonden", inspectionEntity)
		{ }
		#endregion
	}
}
