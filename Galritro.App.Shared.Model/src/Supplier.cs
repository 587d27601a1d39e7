/*
 * Supplier attribute keyed by a string Id, which the constructor leaves null. Unlike the
 * name-based attributes, it writes its Id, not its Name, to the SupplierId column.
 */
using System;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Network;
using Newtonsoft.Json;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class Supplier : IItemProperty
    {
        public Supplier() { }

        [JsonProperty("Id"), PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime SyncTimestamp { get; set; }

        [Ignore]
        public string Operation { get; set; }

        [Ignore]
        public string ColumnName
        {
            get { return "SupplierId"; }
        }

        /// <summary>
        /// Returns Id, so a null Id gives a null column value.
        /// </summary>
        [Ignore]
        public string ColumnValue
        {
            get { return Id; }
        }
    }
}
