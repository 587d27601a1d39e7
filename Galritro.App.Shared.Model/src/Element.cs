/*
 * A list item that an inspection refers to through ElementId; it adds no members.
 */
namespace Galritro.App.Shared.Model
{
	public class Element : ListItemInspectionEntity
	{
		public Element() { }
	}
}
