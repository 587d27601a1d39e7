/*
 * Request body for creating an inspection object: project id, object type id and address, taken
 * from an InspectionObject.
 */
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateInspectionObjectRequest {
		public CreateInspectionObjectRequest () {
		}

		public string ProjectId { get; set; }
		public string ObjectTypeId { get; set; }
		public string Street { get; set; }
		public string HouseNumber { get; set; }
		public string Zipcode { get; set; }
		public string City { get; set; }

		/// <summary>
		/// Project and ObjectType are required because their external ids are read directly, while
		/// the address fields have no check and may be null. An object whose ObjectType is null
		/// throws at the ArgumentHelper check before any field is read.
		/// </summary>
		public static CreateInspectionObjectRequest FromInspectionObject (InspectionObject inspectionObject) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspectionObject", inspectionObject);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspectionObject.Project", inspectionObject.Project);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("inspectionObject.ObjectType", inspectionObject.ObjectType);

			var createInspectionObjectRequest =  new CreateInspectionObjectRequest () {
				ProjectId = inspectionObject.Project.ExternalId,
				ObjectTypeId = inspectionObject.ObjectType.ExternalId,
				City = inspectionObject.City,
				HouseNumber = inspectionObject.HouseNumber,
				Street = inspectionObject.Street,
				Zipcode = inspectionObject.Zipcode
			};

			return createInspectionObjectRequest;
		}
	}
}
