/*
 * Carries the message of a failed synchronization and, where it is known, the inspection entity
 * involved, so a handler can tell which entity caused the failure; a passed inner exception is
 * kept as well.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// A synchronization with the service failed, optionally for the given inspection entity.
	/// </summary>
	public class SynchronizationException : Exception
	{
		public SynchronizationException(string message) : base(message) { }

		public SynchronizationException(string message, Exception innerException) : base(message, innerException) { }

		public SynchronizationException(string message, InspectionEntity inspectionEntity) : base(message)
		{
			InspectionEntity = inspectionEntity;
		}

		public SynchronizationException(string message, Exception innerException, InspectionEntity inspectionEntity) : base(message, innerException)
		{
			InspectionEntity = inspectionEntity;
		}

		/// <summary>
		/// Stays null when one of the first two constructors is used; only the constructors set it.
		/// </summary>
		public InspectionEntity InspectionEntity { get; private set; }
	}
}
