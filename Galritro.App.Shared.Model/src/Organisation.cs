/*
 * A list entity known only by its name, with no fields of its own.
 */
namespace Galritro.App.Shared.Model
{
	public class Organisation : ListItemInspectionEntity
	{
		public Organisation() { }
	}
}
