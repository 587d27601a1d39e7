/*
 * Adds no members to its list item base; registrations find their location by ExternalId.
 */
namespace Galritro.App.Shared.Model
{
	public class ActivityLocation : ListItemInspectionEntity
	{
		public ActivityLocation() { }
	}
}
