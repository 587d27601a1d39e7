/*
 * Checks three things in TimeRegistrationDataContext on a throwaway database: loading an
 * inspection object or a project together with the rows it refers to, reading customer types from
 * an empty file, and finding inspection objects by their project or by the project's customer.
 * Rows are linked by InternalId values that exist before insertion, so the objects are wired
 * together first and inserted afterwards, in any order.
 */
using System;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.DataAccess
{
	public class TimeRegistrationDataContextTests
	{
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ChainLoadersFillProjectAndCustomerOrReturnNull(bool withCustomer)
		{
			using (var database = new TemporaryDatabase())
			using (var context = new TimeRegistrationDataContext(database.Path))
			{
				var customer = new Customer { Name = "Jansen" };
				var organisation = new Organisation { Name = "Vestiging" };
				var projectType = new ProjectType { Name = "Onderhoud" };
				var activity = new Activity { Name = "Schuren" };
				var project = new Project { Name = "Schilderwerk", CustomerId = customer.InternalId, OrganisationId = organisation.InternalId, ProjectTypeId = projectType.InternalId };
				var objectType = new InspectionObjectType { Name = "Woning" };
				var inspectionObject = new InspectionObject { ProjectId = project.InternalId, ObjectTypeId = objectType.InternalId };
				// Leaving the customer out makes the project point to a customer id with no row.
				// Both chain loaders are expected to answer that with null rather than a partly
				// filled object.
				if (withCustomer)
				{
					context.InsertMappedObject(customer);
				}
				context.InsertMappedObject(organisation);
				context.InsertMappedObject(projectType);
				context.InsertMappedObject(activity);
				context.InsertMappedObject(project);
				context.InsertMappedObject(objectType);
				context.InsertMappedObject(inspectionObject);
				context.InsertMappedObject(new ProjectActivity { ProjectId = project.InternalId, ActivityId = activity.InternalId });

				// The inspection-object chain is expected to fill its object type and its
				// project's customer, organisation and activities. The activities come through the
				// ProjectActivity link row.
				var loadedObject = context.GetInspectionObjectChain(inspectionObject.InternalId);
				var loadedProject = context.GetProjectChain(project.InternalId);

				if (!withCustomer)
				{
					Assert.Null(loadedObject);
					Assert.Null(loadedProject);
					return;
				}
				Assert.Equal("Woning", loadedObject.ObjectType.Name);
				Assert.Equal("Jansen", loadedObject.Project.Customer.Name);
				Assert.Equal("Vestiging", loadedObject.Project.Organisation.Name);
				Assert.Equal("Schuren", Assert.Single(loadedObject.Project.Activities).Activity.Name);
				Assert.Equal("Onderhoud", loadedProject.ProjectType.Name);
				Assert.Equal("Jansen", loadedProject.Customer.Name);
			}
		}

		[Fact]
		public void CustomerTypesAreReadFromANewDatabase()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new TimeRegistrationDataContext(database.Path))
			{
				// A fresh database has no customer types, and reading them must give an empty
				// collection without failing.
				Assert.Empty(context.CustomersTypes);
			}
		}

		[Fact]
		public void InspectionObjectsAreFoundByProjectAndCustomer()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new TimeRegistrationDataContext(database.Path))
			{
				var customer = new Customer { Name = "Jansen" };
				var project = new Project { CustomerId = customer.InternalId };
				// The other project has an unrelated customer id and its own inspection object, so
				// both lookups below must skip that object.
				var otherProject = new Project { CustomerId = Guid.NewGuid() };
				var inspectionObject = new InspectionObject { ProjectId = project.InternalId, Street = "Dorpsstraat" };
				context.InsertMappedObject(customer);
				context.InsertMappedObjects(new[] { project, otherProject });
				context.InsertMappedObjects(new[] { inspectionObject, new InspectionObject { ProjectId = otherProject.InternalId } });

				var byProject = context.GetMappedObjectsByMappedParent(typeof(InspectionObject), typeof(Project), project.InternalId);
				// This lookup goes from the customer through its project to the inspection object.
				var byCustomer = context.GetInspectionObjectsByCustomer(customer);

				Assert.Equal(inspectionObject.InternalId, Assert.IsType<InspectionObject>(Assert.Single(byProject)).InternalId);
				Assert.Equal(inspectionObject.InternalId, Assert.Single(byCustomer).InternalId);
			}
		}
	}
}
