/*
 * A picture stored as an inspection entity by its file path, tied to an object part by that part's
 * InternalId.
 */
using System;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Picture : InspectionEntity
	{
		public Picture() { }

		public Guid InspectionObjectPartId { get; set; }

		[Ignore]
		public InspectionObjectPart InspectionObjectPart { get; set; }

		public string Path { get; set; }

		public override string DisplayName
		{
			get
			{
				return this.Path;
			}
		}

		/// <summary>
		/// Links the part only when its InternalId equals InspectionObjectPartId; a null or
		/// non-matching part leaves the picture as it was, and the same picture is returned for
		/// chaining.
		/// </summary>
		public Picture Fill(InspectionObjectPart inspectionObjectPart)
		{
			if (inspectionObjectPart != null && inspectionObjectPart.InternalId == this.InspectionObjectPartId)
			{
				this.InspectionObjectPart = inspectionObjectPart;
			}

			return this;
		}
	}
}
