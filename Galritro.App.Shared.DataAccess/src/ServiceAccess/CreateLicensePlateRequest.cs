using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.DataAccess.ServiceAccess
{
    /// <summary>
    /// Represents a request to create a license plate via a time registration service API.
    /// </summary>
    public class CreateLicensePlateRequest
    {
        /// <summary>
        /// Default constructor for a <see cref="CreateLicensePlateRequest"/>.
        /// </summary>
        public CreateLicensePlateRequest()
        {
        }

        public string LicensePlateNumber { get; set; }

        /// <summary>
        /// Only the plate's Name is copied into LicensePlateNumber. A null licensePlate is rejected
        /// before any property is read.
        /// </summary>
        public static CreateLicensePlateRequest FromLicensePlate(LicensePlate licensePlate)
        {
            ArgumentHelper.AssertMandatoryArgumentIsNotNull("licensePlate", licensePlate);

            return new CreateLicensePlateRequest
            {
                LicensePlateNumber = licensePlate.Name
            };
        }
    }
}
