/*
 * Paint attribute written to the Paint column, where ColumnValue is the Name. Each instance gets a
 * new GUID string as its Id, and SQLite does not map that Id.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class Paint : IItemProperty
    {
        public Paint() 
        {
            this.Id = Guid.NewGuid().ToString();
        }

        [SQLite.Ignore]
        public string Id { get; set; }

        [SQLite.Column("Paint")]
        public string Name { get; set; }

        [Ignore]
        public string ColumnName
        {
            get { return "Paint"; }
        }

        [Ignore]
        public string ColumnValue
        {
            get { return this.Name; }
        }
    }
}
