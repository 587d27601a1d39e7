/*
 * Request body for creating a work order from a Project: customer, organisation and type ids,
 * name, purchase order number and activity and location pairs.
 */
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateWorkorderRequest {
		public CreateWorkorderRequest () {
		}

		public string CustomerId { get; set; }
		public string OrganisationId { get; set; }
		public string ProjectTypeId { get; set; }
		public string CalculationId { get; set; }
		public string Name { get; set; }
		public string PurchaseOrderNumber { get; set; }
		public WorkorderActivityRequestElement[] Activities { get; set; }

		/// <summary>
		/// Same checks and defaults as the project request: Customer and Organisation are required,
		/// and a missing ProjectType is sent as an empty string. The order amount is not part of
		/// this request.
		/// </summary>
		public static CreateWorkorderRequest FromProject (Project project) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("project", project);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("project.Customer", project.Customer);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("project.Organisation", project.Organisation);

			var createWorkorderRequest = new CreateWorkorderRequest ();
			createWorkorderRequest.CustomerId = project.Customer.ExternalId;
			createWorkorderRequest.OrganisationId = project.Organisation.ExternalId;
			createWorkorderRequest.ProjectTypeId = project.ProjectType != null ? project.ProjectType.ExternalId : string.Empty;
			createWorkorderRequest.Name = project.Name;
			createWorkorderRequest.PurchaseOrderNumber = project.PurchaseOrderNumber;

			// Null Activities leaves the array null. Otherwise there is one element per activity
			// in sequence order, and each activity needs a non-null Activity and ActivityLocation.
			if (project.Activities != null) {
				createWorkorderRequest.Activities = new WorkorderActivityRequestElement[
					project.Activities.Count ()];
				for (var index = 0; index < project.Activities.Count (); index++) {
					var projectActivity = project.Activities.ElementAt (index);
					createWorkorderRequest.Activities [index] = new WorkorderActivityRequestElement () {
						ActivityId = projectActivity.Activity.ExternalId,
						LocationId = projectActivity.ActivityLocation.ExternalId
					};
				}
			}

			return createWorkorderRequest;
		}

		/// <summary>
		/// Pair of activity and location external ids for one project activity.
		/// </summary>
		public class WorkorderActivityRequestElement {
			public WorkorderActivityRequestElement () {
			}

			public string ActivityId { get; set; }
			public string LocationId { get; set; }
		}
	}
}
