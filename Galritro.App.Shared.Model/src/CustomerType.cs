/*
 * A list item that customers point to through CustomerTypeId; it adds no members.
 */
namespace Galritro.App.Shared.Model
{
	public class CustomerType : ListItemInspectionEntity
	{
		public CustomerType() { }
	}
}
