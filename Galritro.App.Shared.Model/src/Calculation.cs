/*
 * A list item that also records its customer's Guid.
 */
using System;

namespace Galritro.App.Shared.Model
{
	public class Calculation : ListItemInspectionEntity
	{
		public Calculation() { }

		public Guid CustomerId { get; set; }
	}
}
