using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// A list item of a defect: its causes and development stages.
	/// </summary>
	public abstract class DefectChild : ListItemInspectionEntity
	{
		/// <summary>
		/// Causes and development stages hang under a Defect by this key, which ParentIdentifier
		/// returns.
		/// </summary>
		[ForeignKey(typeof(Defect))]
		public Guid DefectId { get; set; }

		public override Guid ParentIdentifier
		{
			get
			{
				return this.DefectId;
			}
		}

		public override Type ParentType
		{
			get
			{
				return typeof(Defect);
			}
		}
	}
}
