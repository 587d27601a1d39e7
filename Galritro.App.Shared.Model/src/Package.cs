/*
 * A package as an item property: its Name is stored in the Package column, and ColumnName and
 * ColumnValue give that pair to a search.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class Package : IItemProperty
    {
        public Package() 
        {
            this.Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Not a column, so each instance, loaded or new, gets its own Guid string.
        /// </summary>
        [SQLite.Ignore]
        public string Id { get; set; }

        [SQLite.Column("Package")]
        public string Name { get; set; }

        [Ignore]
        public string ColumnName
        {
            get { return "Package"; }
        }

        [Ignore]
        public string ColumnValue
        {
            get { return this.Name; }
        }
    }
}
