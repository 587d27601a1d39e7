/*
 * An empty type with only a parameterless constructor and no data.
 */
namespace Galritro.App.Shared.Model
{
	public class SpecialLeave
	{
		public SpecialLeave() { }
	}
}
