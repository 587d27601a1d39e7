/*
 * A list item that an inspection refers to through IntensityId; it adds no members.
 */
namespace Galritro.App.Shared.Model
{
	public class Intensity : ListItemInspectionEntity
	{
		public Intensity() { }
	}
}
