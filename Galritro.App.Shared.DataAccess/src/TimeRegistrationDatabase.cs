/*
 * Keeps the app's local SQLite store. An internal connection subclass creates the model tables on
 * opening, and TimeRegistrationDataContext wraps it with typed table views, generic insert, update
 * and delete helpers, and queries that assemble related objects. The table properties are lazy
 * queries typed as IEnumerable: each enumeration reads the table again, and any LINQ filter
 * applied to them runs in memory after loading every row. A context built from another context
 * shares its connection, so a transaction begun by one covers them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

using RestSharp;

namespace Galritro.App.Shared.DataAccess
{
	class TimeRegistrationDatabase : SQLiteConnection
	{
		#region constructors

		/// <summary>
		/// Passing false as sqlite-net's storeDateTimeAsTicks argument stores DateTime values as
		/// text rather than ticks, which affects the SQL ordering in LastSynchronizedTimestamp.
		/// </summary>
		public TimeRegistrationDatabase(string databasePath)
			: base(databasePath, false)
		{
			// Each call creates the table if it is missing and registers its mapping in
			// TableMappings, which GetMappedObjectsByMappedParent searches.
			CreateTable<Activity>();
			CreateTable<ActivityLocation>();
			CreateTable<Customer>();
			CreateTable<CustomerType>();
			CreateTable<Project>();
			CreateTable<ProjectType>();
			CreateTable<InspectionObject>();
			CreateTable<InspectionObjectType>();
			CreateTable<Setting>();
			CreateTable<DaySchedule>();
			CreateTable<Organisation>();
			CreateTable<Registration>();
			CreateTable<RegistrationType>();
			CreateTable<WeekSchedule>();
			CreateTable<ProjectActivity>();
			CreateTable<BaseUnit>();
			CreateTable<Item>();
			CreateTable<Order>();
			CreateTable<OrderEntry>();
			CreateTable<Supplier>();
			CreateTable<SurfaceType>();
			CreateTable<PdfFile>();
			CreateTable<ItemSurfaceType>();
			CreateTable<LicensePlate>();
		}

		#endregion
	}

	public class TimeRegistrationDataContext : BaseDataContext
	{
		#region constructors

		public TimeRegistrationDataContext(BaseAppConfiguration configuration)
			: this(configuration.TimeRegistrationDatabasePath)
		{ }

		public TimeRegistrationDataContext(string databasePath)
		{
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("databasePath", databasePath);

			this.Database = new TimeRegistrationDatabase(databasePath);
		}

		public TimeRegistrationDataContext(TimeRegistrationDataContext dataManager)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("dataManager", dataManager);

			// Reuses the other context's open connection instead of opening the file again, and
			// flags it as shared for the base class.
			this.Database = dataManager.Database;
			this.IsDatabaseShared = true;
		}

		#endregion

		#region  properties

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

		public IEnumerable<Customer> Customers
		{
			get
			{
				return Database.Table<Customer>();
			}
		}

		public IEnumerable<CustomerType> CustomersTypes
		{
			get
			{
				return Database.Table<CustomerType>();
			}
		}

		public IEnumerable<DaySchedule> DaySchedules
		{
			get
			{
				return Database.Table<DaySchedule>();
			}
		}

		public IEnumerable<Organisation> Organisations
		{
			get
			{
				return Database.Table<Organisation>();
			}
		}

		public IEnumerable<Registration> Registrations
		{
			get
			{
				return Database.Table<Registration>();
			}
		}

		public IEnumerable<RegistrationType> RegistrationTypes
		{
			get
			{
				return Database.Table<RegistrationType>();
			}
		}

		public IEnumerable<Project> Projects
		{
			get
			{
				return Database.Table<Project>();
			}
		}

		public IEnumerable<ProjectType> ProjectTypes
		{
			get
			{
				return Database.Table<ProjectType>();
			}
		}

		public IEnumerable<Setting> Settings
		{
			get
			{
				return Database.Table<Setting>();
			}
		}

		public IEnumerable<SpecialLeave> SpecialLeaves
		{
			get
			{
				return Database.Table<SpecialLeave>();
			}
		}

		public IEnumerable<SpecialLeaveType> SpecialLeaveTypes
		{
			get
			{
				return Database.Table<SpecialLeaveType>();
			}
		}

		public IEnumerable<WeekSchedule> WeekSchedules
		{
			get
			{
				return Database.Table<WeekSchedule>();
			}
		}

		public IEnumerable<ProjectActivity> ProjectActivities
		{
			get
			{
				return Database.Table<ProjectActivity>();
			}
		}

		public IEnumerable<InspectionObject> InspectionObjects
		{
			get
			{
				return Database.Table<InspectionObject>();
			}
		}

		public IEnumerable<InspectionObjectType> InspectionObjectTypes
		{
			get
			{
				return Database.Table<InspectionObjectType>();
			}
		}

		public IEnumerable<LicensePlate> LicensePlates
		{
			get
			{
				return Database.Table<LicensePlate>();
			}
		}

		public IEnumerable<Order> Orders
		{
			get
			{
				return Database.Table<Order>();
			}
		}

		#endregion

		#region data context methods

		/// <summary>
		/// True only when exactly one row was inserted; typeof(TMappedType) chooses the mapping
		/// from the static type, not the instance's runtime type.
		/// </summary>
		public bool InsertMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			int insertedCount = Database.Insert(mappedTypeInstance, typeof(TMappedType));
			return insertedCount == 1;
		}

		/// <summary>
		/// Compares the inserted count with a second enumeration of the input, so a lazy sequence
		/// is enumerated twice; an empty input gives 0 == 0 and returns true.
		/// </summary>
		public bool InsertMappedObjects<TMappedType>(IEnumerable<TMappedType> mappedTypeInstances)
		{
			int insertedCount = Database.InsertAll(mappedTypeInstances, typeof(TMappedType));
			return insertedCount == mappedTypeInstances.Count();
		}

		/// <summary>
		/// sqlite-net deletes by the instance's primary key; true only if exactly one row matched.
		/// </summary>
		public bool DeleteMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstance", mappedTypeInstance);
			int deletedCount = Database.Delete(mappedTypeInstance);
			return deletedCount == 1;
		}

		/// <summary>
		/// SQLite counts one change whether the row was inserted or replaced, so both cases return
		/// true.
		/// </summary>
		public bool InsertOrUpdateMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			int insertedOrUpdatedCount = Database.InsertOrReplace(mappedTypeInstance, typeof(TMappedType));
			return insertedOrUpdatedCount == 1;
		}

		/// <summary>
		/// Returns false when no row has the instance's primary key, since zero rows change.
		/// </summary>
		public bool UpdateMappedObject<TMappedType>(TMappedType mappedTypeInstance)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstance", mappedTypeInstance);
			int updatedCount = Database.Update(mappedTypeInstance, typeof(TMappedType));
			return updatedCount == 1;
		}

		public void DeleteAll<TMappedType>()
		{
			Database.DeleteAll<TMappedType>();
		}

		public IEnumerable<T> GetAll<T>() where T : new()
		{
			return Database.Table<T>();
		}

		/// <summary>
		/// Builds select * from the mapped table and adds a where clause on the foreign key only
		/// when a parent type and an identifier are both given and the mapping has a foreign key
		/// column for that parent type; otherwise every row is returned. The mapping is searched
		/// among those already known to the connection.
		/// </summary>
		public IEnumerable<object> GetMappedObjectsByMappedParent(Type mappedType, Type mappedParentType, object parentIdentifier)
		{
			//get table map of mapped type
			TableMapping mapping = Database.TableMappings.FirstOrDefault(tableMapping => tableMapping.MappedType == mappedType);
			string query = string.Format("select * from {0}", mapping.TableName);
			List<object> queryArguments = new List<object>();

			//get foreign key column for supplied parent
			if (mappedParentType != null && parentIdentifier != null)
			{
				TableMapping.Column foreignKeyColumn = mapping.Columns.FirstOrDefault(column => column.IsFK && column.ForeignType == mappedParentType);
				if (foreignKeyColumn != null)
				{
					query += string.Format(" where {0} = ?", foreignKeyColumn.Name);
					// The identifier is bound as its ToString text, so a Guid parent matches a
					// column holding that same text.
					queryArguments.Add(parentIdentifier.ToString());
				}
			}

			SQLiteCommand queryCommand = this.Database.CreateCommand(query, queryArguments.ToArray());
			return queryCommand.ExecuteQuery(mapping, mappedType);
		}

		/// <summary>
		/// Finds the customer's projects in memory, then loads inspection objects whose ProjectId
		/// matches any of them; with no projects it returns an empty list without querying.
		/// customer must not be null.
		/// </summary>
		public IEnumerable<InspectionObject> GetInspectionObjectsByCustomer(Customer customer)
		{
			var projects = Projects.Where(p => p.CustomerId == customer.InternalId).ToList();
			string query = string.Format("select * from InspectionObject ", customer.InternalId);
			if (projects.Count > 0)
			{
				var i = 0;
				for (int j = 0; j < projects.Count(); j++) {
					var project = projects[j];
					if (project != null)
					{
						// i counts the clauses already added, so the first one uses where and
						// later ones use or; for projects A and B the query becomes select * from
						// InspectionObject  where ProjectId = 'A' or ProjectId = 'B';
						query += (i > 0 ? " or" : " where");
						// Ids are written into the SQL as quoted text rather than bound as
						// parameters.
						query += string.Format(" ProjectId = '{0}'", project.InternalId);
						i++;
					}
				}
			}
			else
			{
				return new List<InspectionObject>();
			}
			query += ";";

			SQLiteCommand queryCommand = this.Database.CreateCommand(query);
			IEnumerable<InspectionObject> projectsBuildings = queryCommand.ExecuteQuery<InspectionObject>();

			return projectsBuildings;
		}

		/// <summary>
		/// Returns the newest SyncTimestamp of any WeekSchedule row, sorted by SQLite on the stored
		/// value, or DateTime.MinValue when the table is empty.
		/// </summary>
		public DateTime LastSynchronizedTimestamp()
		{
			string query = "select * FROM WeekSchedule ORDER BY SyncTimestamp DESC LIMIT 1";
			var queryCommand = Database.CreateCommand(query);
			var weekSchedule = queryCommand.ExecuteQuery<WeekSchedule>().FirstOrDefault();
			DateTime lastSynchronizedTimestamp = DateTime.MinValue;
			if (weekSchedule != null)
			{
				lastSynchronizedTimestamp = weekSchedule.SyncTimestamp;
			}
			return lastSynchronizedTimestamp;
		}

		/// <summary>
		/// Loads an inspection object with its type, its project and that project's organisation,
		/// activities with their activity and location, and customer. Returns null if the object,
		/// its project or the customer is missing, while a missing type, organisation, activity or
		/// location just stays null. Unlike GetProjectChain it sets no ProjectType and uses no
		/// transaction.
		/// </summary>
		public InspectionObject GetInspectionObjectChain(Guid inspectionObjectInternalId)
		{
			InspectionObject inspectionObject = this.InspectionObjects.FirstOrDefault(entity => entity.InternalId == inspectionObjectInternalId);

			if (inspectionObject == null)
			{
				return null;
			}
			inspectionObject.ObjectType = this.InspectionObjectTypes.FirstOrDefault(entity => entity.InternalId == inspectionObject.ObjectTypeId);

			Project project = this.Projects.FirstOrDefault(entity => entity.InternalId == inspectionObject.ProjectId);

			if (project == null)
			{
				return null;
			}

			project.Organisation = this.Organisations.FirstOrDefault(entity => entity.InternalId == project.OrganisationId);
			project.Activities = new List<ProjectActivity>(this.ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId));
			// Each pass scans the Activity and ActivityLocation tables again, so the cost grows
			// with the number of activities times the table sizes.
			foreach (ProjectActivity projectActivity in project.Activities)
			{
				projectActivity.Activity = this.Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
				projectActivity.ActivityLocation = this.ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
			}
			inspectionObject.Project = project;

			Customer customer = this.Customers.FirstOrDefault(entity => entity.InternalId == project.CustomerId);

			// The project is already attached to the object by now, yet null is still returned.
			if (customer == null)
			{
				return null;
			}
			inspectionObject.Project.Customer = customer;

			return inspectionObject;
		}

		/// <summary>
		/// Builds the same project graph as the inspection chain, plus ProjectType, inside a
		/// transaction on the connection. The transaction is rolled back when the project or
		/// customer is missing and committed otherwise, and it covers every context sharing this
		/// connection.
		/// </summary>
		public Project GetProjectChain(Guid projectInternalId)
		{
			this.Database.BeginTransaction();

			Project project = this.Projects.FirstOrDefault(entity => entity.InternalId == projectInternalId);

			if (project == null)
			{
				this.Database.Rollback();
				return null;
			}

			project.Organisation = this.Organisations.FirstOrDefault(entity => entity.InternalId == project.OrganisationId);
			project.ProjectType = this.ProjectTypes.FirstOrDefault(entity => entity.InternalId == project.ProjectTypeId);
			project.Activities = new List<ProjectActivity>(this.ProjectActivities.Where(projectActivity => projectActivity.ProjectId == project.InternalId));
			foreach (ProjectActivity projectActivity in project.Activities)
			{
				projectActivity.Activity = this.Activities.FirstOrDefault(activity => activity.InternalId == projectActivity.ActivityId);
				projectActivity.ActivityLocation = this.ActivityLocations.FirstOrDefault(activityLocation => activityLocation.InternalId == projectActivity.ActivityLocationId);
			}

			Customer customer = this.Customers.FirstOrDefault(entity => entity.InternalId == project.CustomerId);

			if (customer == null)
			{
				this.Database.Rollback();
				return null;
			}
			project.Customer = customer;

			this.Database.Commit();

			return project;
		}

		/// <summary>
		/// Writes one Setting row with insert or replace; whether an existing row for settingName
		/// is replaced depends on a unique or primary key in the Setting table. LastChanged is
		/// stored as DateTime.Now.ToString(), so its text follows the current culture; value and
		/// user may be null.
		/// </summary>
		public bool InsertOrUpdateSettingValue(string settingName, string value, string user = null)
		{
			ArgumentHelper.AssertMandatoryStringIsNotNullOrEmpty("settingName", settingName);

			string insertOrUpdateQuery =
				"insert or replace into Setting (Name, Value, LastChanged, LastChangedBy) values (?,?,?,?)";
			var insertOrUpdateCommand = this.Database.CreateCommand(insertOrUpdateQuery, settingName, value, DateTime.Now.ToString(), user);
			int inserted = insertOrUpdateCommand.ExecuteNonQuery();

			return inserted == 1;
		}

		/// <summary>
		/// Applies updateAction to each instance and writes it back, all in one sqlite-net
		/// transaction that commits at the end or rolls back if any step throws. The update result
		/// is ignored, so an instance without a matching row does not stop the loop.
		/// </summary>
		public void UpdateMappedObjectsTransactional<TMappedType>(IEnumerable<TMappedType> mappedTypeInstances, Action<TMappedType> updateAction)
		{
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("mappedTypeInstances", mappedTypeInstances);
			ArgumentHelper.AssertMandatoryArgumentIsNotNull("updateAction", updateAction);

			this.Database.RunInTransaction(() =>
			{
				foreach (var mappedTypeInstance in mappedTypeInstances)
				{
					// The action runs before the update, so its changes are what gets stored.
					updateAction(mappedTypeInstance);
					UpdateMappedObject(mappedTypeInstance);
				}
			}
			);
		}

		#endregion
	}
}
