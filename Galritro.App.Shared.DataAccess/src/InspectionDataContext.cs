/*
 * Gives the app typed access to one local SQLite inspection database: table-wide queries,
 * dirty-row counts, filtered loads by parent foreign key, and single or batched inserts, updates
 * and deletes. Constructors either open their own InspectionDatabase, which creates every table,
 * or reuse another context's connection. The Get...Chain methods build object graphs in memory by
 * running the table properties once per link. Each table property returns a live query, so every
 * enumeration reads the database again and hands back new instances.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Galritro.App.Shared.Utility;
using SQLite;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	public class InspectionDataContext : BaseDataContext
	{
		#region Construction and destruction

		public InspectionDataContext(BaseAppConfiguration configuration)
			: this(configuration.DatabasePath)
		{
		}

		public InspectionDataContext(string databasePath)
		{
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("databasePath", databasePath);
			Database = new InspectionDatabase(databasePath);
		}

		/// <summary>
		/// Reuses the other context's open connection instead of opening a second one, and sets the
		/// base class's IsDatabaseShared flag for it.
		/// </summary>
		public InspectionDataContext(InspectionDataContext dataManager)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("dataManager", dataManager);
			Database = dataManager.Database;
			IsDatabaseShared = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Because the type is IEnumerable, a LINQ call such as FirstOrDefault with a predicate
		/// here reads the table's rows and tests them in memory, not in SQL.
		/// </summary>
		public IEnumerable<Setting> Settings
		{
			get
			{
				return Database.Table<Setting>();
			}
		}

		public IEnumerable<CustomerType> CustomerTypes
		{
			get
			{
				return Database.Table<CustomerType>();
			}
		}

		public IEnumerable<Customer> Customers
		{
			get
			{
				return Database.Table<Customer>();
			}
		}

		public IEnumerable<Project> Projects
		{
			get
			{
				return Database.Table<Project>();
			}
		}

		public IEnumerable<InspectionObject> InspectionObjects
		{
			get
			{
				return Database.Table<InspectionObject>();
			}
		}

		public IEnumerable<InspectionObjectPart> InspectionObjectParts
		{
			get
			{
				return Database.Table<InspectionObjectPart>();
			}
		}

		public IEnumerable<Organisation> Organisations
		{
			get
			{
				return Database.Table<Organisation>();
			}
		}

		public IEnumerable<Calculation> Calculations
		{
			get
			{
				return Database.Table<Calculation>();
			}
		}

		public IEnumerable<InspectionObjectType> InspectionObjectTypes
		{
			get
			{
				return Database.Table<InspectionObjectType>();
			}
		}

		public IEnumerable<ProjectType> ProjectTypes
		{
			get
			{
				return Database.Table<ProjectType>();
			}
		}

		public IEnumerable<Picture> Pictures
		{
			get
			{
				return Database.Table<Picture>();
			}
		}

		public IEnumerable<Activity> Activities
		{
			get
			{
				return Database.Table<Activity>();
			}
		}

		public IEnumerable<ActivityLocation> ActivityLocations
		{
			get
			{
				return Database.Table<ActivityLocation>();
			}
		}

		public IEnumerable<ProjectActivity> ProjectActivities
		{
			get
			{
				return Database.Table<ProjectActivity>();
			}
		}

		public IEnumerable<Element> Elements
		{
			get
			{
				return Database.Table<Element>();
			}
		}

		public IEnumerable<Surface> Surfaces
		{
			get
			{
				return Database.Table<Surface>();
			}
		}

		public IEnumerable<Defect> Defects
		{
			get
			{
				return Database.Table<Defect>();
			}
		}

		public IEnumerable<DevelopmentStage> DevelopmentStages
		{
			get
			{
				return Database.Table<DevelopmentStage>();
			}
		}

		public IEnumerable<Cause> Causes
		{
			get
			{
				return Database.Table<Cause>();
			}
		}

		public IEnumerable<DefectType> DefectTypes
		{
			get
			{
				return Database.Table<DefectType>();
			}
		}

		public IEnumerable<Intensity> Intensities
		{
			get
			{
				return Database.Table<Intensity>();
			}
		}

		public IEnumerable<Scope> Scopes
		{
			get
			{
				return Database.Table<Scope>();
			}
		}

		public IEnumerable<MatrixScoreRule> MatrixScoreRules
		{
			get
			{
				return Database.Table<MatrixScoreRule>();
			}
		}

		public IEnumerable<Inspection> Inspections
		{
			get
			{
				return Database.Table<Inspection>();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Counts Cause rows that have no external id or have isdirty set to 1; a row matching both
		/// conditions is counted once.
		/// </summary>
		public int GetDirtyCausesCount()
		{
			string query = "select count(*) from Cause where externalid is null or isdirty = 1";
			var command = Database.CreateCommand(query);
			return command.ExecuteScalar<int>();
		}

		public int GetDirtyInspectionObjectCount(string objectName)
		{
			// The name is put in double quotes as an SQL identifier, and inner quotes are doubled,
			// so a"b becomes "a""b"; a null name becomes the empty identifier "".
			string query = string.Format("select count(*) from \"{0}\" where externalid is null or isdirty = 1", (objectName ?? string.Empty).Replace("\"", "\"\""));
			var command = Database.CreateCommand(query);
			return command.ExecuteScalar<int>();
		}

		/// <summary>
		/// The mapped type must already have a table mapping on this connection, as every type
		/// created in InspectionDatabase has; with no usable parent type, parent id or FK column,
		/// all rows of the table come back.
		/// </summary>
		public IEnumerable<object> GetMappedObjectsByMappedParent(Type mappedType, Type mappedParentType, object parentIdentifier)
		{
			TableMapping tableMapping = Database.TableMappings.FirstOrDefault(mapping => mapping.MappedType == mappedType);
			string query = string.Format("select * from {0}", tableMapping.TableName);
			var arguments = new List<object>();
			if (mappedParentType != null && parentIdentifier != null)
			{
				// Uses the first column marked as a foreign key to the parent type; the parent id
				// is bound as its ToString() text, so a Guid compares as its string form.
				TableMapping.Column fk = tableMapping.Columns.FirstOrDefault(column => column.IsFK && column.ForeignType == mappedParentType);
				if (fk != null)
				{
					query += string.Format(" where {0} = ?", fk.Name);
					arguments.Add(parentIdentifier.ToString());
				}
			}

			SQLiteCommand command = Database.CreateCommand(query, arguments.ToArray());
			return command.ExecuteQuery(tableMapping, mappedType);
		}

		/// <summary>
		/// Fills the object's navigation properties on the way up from object to project to
		/// customer to customer type; a missing project, customer or customer type gives null,
		/// while object type, calculation, organisation, project type and activity links may stay
		/// null.
		/// </summary>
		public InspectionObject GetInspectionObjectChain(Guid inspectionObjectInternalId)
		{
			InspectionObject inspectionObject = InspectionObjects.FirstOrDefault(entity => entity.InternalId == inspectionObjectInternalId);

			if (inspectionObject == null)
			{
				return null;
			}

			inspectionObject.ObjectType = InspectionObjectTypes.FirstOrDefault(entity => entity.InternalId == inspectionObject.ObjectTypeId);

			Project project = Projects.FirstOrDefault(entity => entity.InternalId == inspectionObject.ProjectId);

			if (project == null)
			{
				return null;
			}

			project.Calculation = Calculations.FirstOrDefault(entity => entity.InternalId == project.CalculationId);
			project.Organisation = Organisations.FirstOrDefault(entity => entity.InternalId == project.OrganisationId);
			project.ProjectType = ProjectTypes.FirstOrDefault(entity => entity.InternalId == project.ProjectTypeId);

			// ToList materializes the matching links, so the loop below fills the same instances
			// that stay on project.Activities.
			project.Activities = ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId).ToList();
			foreach (ProjectActivity projectActivity in project.Activities)
			{
				projectActivity.Activity = Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
				projectActivity.ActivityLocation = ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
			}

			inspectionObject.Project = project;

			// Although project was already set on the object, a missing customer still discards
			// the whole graph, because the caller only gets null.
			Customer customer = Customers.FirstOrDefault(entity => entity.InternalId == project.CustomerId);

			if (customer == null)
			{
				return null;
			}

			inspectionObject.Project.Customer = customer;

			CustomerType customerType = CustomerTypes.FirstOrDefault(entity => entity.InternalId == customer.CustomerTypeId);

			if (customerType == null)
			{
				return null;
			}

			inspectionObject.Project.Customer.CustomerType = customerType;

			return inspectionObject;
		}

		/// <summary>
		/// Same loading as in GetInspectionObjectChain, starting at the project: a missing project,
		/// customer or customer type gives null, while other references may stay null.
		/// </summary>
		public Project GetProjectChain(Guid projectInternalId)
		{
			Project project = Projects.FirstOrDefault(entity => entity.InternalId == projectInternalId);

			if (project == null)
			{
				return null;
			}

			project.Calculation = Calculations.FirstOrDefault(entity => entity.InternalId == project.CalculationId);
			project.Organisation = Organisations.FirstOrDefault(entity => entity.InternalId == project.OrganisationId);
			project.ProjectType = ProjectTypes.FirstOrDefault(entity => entity.InternalId == project.ProjectTypeId);

			project.Activities = ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId).ToList();
			foreach (ProjectActivity projectActivity in project.Activities)
			{
				projectActivity.Activity = Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
				projectActivity.ActivityLocation = ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
			}

			Customer customer = Customers.FirstOrDefault(entity => entity.InternalId == project.CustomerId);

			if (customer == null)
			{
				return null;
			}

			project.Customer = customer;

			CustomerType customerType = CustomerTypes.FirstOrDefault(entity => entity.InternalId == customer.CustomerTypeId);

			if (customerType == null)
			{
				return null;
			}

			project.Customer.CustomerType = customerType;

			return project;
		}

		/// <summary>
		/// Returns null both when the customer is missing and when its customer type is missing, so
		/// a customer is never returned without its type.
		/// </summary>
		public Customer GetCustomerChain(Guid customerInternalId)
		{
			Customer customer = Customers.FirstOrDefault(entity => entity.InternalId == customerInternalId);

			if (customer == null)
			{
				return null;
			}

			CustomerType customerType = CustomerTypes.FirstOrDefault(entity => entity.InternalId == customer.CustomerTypeId);

			if (customerType == null)
			{
				return null;
			}

			customer.CustomerType = customerType;

			return customer;
		}

		/// <summary>
		/// Walks the longest chain, part to object to project to customer to customer type, and
		/// returns null if any of those five is missing.
		/// </summary>
		public InspectionObjectPart GetInspectionObjectPartChain(Guid inspectionObjectPartInternalId)
		{
			InspectionObjectPart inspectionObjectPart = InspectionObjectParts.FirstOrDefault(entity => entity.InternalId == inspectionObjectPartInternalId);

			if (inspectionObjectPart == null)
			{
				return null;
			}

			InspectionObject inspectionObject = InspectionObjects.FirstOrDefault(entity => entity.InternalId == inspectionObjectPart.InspectionObjectId);

			if (inspectionObject == null)
			{
				return null;
			}

			inspectionObject.ObjectType = InspectionObjectTypes.FirstOrDefault(entity => entity.InternalId == inspectionObject.ObjectTypeId);
			inspectionObjectPart.InspectionObject = inspectionObject;

			Project project = Projects.FirstOrDefault(entity => entity.InternalId == inspectionObject.ProjectId);

			if (project == null)
			{
				return null;
			}

			project.Calculation = Calculations.FirstOrDefault(entity => entity.InternalId == project.CalculationId);
			project.Organisation = Organisations.FirstOrDefault(entity => entity.InternalId == project.OrganisationId);
			project.ProjectType = ProjectTypes.FirstOrDefault(entity => entity.InternalId == project.ProjectTypeId);

			project.Activities = ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId).ToList();
			foreach (ProjectActivity projectActivity in project.Activities)
			{
				projectActivity.Activity = Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
				projectActivity.ActivityLocation = ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
			}

			inspectionObjectPart.InspectionObject.Project = project;

			Customer customer = Customers.FirstOrDefault(entity => entity.InternalId == project.CustomerId);

			if (customer == null)
			{
				return null;
			}

			inspectionObjectPart.InspectionObject.Project.Customer = customer;

			CustomerType customerType = CustomerTypes.FirstOrDefault(entity => entity.InternalId == customer.CustomerTypeId);

			if (customerType == null)
			{
				return null;
			}

			inspectionObjectPart.InspectionObject.Project.Customer.CustomerType = customerType;

			return inspectionObjectPart;
		}

		/// <summary>
		/// The new() constraint is required by Table&lt;T&gt;; as with the properties, the result
		/// is a live query.
		/// </summary>
		public IEnumerable<T> GetAll<T>() where T : new()
		{
			return Database.Table<T>();
		}

		/// <summary>
		/// True only when exactly one row changed; the type is passed on explicitly, so the static
		/// type TMappedType is mapped, not the runtime type of the instance.
		/// </summary>
		public bool InsertOrUpdateMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			int rowsAffected = Database.InsertOrReplace(mappedTypeInstance, typeof(TMappedType));
			return rowsAffected == 1;
		}

		public bool InsertMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			int rowsAffected = Database.Insert(mappedTypeInstance, typeof(TMappedType));
			return rowsAffected == 1;
		}

		public bool InsertMappedObjects<TMappedType>(IEnumerable<TMappedType> mappedTypeInstances)
		{
			int rowsAffected = Database.InsertAll(mappedTypeInstances, typeof(TMappedType));
			// mappedTypeInstances is enumerated twice, once to insert and once to count; inserting
			// 3 items that affect 3 rows gives true, and an empty sequence gives 0 == 0, also
			// true.
			return rowsAffected == mappedTypeInstances.Count();
		}

		/// <summary>
		/// Runs in one transaction, so an exception thrown while inserting rolls back all the rows;
		/// a false result from a single insert is ignored and does not stop the loop.
		/// </summary>
		public void InsertMappedObjectsTransactional<TMappedType>(IEnumerable<TMappedType> mappedTypeInstances)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstances", mappedTypeInstances);

			Database.RunInTransaction(() =>
			{
				foreach (TMappedType mappedTypeInstance in mappedTypeInstances)
				{
					InsertMappedObject(mappedTypeInstance);
				}
			});
		}

		public bool InsertOrUpdateSettingValue(string settingName, string value, string user = null)
		{
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("settingName", settingName);

			// The statement replaces an existing row that conflicts with the new one; LastChanged
			// is stored as DateTime.Now formatted as text in the current culture, and a null user
			// is stored as NULL.
			string query = "insert or replace into Setting (Name, Value, LastChanged, LastChangedBy) values (?,?,?,?)";
			var command = Database.CreateCommand(query, settingName, value, DateTime.Now.ToString(), user);
			int rowsAffected = command.ExecuteNonQuery();

			return rowsAffected == 1;
		}

		/// <summary>
		/// The row is found by the instance's primary key; when no row has that key the result is 0
		/// rows and false.
		/// </summary>
		public bool UpdateMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstance", mappedTypeInstance);

			int rowsAffected = Database.Update(mappedTypeInstance, typeof(TMappedType));
			return rowsAffected == 1;
		}

		/// <summary>
		/// For each item, updateAction first changes it in memory and then the row is written, all
		/// in one transaction; an exception from either rolls back every row, but an update that
		/// matches no row does not stop the loop.
		/// </summary>
		public void UpdateMappedObjectsTransactional<TMappedType>(IEnumerable<TMappedType> mappedTypeInstances, Action<TMappedType> updateAction)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstances", mappedTypeInstances);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("updateAction", updateAction);

			Database.RunInTransaction(() =>
			{
				foreach (TMappedType mappedTypeInstance in mappedTypeInstances)
				{
					updateAction(mappedTypeInstance);

					UpdateMappedObject(mappedTypeInstance);
				}
			});
		}

		/// <summary>
		/// Deletes by the instance's primary key; false when no row matched.
		/// </summary>
		public bool DeleteMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstance", mappedTypeInstance);

			int rowsAffected = Database.Delete(mappedTypeInstance);
			return rowsAffected == 1;
		}

		/// <summary>
		/// Clears every row of the mapped table while keeping the table itself.
		/// </summary>
		public void DeleteAll<TMappedType>()
		{
			Database.DeleteAll<TMappedType>();
		}

		#endregion
	}
}
