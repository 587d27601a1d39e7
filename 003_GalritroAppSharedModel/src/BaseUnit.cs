using Newtonsoft.Json;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class BaseUnit
	{
		public BaseUnit() { }

		[JsonProperty("Id"), PrimaryKey]
		public string Id { get; set; }
		public string Name { get; set; }
	}
}
