/*
 * Drives a cascading picker over an inspection entity hierarchy, from its root type down to the
 * object part, through the view interface reached as Presenter. A static template of list items,
 * one per level with the root first, is built once. Each instance copies that list but shares the
 * item objects, so selections and Enabled flags persist across instances. Initialize and
 * RefreshInspectionEntityList fill levels by walking an entity's Parent chain, and choosing a
 * level opens a picker scoped by the level above; the chosen value comes back through
 * OnInspectionEntityValueSelected. SaveCurrentInspectionEntitySelection stores the deepest level's
 * value on a background thread and closes the view.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Logic;

namespace Galritro.App.Shared.Presentation
{
	public class ObjectSelectionPresenter : PresenterBase<IObjectSelectionPresenter>
	{
		private static List<InspectionEntityListItem> baseInspectionEntityList;
		private InspectionEntityLogic inspectionEntityLogic;
		private List<InspectionEntityListItem> inspectionEntityList;

		static ObjectSelectionPresenter()
		{
			var inspectionListLabels = new Dictionary<Type, string>();
			inspectionListLabels.Add(typeof(CustomerType), "Klantsoort");
			inspectionListLabels.Add(typeof(Customer), "Klant");
			inspectionListLabels.Add(typeof(Project), "Project");
			inspectionListLabels.Add(typeof(InspectionObject), "Gebouwsoort");
			inspectionListLabels.Add(typeof(InspectionObjectPart), "Gebouwdeel");

			// Walks upward from InspectionObjectPart through each ParentType, inserting at the
			// front. Index 0 ends as the type with no parent and the last index is
			// InspectionObjectPart. Only that root level gets CanCreateNewInstance false, and only
			// it is set Enabled here. A type missing from the label map would throw on lookup.
			baseInspectionEntityList = new List<InspectionEntityListItem>();
			InspectionEntity entity = new InspectionObjectPart();
			while (entity != null)
			{
				var type = entity.GetType();
				var listItem = new InspectionEntityListItem()
				{
					InspectionEntityType = type,
					Label = inspectionListLabels[type],
					CanCreateNewInstance = entity.ParentType != null,
					CanEditExistingInstance = false,
					Visible = true
				};
				baseInspectionEntityList.Insert(0, listItem);
				entity = entity.ParentType != null ? (InspectionEntity)Activator.CreateInstance(entity.ParentType) : null;
			}
			baseInspectionEntityList[0].Enabled = true;
		}

		public ObjectSelectionPresenter(IObjectSelectionPresenter entitySelectorPresenter) : base(entitySelectorPresenter)
		{
			this.inspectionEntityLogic = new InspectionEntityLogic (Presenter.Configuration);
			// Copies the list, not the items, so Enabled and SelectedValue changes made through
			// this instance land on the shared template items.
			inspectionEntityList = new List<InspectionEntityListItem>(baseInspectionEntityList);
		}

		public void Initialize()
		{
			var lastSelectedObjectPart = inspectionEntityLogic.GetLastSelectedInspectionObjectPart();
			if (lastSelectedObjectPart != null)
			{
				// Each ancestor of the stored part is selected and enabled at the index of its
				// type. Levels the chain does not reach keep their previous state.
				for(InspectionEntity entity = lastSelectedObjectPart; entity != null; entity = entity.Parent)
				{
					var entityType = entity.GetType();
					var index = inspectionEntityList.FindIndex(inspectionEntity => inspectionEntity.InspectionEntityType == entityType);
					inspectionEntityList[index].SelectedValue = entity;
					inspectionEntityList[index].Enabled = true;	
				}
			}
			else
			{
				for (int i = 0; i < inspectionEntityList.Count; i++)
				{
					// Without a stored part, the first three levels are enabled and every
					// selection is cleared.
					inspectionEntityList [i].Enabled = (i <= 2);
					inspectionEntityList [i].SelectedValue = null;
				}
			}

			UpdateAttachButton();
			Presenter.ShowInspectionEntityListItems(inspectionEntityList);
		}

		public void RefreshInspectionEntityList(InspectionEntity lastSelectedEntity)
		{
			if (lastSelectedEntity != null)
			{
				// The types are compared exactly, so a subclass instance is not refreshed. The
				// refreshed entity replaces the argument, so the Parent walk below reads the
				// refreshed data.
				if(lastSelectedEntity.GetType() == typeof(InspectionObject))
				{
					lastSelectedEntity = inspectionEntityLogic.RefreshInspectionObject(lastSelectedEntity as InspectionObject);
				}
				else if(lastSelectedEntity.GetType() == typeof(Project))
				{
					lastSelectedEntity = inspectionEntityLogic.RefreshProject(lastSelectedEntity as Project);
				}
				else if(lastSelectedEntity.GetType() == typeof(Customer))
				{
					lastSelectedEntity = inspectionEntityLogic.RefreshCustomer(lastSelectedEntity as Customer);
				}

				for (InspectionEntity entity = lastSelectedEntity; entity != null; entity = entity.Parent)
				{
					var entityType = entity.GetType();
					var index = inspectionEntityList.FindIndex(inspectionEntity => inspectionEntity.InspectionEntityType == entityType);
					inspectionEntityList[index].SelectedValue = entity;
					inspectionEntityList[index].Enabled = true;
				}
			}
			else
			{
				for (int i = 0; i < inspectionEntityList.Count; i++)
				{
					inspectionEntityList [i].Enabled = (i <= 2);
					inspectionEntityList [i].SelectedValue = null;
				}
			}

			Presenter.ShowInspectionEntityListItems(inspectionEntityList);
		}

		public void OnInspectionEntityListItemSelected(InspectionEntityListItem inspectionEntityListItem)
		{
			var selectedValueIndex = inspectionEntityList.FindIndex(inspectionEntity => inspectionEntity.InspectionEntityType == inspectionEntityListItem.InspectionEntityType);
			// Taps on disabled levels are ignored. The picker is scoped by the value selected one
			// level up, or by no parent for the root.
			if (inspectionEntityList[selectedValueIndex].Enabled)
			{
				var parent = (selectedValueIndex > 0) ? inspectionEntityList[selectedValueIndex - 1].SelectedValue : null;
				var title = inspectionEntityListItem.Label + " selecteren";
				Presenter.NavigateToInspectionEntityList(
					inspectionEntityList[selectedValueIndex].InspectionEntityType, 
					title,
					inspectionEntityListItem.CanCreateNewInstance,
					inspectionEntityListItem.CanEditExistingInstance,
					false,
					parent: parent);
			}
		}

		public IEnumerable<InspectionEntity> GetInspectionEntityTypeValues(Type inspectionEntityType, InspectionEntity parent, string filter = null)
		{
			return inspectionEntityLogic.GetInspectionEntitiesByParent(inspectionEntityType, parent, filter);
		}

		public void OnInspectionEntityValueSelected(InspectionEntity value)
		{
			var entityType = value.GetType();

			var selectedValueIndex = inspectionEntityList.FindIndex(inspectionEntityListItem => inspectionEntityListItem.InspectionEntityType == entityType);
			inspectionEntityList[selectedValueIndex].SelectedValue = value;

			for (int i = 0; i < inspectionEntityList.Count; i++)
			{
				// Enabled is recomputed in the same pass that clears the deeper levels, so only
				// the level just below the choice becomes enabled. For example, a choice at index
				// 2 leaves index 3 enabled, while index 4 sees index 3 already cleared and is
				// disabled.
				inspectionEntityList [i].Enabled = (i == 0 || inspectionEntityList [i - 1].SelectedValue != null);
				if (i > selectedValueIndex)
				{
					inspectionEntityList[i].SelectedValue = null;
				}
			}
			UpdateAttachButton ();
			// This then fills and enables the chosen value's ancestors from its Parent chain
			// before the picker is left.
			RefreshInspectionEntityList(value);
			Presenter.NavigateBackToInspectionEntitiesList();
		}

		public void SaveCurrentInspectionEntitySelection()
		{
			Presenter.ShowNetworkActivityIndicator ();
			Presenter.ExecuteOnNewThread (delegate(object state) {
				try{
				// Only the deepest level is stored. A value that is not an InspectionObjectPart is
				// passed on as null by the as cast.
				var selectedEntity = inspectionEntityList[inspectionEntityList.Count - 1].SelectedValue;
				inspectionEntityLogic.StoreLastSelectedInspectionObjectPart(selectedEntity as InspectionObjectPart);
				}
				catch(Exception exception){
					Xamarin.Insights.Report(exception);
					Presenter.ExecuteOnGuiThread(delegate(object guiState) 
					{
						Presenter.ShowErrorDialog("Fout", exception.Message);
					}, null);
				}
				finally{
					// Closes the selection even after a failure, queued after the error dialog.
					Presenter.ExecuteOnGuiThread(delegate(object guiState) 
					{
						Presenter.HideNetworkActivityIndicator();
						Presenter.CloseObjectSelection();
					}, null);
				}
			}, null);
		}

		private void UpdateAttachButton()
		{
			// Attach is enabled only when the deepest level, the object part, has a value.
			var inspectionObjectSelected = (inspectionEntityList [inspectionEntityList.Count - 1].SelectedValue != null);
			Presenter.EnableDisableAttachButton (inspectionObjectSelected);
		}
	}
}
