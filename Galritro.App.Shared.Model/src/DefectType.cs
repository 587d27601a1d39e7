/*
 * A list item for kinds of defect; it adds no members.
 */
namespace Galritro.App.Shared.Model
{
	public class DefectType : ListItemInspectionEntity
	{
		public DefectType() { }
	}
}
