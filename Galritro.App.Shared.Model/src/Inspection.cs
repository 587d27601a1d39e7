/*
 * Holds one inspection as a row keyed by a Guid, with a Guid column for each related entity, such
 * as element, surface, defect, picture or object part. The matching [Ignore] references are not
 * stored by sqlite-net, so after loading they must be set separately. None of the id columns has a
 * ForeignKey attribute.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// An inspection waiting to be sent to the service.
	/// </summary>
	public class Inspection
	{
		public Inspection()
		{
			// Each new instance gets its own key before it is first stored.
			this.InternalId = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid InternalId { get; set; }

		public Guid ElementId { get; set; }
		public Guid SurfaceId { get; set; }
		public Guid DefectId { get; set; }
		public Guid IntensityId { get; set; }
		public Guid ScopeId { get; set; }
		public Guid DevelopmentStageId { get; set; }
		public Guid CauseId { get; set; }
		public Guid PictureId { get; set; }
		public Guid InspectionObjectPartId { get; set; }

		[Ignore]
		public Element Element { get; set; }
		[Ignore]
		public Surface Surface { get; set; }
		[Ignore]
		public Defect Defect { get; set; }
		[Ignore]
		public Intensity Intensity { get; set; }
		[Ignore]
		public Scope Scope { get; set; }
		[Ignore]
		public DevelopmentStage DevelopmentStage { get; set; }
		[Ignore]
		public Cause Cause { get; set; }
		[Ignore]
		public Picture Picture { get; set; }
		[Ignore]
		public InspectionObjectPart InspectionObjectPart { get; set; }
	}
}
