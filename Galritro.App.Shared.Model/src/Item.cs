/*
 * A product row keyed by a Guid made at construction, separate from the ItemId string, with
 * descriptive text columns and two timestamps. The ignored members are filled in memory only: the
 * base unit, supplier, surface type, PDF files and operation.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Galritro.App.Shared.Model
{
	public class Item
	{
		public Item()
		{
			this.Id = Guid.NewGuid();
		}

		[PrimaryKey]
		public Guid Id { get; set; }
		public string ItemId { get; set; }
		public string Name { get; set; }
		public string SupplierId { get; set; }
		public string Manufacturer { get; set; }
		/// <summary>
		/// Holds a BaseUnit.Id; BaseUnit.ColumnName names this column.
		/// </summary>
		public string BaseUnitId { get; set; }
		public string ItemGroup { get; set; }
		public string Volume { get; set; }
		public string Paint { get; set; }
		public string Location { get; set; }
		public string Package { get; set; }
		public DateTime Timestamp { get; set; }
		public DateTime SyncTimestamp { get; set; }

		/// <summary>
		/// Not a column: the surface types of an item are stored in ItemSurfaceType.
		/// </summary>
		[Ignore]
		public string SurfaceTypeId { get; set; }

		[Ignore]
		public BaseUnit BaseUnit { get; set; }

		[Ignore]
		public Supplier Supplier { get; set; }

		[Ignore]
		public SurfaceType SurfaceType { get; set; }

		[Ignore]
		public List<PdfFile> PdfFiles { get; set; }

		[Ignore]
		public string Operation { get; set; }
	}
}
