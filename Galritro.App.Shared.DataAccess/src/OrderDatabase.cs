/*
 * Opens an SQLite database file and, on construction, makes sure a table exists for each model
 * type.
 */
using SQLite;

using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
    internal class OrderDatabase : SQLiteConnection
    {
        /// <summary>
        /// False stores DateTime values as text rather than ticks.
        /// </summary>
        public OrderDatabase(string databasePath) : base(databasePath, false)
        {
            // CreateTable leaves existing tables and their data in place.
            CreateTable<BaseUnit>();
            CreateTable<Item>();
            CreateTable<Order>();
            CreateTable<OrderEntry>();
            CreateTable<Supplier>();
            CreateTable<SurfaceType>();
            CreateTable<PdfFile>();
            CreateTable<ItemSurfaceType>();
        }   
    }
}
