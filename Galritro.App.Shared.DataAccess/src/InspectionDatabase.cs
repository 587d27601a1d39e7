/*
 * Opens a SQLite connection at the given path and creates the table for each model type before the
 * connection is used, so a context built from a path can query any of them right away.
 */
using SQLite;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.DataAccess
{
	internal class InspectionDatabase : SQLiteConnection
	{
		#region Construction and destruction

		public InspectionDatabase(string databasePath)
			: base(databasePath, false)
		{
			// This runs in every constructor call, so each new InspectionDataContext built from a
			// path makes these table-creation calls again.
			this.CreateTable<Setting>();
			this.CreateTable<InspectionObjectType>();
			this.CreateTable<ProjectType>();
			this.CreateTable<Organisation>();
			this.CreateTable<Calculation>();
			this.CreateTable<CustomerType>();
			this.CreateTable<Customer>();
			this.CreateTable<Project>();
			this.CreateTable<InspectionObject>();
			this.CreateTable<InspectionObjectPart>();
			this.CreateTable<Picture>();
			this.CreateTable<Activity>();
			this.CreateTable<ActivityLocation>();
			this.CreateTable<ProjectActivity>();
			this.CreateTable<Intensity>();
			this.CreateTable<Scope>();
			this.CreateTable<DefectType>();
			this.CreateTable<MatrixScoreRule>();
			this.CreateTable<Element>();
			this.CreateTable<Surface>();
			this.CreateTable<Defect>();
			this.CreateTable<DevelopmentStage>();
			this.CreateTable<Cause>();
			this.CreateTable<Inspection>();
		}

		#endregion
	}
}
