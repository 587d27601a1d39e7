/*
 * Authenticates two seed users through SecurityLogic against the shared service stub and checks
 * that each permission the stub grants sets its own Has…Permission flag, while every other flag
 * stays false.
 */
using Galritro.App.Shared.Logic;
using Xunit;

namespace Galritro.Tests.Service
{
	/// <summary>SecurityLogic maps the service's module permissions onto the user.</summary>
	[Collection ("Service")]
	public class SecurityLogicTests
	{
		readonly ServiceFixture service;

		public SecurityLogicTests (ServiceFixture service)
		{
			this.service = service;
		}

		[Fact]
		public void EachPermissionOfTheServiceSetsItsOwnRight ()
		{
			var logic = new SecurityLogic (service.Configuration);

			var user = logic.AuthenticateUser (service.Domain, "werkvoorbereider", "geheim");
			Assert.True (user.HasPhotoPermission && user.HasInspectionPermission && user.HasItemRegistrationPermission);
			Assert.False (user.HasOrderItemsPermission || user.HasTimeRegistrationPermission || user.HasProductInformationPermission);

			// The stub grants monteur only permission "3", and only HasTimeRegistrationPermission
			// comes out true, so "3" maps to time registration.
			user = logic.AuthenticateUser (service.Domain, "monteur", "geheim");
			Assert.True (user.HasTimeRegistrationPermission);
			Assert.False (user.HasPhotoPermission || user.HasInspectionPermission || user.HasItemRegistrationPermission || user.HasOrderItemsPermission || user.HasProductInformationPermission);
		}
	}
}
