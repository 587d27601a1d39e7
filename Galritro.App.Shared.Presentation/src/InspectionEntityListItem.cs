/*
 * Holds the display settings for one picker entry of inspection entities: label, entity type,
 * chosen value and edit flags. It starts visible with every other flag false.
 */
using System;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	public class InspectionEntityListItem
	{
		public InspectionEntityListItem()
		{
			this.Visible = true;
		}

		public string Label {get;set;}
		public Type InspectionEntityType {get; set;}
		public InspectionEntity SelectedValue { get; set; }
		public bool Enabled { get; set; }
		public bool CanCreateNewInstance { get; set; }
		public bool CanEditExistingInstance { get; set; }
		public bool Visible { get; set; }
	}
}
