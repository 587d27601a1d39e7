/*
 * A unit row keyed by its string Id; as IItemProperty it names the column BaseUnitId, matching
 * Item.BaseUnitId, and offers Id as the value.
 */
using Newtonsoft.Json;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class BaseUnit : IItemProperty
	{
		public BaseUnit() { }

		[JsonProperty("Id"), PrimaryKey]
		public string Id { get; set; }
		public string Name { get; set; }

		[Ignore]
		public string ColumnName
		{
			get { return "BaseUnitId"; }
		}

		[Ignore]
		public string ColumnValue
		{
			get { return Id; }
		}
	}
}
