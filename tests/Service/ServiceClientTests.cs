/*
 * Calls the app's service clients directly, without the app's screens, against the stub that
 * ServiceFixture runs. The tests cover authentication, the inspection, time-registration and item
 * synchronisations, and persisting a customer. The tests only check the shape and content of each
 * response. Persisting is followed by a synchronisation that must list the new customer, so the
 * order of those calls matters within that test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.DataAccess.ServiceAccess;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.Service
{
	/// <summary>The app's service clients against the service stub, over HTTPS trusted through SSL_CERT_FILE.</summary>
	[Collection ("Service")]
	public class ServiceClientTests
	{
		readonly ServiceFixture service;

		public ServiceClientTests (ServiceFixture service)
		{
			this.service = service;
		}

		[Fact]
		public void AuthenticationGivesTheUsersNameAndPermissionsAndRefusesAWrongPassword ()
		{
			var client = new AuthenticationClient (service.Configuration);
			string name;
			List<string> permissions;

			client.Authenticate (service.Domain, "inspecteur", "geheim", out name, out permissions);
			Assert.Equal ("Inge Inspecteur", name);
			// The stub returns the permission ids as strings in ascending order; inspecteur holds
			// all six.
			Assert.Equal (new[] { "1", "2", "3", "4", "5", "6" }, permissions);
			client.Authenticate (service.Domain, "monteur", "geheim", out name, out permissions);
			Assert.Equal (new[] { "3" }, permissions);

			// A wrong password and an unknown user both end in the same exception type.
			Assert.Throws<NotAuthorizedException> (() => client.Authenticate (service.Domain, "monteur", "fout", out name, out permissions));
			Assert.Throws<NotAuthorizedException> (() => client.Authenticate (service.Domain, "onbekend", "geheim", out name, out permissions));
		}

		[Fact]
		public void SynchronizeGivesValidInspectionData ()
		{
			// GetSynchronizationData runs the response's Validate.
			var response = new SynchronizationClient (service.User ("inspecteur"), service.Configuration).GetSynchronizationData (true, true);

			Assert.True (response.Success && response.RefreshCoreData && response.RefreshInspectionMatrix);
			// Flattens customer types into customers, projects and objects, to find at least one
			// object that has parts.
			var objects = response.CustomerTypes.SelectMany (t => t.Customers).SelectMany (c => c.Projects).SelectMany (p => p.Objects);
			Assert.Contains (objects, o => o.ObjectParts.Any ());
			Assert.Contains (response.InspectionMatrixData.Elements.SelectMany (e => e.Surfaces).SelectMany (s => s.Defects), d => d.Causes.Any () && d.DevelopmentStages.Any ());
		}

		[Fact]
		public void TimeRegistrationSynchronizeGivesValidTimeData ()
		{
			var response = new TimeRegistrationSynchronizeClient (service.User ("monteur"), service.Configuration).GetSynchronizationData (true, DateTime.MinValue);
			var data = response.CoreTimeRegistrationData;

			Assert.True (response.Success && response.RefreshCoreTimeRegistrationData);
			// Except yields the expected ids that are missing, so an empty result means all four
			// are present, and extra types are allowed.
			Assert.Empty (new[] { "1", "2", "11", "13" }.Except (data.RegistrationTypes.Select (t => t.Id)));
			// Some week schedule must cover today and hold five day schedules.
			Assert.Contains (data.WeekSchedules, w => Convert.ToDateTime (w.StartDate) <= DateTime.Today && DateTime.Today <= Convert.ToDateTime (w.EndDate) && w.DaySchedules.Count () == 5);
			Assert.Contains (data.Customers, c => c.projects.Any (p => p.AllowItemRegistration && p.objects.Any ()));
			Assert.NotEmpty (data.LicensePlates);
		}

		[Fact]
		public void ItemSynchronizeGivesAllItemsOrOnlyThoseChangedSinceTheTimestamp ()
		{
			var client = new OrderItemSynchronizeClient (service.User ("inspecteur"), service.Configuration, "OrderItemSynchronize");

			// Without the changed-only flag and with DateTime.MinValue, the full set comes back,
			// with every item marked "insert".
			var all = client.GetSynchronizationData (false, DateTime.MinValue);
			Assert.All (all.DynamicItemData.Items, item => Assert.Equal ("insert", item.Operation));
			Assert.Contains (all.DynamicItemData.Items, item => item.PdfFiles != null && item.PdfFiles.Any ());
			Assert.NotEmpty (all.CoreItemData.Suppliers);

			// Only changes after now are asked for, and the seed has none, so both lists are
			// empty.
			var changed = client.GetSynchronizationData (true, DateTime.Now);
			Assert.Empty (changed.DynamicItemData.Items);
			Assert.Empty (changed.DynamicItemData.ItemSurfaceTypes);
		}

		[Fact]
		public void PersistedCustomerIsListedByTheNextSynchronize ()
		{
			var user = service.User ("inspecteur");
			var customer = new Customer { Name = "Schildersbedrijf Nieuw", CustomerType = new CustomerType { ExternalId = "3" } };

			// PersistCustomer returns the id that the stub gave the new customer, and the next
			// synchronisation must list it under type "3".
			var id = new InspectionEntityClient (user, service.Configuration).PersistCustomer (customer);

			var response = new SynchronizationClient (user, service.Configuration).GetSynchronizationData (false, false);
			Assert.Contains (response.CustomerTypes.Single (t => t.Id == "3").Customers, c => c.Id == id && c.Name == customer.Name);
		}

		[Fact]
		public void RequestWithoutAMandatoryFieldFailsTransiently ()
		{
			var customer = new Customer { Street = "Dorpsstraat" };

			// The customer has no Name, so the stub answers 400; the exception names the field and
			// carries the very instance that was passed in.
			var exception = Assert.Throws<TranscientFailureException> (() => new InspectionEntityClient (service.User ("inspecteur"), service.Configuration).PersistCustomer (customer));

			Assert.Equal (400, exception.StatusCode);
			Assert.Contains ("Name", exception.Message);
			Assert.Same (customer, exception.InspectionEntity);
		}
	}
}
