/*
 * Surface type attribute whose string Id is written to the SurfaceTypeId column. The constructor
 * does not generate an Id, so ColumnValue stays null until Id is assigned.
 */
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Network;
using Newtonsoft.Json;
using SQLite;

namespace Galritro.App.Shared.Model
{
    public class SurfaceType : IItemProperty
    {
        public SurfaceType() {}

        [JsonProperty("Id"), PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }

        [Ignore]
        public string ColumnName
        {
            get
            {
                return "SurfaceTypeId";
            }
        }

        [Ignore]
        public string ColumnValue
        {
            get
            {
                return this.Id;
            }
        }
    }
}
