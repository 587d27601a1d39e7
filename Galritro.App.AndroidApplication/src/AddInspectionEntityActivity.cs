using System;
using Android.OS;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Presentation;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// A screen that adds an inspection entity of type TEntity below a parent of type TParent; the subclasses set the layout.
	/// The caller passes the parent's id as "guid" and its name as "parentname".
	/// </summary>
	public abstract class AddInspectionEntityActivity<TParent, TEntity> : BaseFragmentActivity, IAddInspectionEntityPresenter<TEntity>
		where TParent : InspectionEntity
		where TEntity : InspectionEntity
	{
		public AddInspectionEntityPresenter<TEntity> Presenter { get; private set; }

		public Guid ParentId { get; set; }

		public string ParentName { get; private set; }

		public Guid CurrentId { get; set; }

		public string ExternalId { get; set; }

		public TEntity CurrentInspectionEntity { get; set; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// The presenter is created before the extras are read, so it exists even when no
			// extras were passed.
			Presenter = new AddInspectionEntityPresenter<TEntity>(this);

			Bundle extras = Intent.Extras;

			if (extras != null)
			{
				string parentId = extras.GetString("guid");

				// Without a "guid" extra ParentId stays Guid.Empty. A malformed string makes the
				// Guid constructor throw.
				if (parentId != null)
				{
					ParentId = new Guid(parentId);
				}

				ParentName = extras.GetString("parentname");
			}
		}

		public virtual bool ValidateForm()
		{
			return true;
		}

		/// <summary>
		/// Closes this screen and returns to the activity below it in the task.
		/// </summary>
		public void NavigateToInspectionEntitiesList()
		{
			Finish();
		}
	}
}
