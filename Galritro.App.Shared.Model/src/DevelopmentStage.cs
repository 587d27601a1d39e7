/*
 * A defect child that takes its DefectId parent link from DefectChild and adds nothing.
 */
namespace Galritro.App.Shared.Model
{
	public class DevelopmentStage : DefectChild
	{
		public DevelopmentStage() { }
	}
}
