/*
 * Plugs item-registration specifics into the inherited order-item synchronization: a synchronize
 * client for the "SynchronizeForItemRegistration" operation, ItemRegistrationDataContext instances
 * built from either a configuration or a file path, and the database location and file names, all
 * of which point at the time registration database.
 */
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Logic
{
	/// <summary>
	/// Item registration synchonisation logic. Additional information for item registrations for
	/// a list of time registrations.
	/// </summary>
	public class ItemRegistrationSynchronisationLogic : OrderItemSynchronizationLogic
	{
		public ItemRegistrationSynchronisationLogic(BaseAppConfiguration configuration) : base(configuration)
		{
		}
						
		#region implemented abstract members of OrderItemSynchronizationLogic

		protected override OrderItemSynchronizeClient GetClient (BaseAppConfiguration configuration)
		{
			// SecuritySession.CurrentUser is read on each call, so every client is built for
			// whichever user is current at that moment.
			return new OrderItemSynchronizeClient(SecuritySession.CurrentUser, configuration, "SynchronizeForItemRegistration");
		}

		protected override OrderDataContext GetDataContext (BaseAppConfiguration configuration)
		{
			return new ItemRegistrationDataContext(configuration);
		}

		protected override OrderDataContext GetDataContext (string path)
		{
			return new ItemRegistrationDataContext(path);
		}

		protected override string GetDatabasePath(BaseAppConfiguration configuration)
		{
			// Item registrations share the time registration database directory rather than having
			// their own.
			return configuration.TimeRegistrationDatabasePath;
		}

		protected override string GetDatabaseName()
		{
			return "GalritroTimeRegistration.s3db";
		}

		protected override string GetSyncDatabaseName()
		{
			return "Galritro_TimeRegistration_sync.s3db";
		}

		#endregion
	}
}
