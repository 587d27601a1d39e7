using System;

namespace SQLite
{
	/// <summary>
	/// Marks a column as a reference to the table of <see cref="ForeignType"/> (sqlite-net-pcl lacks this attribute).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class ForeignKeyAttribute : Attribute
	{
		/// <summary>
		/// Only records the referenced type; nothing in this attribute enforces the reference.
		/// </summary>
		public ForeignKeyAttribute(Type foreignType)
		{
			ForeignType = foreignType;
		}

		public Type ForeignType { get; private set; }
	}
}
