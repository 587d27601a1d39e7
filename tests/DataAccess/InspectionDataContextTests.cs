/*
 * Checks InspectionDataContext against a fresh TemporaryDatabase in each test. The Chain helper
 * links a customer type, customer, project, object and part by InternalId, along with their lookup
 * rows, and inserts them. The chain loaders must rebuild the Parent links or return null when a
 * link row is missing. Other tests cover filtering mapped objects by a parent's foreign key and a
 * copied context leaving the shared database usable. They also cover dirty counts and replacing a
 * setting in both the inspection and time registration contexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritro.App.Shared.DataAccess;
using Galritro.App.Shared.Model;
using Xunit;

namespace Galritro.Tests.DataAccess
{
	public class InspectionDataContextTests
	{
		/// <summary>
		/// The expected runtime types when following Parent upward from a part. Skip(1) and Skip(2)
		/// give the object's and the project's chains.
		/// </summary>
		private static readonly Type[] PartChain = { typeof(InspectionObjectPart), typeof(InspectionObject), typeof(Project), typeof(Customer), typeof(CustomerType) };

		/// <summary>
		/// One row per entity type. InternalId is read before insertion, so every key is set before
		/// any row is written.
		/// </summary>
		private class Chain
		{
			public CustomerType CustomerType = new CustomerType { Name = "Particulier" };
			public Customer Customer = new Customer { Name = "Jansen" };
			public Project Project = new Project { Name = "Schilderwerk" };
			public InspectionObject InspectionObject = new InspectionObject { Street = "Dorpsstraat" };
			public InspectionObjectPart Part = new InspectionObjectPart { Name = "Gevel" };
			public Calculation Calculation = new Calculation { Name = "Calculatie" };
			public Organisation Organisation = new Organisation { Name = "Vestiging" };
			public ProjectType ProjectType = new ProjectType { Name = "Onderhoud" };
			public InspectionObjectType ObjectType = new InspectionObjectType { Name = "Woning" };
			public Activity Activity = new Activity { Name = "Schuren" };
			public ActivityLocation ActivityLocation = new ActivityLocation { Name = "Buiten" };

			/// <summary>
			/// omit leaves out one of the first three links so that loading fails at that level.
			/// All other rows are inserted either way.
			/// </summary>
			public void Insert(InspectionDataContext context, string omit = null)
			{
				Customer.CustomerTypeId = CustomerType.InternalId;
				Project.CustomerId = Customer.InternalId;
				Project.CalculationId = Calculation.InternalId;
				Project.OrganisationId = Organisation.InternalId;
				Project.ProjectTypeId = ProjectType.InternalId;
				InspectionObject.ProjectId = Project.InternalId;
				InspectionObject.ObjectTypeId = ObjectType.InternalId;
				Part.InspectionObjectId = InspectionObject.InternalId;

				if (omit != "CustomerType") context.InsertMappedObject(CustomerType);
				if (omit != "Customer") context.InsertMappedObject(Customer);
				if (omit != "Project") context.InsertMappedObject(Project);
				context.InsertMappedObject(InspectionObject);
				context.InsertMappedObject(Part);
				context.InsertMappedObject(Calculation);
				context.InsertMappedObject(Organisation);
				context.InsertMappedObject(ProjectType);
				context.InsertMappedObject(ObjectType);
				context.InsertMappedObject(Activity);
				context.InsertMappedObject(ActivityLocation);
				// Join row linking the project to one activity and one location. GetProjectChain
				// must return it in project.Activities.
				context.InsertMappedObject(new ProjectActivity { ProjectId = Project.InternalId, ActivityId = Activity.InternalId, ActivityLocationId = ActivityLocation.InternalId });
			}
		}

		/// <summary>
		/// Walks Parent until null, collecting each level's type. For example, a loaded part gives
		/// its own type, then object, project, customer and customer type: five entries in
		/// PartChain order.
		/// </summary>
		private static List<Type> ParentTypes(InspectionEntity entity)
		{
			var types = new List<Type>();
			for (; entity != null; entity = entity.Parent)
			{
				types.Add(entity.GetType());
			}
			return types;
		}

		[Fact]
		public void ChainLoadersFillTheWholeParentChain()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new InspectionDataContext(database.Path))
			{
				var chain = new Chain();
				chain.Insert(context);

				var part = context.GetInspectionObjectPartChain(chain.Part.InternalId);
				Assert.Equal(PartChain, ParentTypes(part));
				Assert.Equal("Woning", part.InspectionObject.ObjectType.Name);
				Assert.Equal("Particulier", part.InspectionObject.Project.Customer.CustomerType.Name);

				var inspectionObject = context.GetInspectionObjectChain(chain.InspectionObject.InternalId);
				Assert.Equal(PartChain.Skip(1), ParentTypes(inspectionObject));
				Assert.Equal("Woning", inspectionObject.ObjectType.Name);

				var project = context.GetProjectChain(chain.Project.InternalId);
				Assert.Equal(PartChain.Skip(2), ParentTypes(project));
				Assert.Equal(new[] { "Calculatie", "Vestiging", "Onderhoud" }, new[] { project.Calculation.Name, project.Organisation.Name, project.ProjectType.Name });
				// Assert.Single also checks that exactly one activity row was loaded for the
				// project.
				var projectActivity = Assert.Single(project.Activities);
				Assert.Equal("Schuren", projectActivity.Activity.Name);
				Assert.Equal("Buiten", projectActivity.ActivityLocation.Name);
			}
		}

		/// <summary>
		/// A missing customer type, customer or project row makes the part and object loaders
		/// return null. The project loader must return null when the customer or customer type is
		/// missing.
		/// </summary>
		[Theory]
		[InlineData("CustomerType")]
		[InlineData("Customer")]
		[InlineData("Project")]
		public void ChainLoadersReturnNullWhenALinkIsMissing(string omit)
		{
			using (var database = new TemporaryDatabase())
			using (var context = new InspectionDataContext(database.Path))
			{
				var chain = new Chain();
				chain.Insert(context, omit);

				Assert.Null(context.GetInspectionObjectPartChain(chain.Part.InternalId));
				Assert.Null(context.GetInspectionObjectChain(chain.InspectionObject.InternalId));
				// With the project row itself omitted, GetProjectChain is not asserted.
				if (omit != "Project")
				{
					Assert.Null(context.GetProjectChain(chain.Project.InternalId));
				}
			}
		}

		[Fact]
		public void MappedObjectsAreFilteredByTheirForeignKeyOnly()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new InspectionDataContext(database.Path))
			{
				var defect = new Defect { Name = "Afbladderen" };
				var otherDefect = new Defect { Name = "Scheuren" };
				var cause = new Cause { Name = "Vocht", DefectId = defect.InternalId };
				context.InsertMappedObjects(new[] { defect, otherDefect });
				context.InsertMappedObjects(new[] { cause, new Cause { Name = "Zon", DefectId = otherDefect.InternalId } });
				context.InsertMappedObjects(new[] { new Intensity { Name = "Licht" }, new Intensity { Name = "Zwaar" } });

				// Only the cause whose DefectId equals defect's InternalId is returned, not the
				// cause under otherDefect.
				var causes = context.GetMappedObjectsByMappedParent(typeof(Cause), typeof(Defect), defect.InternalId);
				Assert.Equal(cause.InternalId, Assert.IsType<Cause>(Assert.Single(causes)).InternalId);

				// Intensity has no foreign key to Cause, so every intensity is returned.
				var intensities = context.GetMappedObjectsByMappedParent(typeof(Intensity), typeof(Cause), cause.InternalId);
				// Both intensities come back, since there is no Cause key to filter on.
				Assert.Equal(2, intensities.OfType<Intensity>().Count());

				// With no parent type and no id there is no filter, so both causes are returned.
				Assert.Equal(2, context.GetMappedObjectsByMappedParent(typeof(Cause), null, null).Count());
			}
		}

		[Fact]
		public void AContextBuiltFromAnotherLeavesTheDatabaseOpenWhenDisposed()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new InspectionDataContext(database.Path))
			{
				// The copy works on the same database as context. Disposing the copy must not
				// close it, since context reads the inserted cause afterwards.
				using (var copy = new InspectionDataContext(context))
				{
					copy.InsertMappedObject(new Cause { Name = "Vocht" });
				}

				Assert.Equal("Vocht", Assert.Single(context.Causes).Name);
			}
		}

		[Fact]
		public void DirtyCountsCountUnsentAndChangedRows()
		{
			using (var database = new TemporaryDatabase())
			using (var context = new InspectionDataContext(database.Path))
			{
				// A row counts as dirty when it has no ExternalId or has IsDirty set. That gives
				// two causes ("2" and the one without an id) and three customers (two without an
				// id plus "2"), while Project has none.
				context.InsertMappedObjects(new[]
				{
					new Cause { ExternalId = "1" },
					new Cause { ExternalId = "2", IsDirty = true },
					new Cause()
				});
				context.InsertMappedObjects(new[]
				{
					new Customer { ExternalId = "1" },
					new Customer(),
					new Customer(),
					new Customer { ExternalId = "2", IsDirty = true }
				});

				Assert.Equal(2, context.GetDirtyCausesCount());
				Assert.Equal(3, context.GetDirtyInspectionObjectCount("Customer"));
				Assert.Equal(0, context.GetDirtyInspectionObjectCount("Project"));
			}
		}

		[Fact]
		public void SettingValueIsInsertedOrReplaced()
		{
			using (var database = new TemporaryDatabase())
			{
				using (var context = new InspectionDataContext(database.Path))
				{
					// The call returns true for both the first insert and the replacement, and
					// only one row with the second value and author remains.
					Assert.True(context.InsertOrUpdateSettingValue("LastUsedProjectNumber", "1"));
					Assert.True(context.InsertOrUpdateSettingValue("LastUsedProjectNumber", "2", "piet"));

					var setting = Assert.Single(context.Settings);
					Assert.Equal("2", setting.Value);
					Assert.Equal("piet", setting.LastChangedBy);
				}

				// The time registration context uses its own file beside the temporary database,
				// so that file is deleted separately here.
				using (var context = new TimeRegistrationDataContext(database.Path + ".time"))
				{
					context.InsertOrUpdateSettingValue("LastSynchronized", "a");
					context.InsertOrUpdateSettingValue("LastSynchronized", "b");

					Assert.Equal("b", Assert.Single(context.Settings).Value);
				}
				System.IO.File.Delete(database.Path + ".time");
			}
		}
	}
}
