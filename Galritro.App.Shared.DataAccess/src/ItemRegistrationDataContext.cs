using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess
{
    /// <summary>
    /// Represents a custom data context for retrieving and persisting item registrations.
    /// </summary>
    public class ItemRegistrationDataContext : OrderDataContext
    {
        /// <summary>
        /// Constructor for a <see cref="ItemRegistrationDataContext"/>.
        /// </summary>
        /// <param name="configuration">The application configuration. Cannot be null.</param>
        public ItemRegistrationDataContext(BaseAppConfiguration configuration)
            : this(configuration.TimeRegistrationDatabasePath)
        {
        }

        /// <summary>
        /// Constructor for a <see cref="ItemRegistrationDataContext"/>.
        /// </summary>
        /// <param name="databasePath">The location of the database file. Cannot be null or empty.</param>
        public ItemRegistrationDataContext(string databasePath)
        {
            ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("databasePath", databasePath);

            // Opens the time registration database rather than the order database. All inherited
            // order queries run against this file.
            this.Database = new TimeRegistrationDatabase(databasePath);
        }

        /// <summary>
        /// Constructor for a <see cref="ItemRegistrationDataContext"/>.
        /// </summary>
        /// <param name="dataManager">The data manager to use. Cannot be null.</param>
        public ItemRegistrationDataContext(ItemRegistrationDataContext dataManager)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("dataManager", dataManager);
            
            // Shares dataManager's connection. IsDatabaseShared keeps Dispose from closing it, so
            // dataManager must outlive this context.
            this.Database = dataManager.Database;
            this.IsDatabaseShared = true;
        }
    }
}
