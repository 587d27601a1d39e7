/*
 * Adds no members to its list item base; registrations look it up by ExternalId.
 */
namespace Galritro.App.Shared.Model
{
	public class Activity : ListItemInspectionEntity
	{
		public Activity() { }
	}
}
