using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    public class UpdateCauseRequest
    {
        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Id of the cause's parent defect.
        /// </summary>
        public string DefectId { get; set; }

        /// <summary>
        /// Create a new UpdateCauseRequest based on the specified Cause.
        /// </summary>
        public static UpdateCauseRequest FromCause(Cause cause)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("cause", cause);
            // Defect is checked up front because DefectId is read from cause.Defect.ExternalId
            // below.
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("cause.Defect", cause.Defect);
            
            // The request carries only the cause's name and the defect's ExternalId, not the Cause
            // or Defect objects.
            return new UpdateCauseRequest
            {
                Name = cause.Name,
                DefectId = cause.Defect.ExternalId
            };
        }
    }
}
