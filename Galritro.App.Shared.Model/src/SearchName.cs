using System;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// Searches items by (part of) their name.
	/// </summary>
	public class SearchName : IItemProperty
	{
		public SearchName()
		{
			this.Id = Guid.NewGuid().ToString();
			// Starts empty rather than null, so ColumnValue is not null until Name is set to null.
			this.Name = string.Empty;
		}

		public string Id { get; set; }
		public string Name { get; set; }

		public string ColumnName
		{
			get { return "Name"; }
		}

		public string ColumnValue
		{
			get { return this.Name; }
		}
	}
}
