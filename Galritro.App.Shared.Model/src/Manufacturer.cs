/*
 * A manufacturer as an item property: its Name is stored in the Manufacturer column, and
 * ColumnName with ColumnValue hand that column and value to a search.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class Manufacturer : IItemProperty
    {
        public Manufacturer() 
        {
            this.Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Id is not stored, so every instance, also one read back from the database, carries a new
        /// Guid string.
        /// </summary>
        [SQLite.Ignore]
        public string Id { get; set; }

        [SQLite.Column("Manufacturer")]
        public string Name { get; set; }

        [Ignore]
        public string ColumnName
        {
            get { return "Manufacturer"; }
        }

        [Ignore]
        public string ColumnValue
        {
            get { return this.Name; }
        }
    }
}
