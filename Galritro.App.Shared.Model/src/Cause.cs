/*
 * A defect child whose Parent is the ignored, in-memory Defect, so it stays null until assigned.
 */
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Cause : DefectChild
	{
		public Cause() { }

		[Ignore]
		public Defect Defect { get; set; }

		public override InspectionEntity Parent
		{
			get
			{
				return this.Defect;
			}
		}
	}
}
