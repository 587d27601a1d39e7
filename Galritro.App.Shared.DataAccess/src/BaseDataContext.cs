using System;
using SQLite;

namespace Galritro.App.Shared.DataAccess
{
    /// <summary>
    /// Represents a common data context supporting only connection/disconnection for the database.
    /// </summary>
    public class BaseDataContext : IDisposable
    {
        /// <summary>
        /// Constructor for a <see cref="BaseDataContext"/>.
        /// </summary>
        public BaseDataContext()
        {
        }

        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        protected SQLiteConnection Database { get; set; }

        /// <summary>
        /// Gets or sets whether the database is shared with the data context this one was built from, which disposes it.
        /// </summary>
        protected bool IsDatabaseShared { get; set; }

        /// <summary>
        /// Disposes the database resources, unless they are shared with another data context.
        /// </summary>
        public void Dispose()
        {
            // A context built from another context shares its connection. Only the owner closes
            // it, so disposing a copy leaves the owner usable.
            if (Database != null && !IsDatabaseShared)
            {
                // An open transaction, such as a bulk import never ended with EndBulkImport, is
                // rolled back before the connection closes.
                if (Database.IsInTransaction)
                {
                    Database.Rollback();
                }

                Database.Close();
                Database.Dispose();
                // Cleared so that calling Dispose a second time does nothing.
                Database = null;
            }
        }

        /// <summary>
        /// Starts a bulk import for the database. Remember to call <see cref="EndBulkImport"/> when you're done.
        /// </summary>
        public void StartBulkImport()
        {
            // All transactions can either be committed or rolledback.
            Database.BeginTransaction();
        }

        /// <summary>
        /// Stops a bulk import for the database. Remember to call <see cref="StartBulkImport"/> first.
        /// </summary>
        public void EndBulkImport()
        {
            // All changes made to the database in this transaction will now be committed to the database.
            Database.Commit();
        }
    }
}
