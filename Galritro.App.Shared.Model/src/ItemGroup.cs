/*
 * Item group attribute written to the ItemGroup column, where ColumnValue is the Name. Each
 * instance gets a new GUID string as its Id, and SQLite does not map that Id.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class ItemGroup : IItemProperty
    {
        public ItemGroup() 
        {
            this.Id = Guid.NewGuid().ToString();
        }

        [SQLite.Ignore]
        public string Id { get; set; }

        [SQLite.Column("ItemGroup")]
        public string Name { get; set; }

        [Ignore]
        public string ColumnName
        {
            get { return "ItemGroup"; }
        }

        [Ignore]
        public string ColumnValue
        {
            get { return this.Name; }
        }
    }
}
