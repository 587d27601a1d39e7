/*
 * Event data carrying one Inspection, set in the constructor and read-only afterwards.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	public class InspectionSelectedEventArgs : EventArgs
	{
		public InspectionSelectedEventArgs(Inspection inspection)
		{
			Inspection = inspection;
		}

		public Inspection Inspection { get; private set; }
	}
}
