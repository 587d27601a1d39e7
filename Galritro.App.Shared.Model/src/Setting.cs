/*
 * A named setting stored in SQLite with the name as key and the value and change details as text.
 */
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Setting
	{
		public Setting() { }

		[PrimaryKey]
		public string Name { get; set; }
		public string Value { get; set; }
		public string LastChanged { get; set; }
		public string LastChangedBy { get; set; }
	}
}
