/*
 * Row linking an item identifier to a SurfaceType identifier. It is keyed by a Guid created per
 * instance, and that key is left out of JSON. Operation is kept only in memory and is not stored
 * in SQLite.
 */
using System;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Network;
using Newtonsoft.Json;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class ItemSurfaceType
    {
        public ItemSurfaceType()
        {
            this.Id = Guid.NewGuid();
        }

        [JsonIgnore, PrimaryKey]
        public Guid Id { get; set; }
        public string ItemId { get; set; }

        [ForeignKey(typeof(SurfaceType))]
        public string SurfaceTypeId { get; set; }

        [Ignore]
        public string Operation { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime SyncTimestamp { get; set; }
    }
}
