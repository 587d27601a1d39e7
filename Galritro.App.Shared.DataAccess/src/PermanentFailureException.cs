/*
 * A ServiceException subtype whose short constructor supplies a fixed message and whose other
 * constructor takes the caller's message; both report through the base.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
	public class PermanentFailureException : ServiceException
	{
        #region constructors
        public PermanentFailureException() { }

		public PermanentFailureException(int statusCode, InspectionEntity inspectionEntity) :
			base(statusCode, "Onbekende fout", inspectionEntity)
		{ }

		public PermanentFailureException(int statusCode, string message, InspectionEntity inspectionEntity) :
			base(statusCode, message, inspectionEntity)
		{ }

		#endregion
    }
}
