/*
 * A location as an item property: its Name is stored in the Location column, and ColumnName and
 * ColumnValue give that column and value as one search pair.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class Location : IItemProperty
    {
        public Location() 
        {
            this.Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Id is not a column, so a loaded location gets a fresh Guid from the constructor instead
        /// of a stored one.
        /// </summary>
        [SQLite.Ignore]
        public string Id { get; set; }

        [SQLite.Column("Location")]
        public string Name { get; set; }

        [Ignore]
        public string ColumnName
        {
            get { return "Location"; }
        }

        [Ignore]
        public string ColumnValue
        {
            get { return this.Name; }
        }
    }
}
