/*
 * Request body for creating a project, built by FromProject. It holds the customer, organisation,
 * type and calculation ids, the name, order amount and purchase order number, and a list of
 * activity and location id pairs.
 */
using System.Linq;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class CreateProjectRequest {
		public CreateProjectRequest () {
		}

		public string CustomerId { get; set; }
		public string OrganisationId { get; set; }
		public string ProjectTypeId { get; set; }
		public string CalculationId { get; set; }
		public string Name { get; set; }
		public decimal? OrderAmount { get; set; }
		public string PurchaseOrderNumber { get; set; }
		public ProjectActivityRequestElement[] Activities { get; set; }

		/// <summary>
		/// Customer and Organisation are required. A missing ProjectType gives an empty
		/// ProjectTypeId, while a missing Calculation leaves CalculationId null.
		/// </summary>
		public static CreateProjectRequest FromProject (Project project) {
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("project", project);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("project.Customer", project.Customer);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull ("project.Organisation", project.Organisation);

			var createProjectRequest = new CreateProjectRequest ();
			createProjectRequest.CustomerId = project.Customer.ExternalId;
			createProjectRequest.OrganisationId = project.Organisation.ExternalId;
			createProjectRequest.ProjectTypeId = project.ProjectType != null ? project.ProjectType.ExternalId : string.Empty;
			createProjectRequest.Name = project.Name;
			createProjectRequest.PurchaseOrderNumber = project.PurchaseOrderNumber;
			createProjectRequest.OrderAmount = project.OrderAmount;

			if (project.Calculation != null) {
				createProjectRequest.CalculationId = project.Calculation.ExternalId;
			}

			// Null Activities leaves the array null, and an empty sequence gives an empty array.
			// Each entry must have Activity and ActivityLocation set, as both are dereferenced
			// unchecked; two activities fill indexes 0 and 1 in sequence order.
			if (project.Activities != null) {
				createProjectRequest.Activities = new ProjectActivityRequestElement[
					project.Activities.Count ()];
				for (var index = 0; index < project.Activities.Count (); index++) {
					var projectActivity = project.Activities.ElementAt (index);
					createProjectRequest.Activities [index] = new ProjectActivityRequestElement () {
						ActivityId = projectActivity.Activity.ExternalId,
						LocationId = projectActivity.ActivityLocation.ExternalId
					};
				}
			}

			return createProjectRequest;
		}

		/// <summary>
		/// One project activity, sent as its activity and location external ids.
		/// </summary>
		public class ProjectActivityRequestElement {
			public ProjectActivityRequestElement () {
			}

			public string ActivityId { get; set; }
			public string LocationId { get; set; }
		}
	}
}
