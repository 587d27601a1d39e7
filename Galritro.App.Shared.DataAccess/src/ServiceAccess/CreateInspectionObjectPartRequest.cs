/*
 * Request body for creating an object part: its name and the external id of the inspection object
 * it belongs to.
 */
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateInspectionObjectPartRequest {
		public CreateInspectionObjectPartRequest () {
		}

		public string ObjectId { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Both the part and its InspectionObject must be non-null, otherwise ArgumentHelper throws
		/// before the request is built.
		/// </summary>
		public static CreateInspectionObjectPartRequest FromInspectionObjectPart (InspectionObjectPart inspectionObjectPart) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspectionObjectPart", inspectionObjectPart);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspectionObjectPart.InspectionObject", inspectionObjectPart.InspectionObject);

			var createInspectionObjectPartRequest = new CreateInspectionObjectPartRequest () {
				Name = inspectionObjectPart.Name,
				ObjectId = inspectionObjectPart.InspectionObject.ExternalId
			};

			return createInspectionObjectPartRequest;
		}
	}
}
