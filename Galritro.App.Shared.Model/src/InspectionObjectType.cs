/*
 * A list item that an inspection object refers to through its ObjectType reference.
 */
namespace Galritro.App.Shared.Model
{
	public class InspectionObjectType : ListItemInspectionEntity
	{
		public InspectionObjectType() { }
	}
}
