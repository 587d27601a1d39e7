/*
 * Request body for creating an inspection, holding only the external ids of the entities it refers
 * to; FromInspection builds it from an Inspection.
 */
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateInspectionRequest {
		public CreateInspectionRequest () {
		}

		public string ElementId { get; set; }
		public string SurfaceId { get; set; }
		public string DefectId { get; set; }
		public string IntensityId { get; set; }
		public string ScopeId { get; set; }
		public string DevelopmentStageId { get; set; }
		public string CauseId { get; set; }
		public string PictureId { get; set; }
		public string ObjectPartId { get; set; }

		/// <summary>
		/// Seven references are mandatory and checked up front, so a missing one throws through
		/// ArgumentHelper before the request exists; Cause and DevelopmentStage are optional.
		/// </summary>
		public static CreateInspectionRequest FromInspection (Inspection inspection) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection", inspection);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.Defect", inspection.Defect);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.Element", inspection.Element);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.Intensity", inspection.Intensity);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.InspectionObjectPart", inspection.InspectionObjectPart);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.Picture", inspection.Picture);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.Scope", inspection.Scope);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspection.Surface", inspection.Surface);


			// Each id is the ExternalId of the referenced entity; a null ExternalId is copied as
			// null.
			var createInspectionRequest = new CreateInspectionRequest ();
			createInspectionRequest.DefectId = inspection.Defect.ExternalId;
			createInspectionRequest.ElementId = inspection.Element.ExternalId;
			createInspectionRequest.IntensityId = inspection.Intensity.ExternalId;
			createInspectionRequest.ObjectPartId = inspection.InspectionObjectPart.ExternalId;
			createInspectionRequest.PictureId = inspection.Picture.ExternalId;
			createInspectionRequest.ScopeId = inspection.Scope.ExternalId;
			createInspectionRequest.SurfaceId = inspection.Surface.ExternalId;

			// When absent, CauseId and DevelopmentStageId stay null rather than becoming empty
			// strings, unlike the defaults used by the project and time registration builders.
			if (inspection.Cause != null) {
				createInspectionRequest.CauseId = inspection.Cause.ExternalId;
			}

			if (inspection.DevelopmentStage != null) {
				createInspectionRequest.DevelopmentStageId = inspection.DevelopmentStage.ExternalId;
			}

			return createInspectionRequest;
		}
	}
}
