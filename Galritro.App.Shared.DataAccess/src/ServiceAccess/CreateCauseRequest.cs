/*
 * Request body for creating a cause, carrying its name and the external id of its defect.
 */
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess {
    public class CreateCauseRequest {
        public CreateCauseRequest () {
        }

        public string DefectId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Throws through ArgumentHelper when the cause or its Defect is null, before anything is
        /// copied.
        /// </summary>
        public static CreateCauseRequest FromCause (Cause cause) {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull ("cause", cause);
            ArgumentHelper.AssertMandatoryArgumentIsNotNull ("cause.Defect", cause.Defect);

            var createCauseRequest = new CreateCauseRequest () {
                Name = cause.Name,
                DefectId = cause.Defect.ExternalId
            };

            return createCauseRequest;
        }
    }
}
