/*
 * A ServiceException subtype with the same constructors as PermanentFailureException, so callers
 * can catch the two apart; its short constructor supplies a fixed message.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	[Serializable]
    public class TranscientFailureException : ServiceException
	{
		#region constructors
		public TranscientFailureException() { }

		public TranscientFailureException(int statusCode, InspectionEntity inspectionEntity) :
			base(statusCode, "Onbekende fout", inspectionEntity)
		{
		}

		public TranscientFailureException(int statusCode, string message, InspectionEntity inspectionEntity) :
			base(statusCode, message, inspectionEntity)
		{ }

		#endregion
    }
}
