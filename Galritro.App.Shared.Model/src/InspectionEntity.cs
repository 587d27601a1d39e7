using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// Base of every entity of the inspection and time registration hierarchies.
	/// </summary>
	public abstract class InspectionEntity
	{
		public InspectionEntity()
		{
			// The local key exists at once, so the entity can be stored before the service gives
			// it an ExternalId.
			this.InternalId = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid InternalId { get; set; }
		public string ExternalId { get; set; }
		public bool IsDirty { get; set; }

		/// <summary>
		/// True as long as the entity has not been stored by the service.
		/// </summary>
		public bool IsLocalDataOnly
		{
			get
			{
				// A whitespace-only ExternalId counts as absent too.
				return string.IsNullOrWhiteSpace(this.ExternalId);
			}
		}

		public abstract string DisplayName { get; }

		public virtual InspectionEntity Parent
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Guid.Empty marks an entity without a parent.
		/// </summary>
		public virtual Guid ParentIdentifier
		{
			get
			{
				return Guid.Empty;
			}
		}

		public virtual Type ParentType
		{
			get
			{
				return null;
			}
		}

		public virtual bool Validate()
		{
			return true;
		}
	}
}
