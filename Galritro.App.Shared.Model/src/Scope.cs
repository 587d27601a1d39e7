/*
 * A scope, an inspection entity known only by its name.
 */
namespace Galritro.App.Shared.Model
{
	public class Scope : ListItemInspectionEntity
	{
		public Scope() { }
	}
}
