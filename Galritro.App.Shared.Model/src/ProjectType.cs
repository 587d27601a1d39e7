/*
 * A project type, an inspection entity known only by its name.
 */
namespace Galritro.App.Shared.Model
{
	public class ProjectType : ListItemInspectionEntity
	{
		public ProjectType() { }
	}
}
