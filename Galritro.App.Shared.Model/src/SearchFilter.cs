using System;
using System.Collections.Generic;

namespace Galritro.App.Shared.Model
{
	/// <summary>
	/// A filter of the item search: the kind of item property and the value chosen for it.
	/// </summary>
	public class SearchFilter
	{
		public SearchFilter() { }

		public string Name { get; set; }
		/// <summary>
		/// The IItemProperty class of the choices, such as Location or Package.
		/// </summary>
		public Type ItemType { get; set; }
		public IItemProperty SelectedItem { get; set; }
		public List<IItemProperty> ItemProperties { get; set; }
	}
}
