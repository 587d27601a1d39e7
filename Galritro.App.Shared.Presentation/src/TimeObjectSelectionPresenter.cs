/*
 * Presents a three-level choice for a time registration (customer, project and inspection object)
 * and applies it to the active registration held by TimeRegistrationLogic. A static template of
 * items is shared by every instance, and the constructor clears selections left by earlier use. A
 * level tap opens a picker whose values come from GetInspectionEntityTypeValues. The chosen value
 * returns through OnInspectionEntityValueSelected, and SaveCurrentInspectionEntitySelection stores
 * the object before moving to the detailed registration view. The leave, illness and time-off
 * handlers set a registration type instead, and are allowed only when the active registration
 * falls on a contract day.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Logic;

namespace Galritro.App.Shared.Presentation
{
	public class TimeObjectSelectionPresenter : PresenterBase<ITimeObjectSelectionPresenter>
	{
		private static List<InspectionEntityListItem> baseInspectionEntityList;
		private List<InspectionEntityListItem> inspectionEntityList;
		private TimeRegistrationEntityLogic timeRegistrationEntityLogic;
		private TimeRegistrationLogic timeRegistrationLogic;
		private DateTime selectedDate;
		/// <summary>
		/// Holds the last customer and project chosen in this instance, so the object list can
		/// cover a whole customer when no project was picked.
		/// </summary>
		private Customer selectedCustomer;
		private Project selectedProject;

		static TimeObjectSelectionPresenter()
		{
			var inspectionListLabels = new Dictionary<Type, string>();
			inspectionListLabels.Add(typeof(Customer), "Klant");
			inspectionListLabels.Add(typeof(Project), "Project");
			inspectionListLabels.Add(typeof(InspectionObject), "Gebouwsoort");

			baseInspectionEntityList = new List<InspectionEntityListItem>();

			// Walks upward from InspectionObject through each ParentType, inserting at the front,
			// and stops when it reaches CustomerType, which gets no item. Every level is enabled,
			// and each type passed needs an entry in the label map.
			InspectionEntity entity = new InspectionObject();
			while (!(entity is CustomerType))
			{
				var type = entity.GetType();
				var listItem = new InspectionEntityListItem()
				{
					InspectionEntityType = type,
					Label = inspectionListLabels[type],
					CanCreateNewInstance = entity.ParentType != null,
					CanEditExistingInstance = false,
					Visible = true,
					Enabled = true,
					SelectedValue = null
				};
				baseInspectionEntityList.Insert(0, listItem);
				entity = entity.ParentType != null ? (InspectionEntity)Activator.CreateInstance(entity.ParentType) : null;
			}
		}

		public TimeObjectSelectionPresenter(ITimeObjectSelectionPresenter entitySelectorPresenter) : base(entitySelectorPresenter)
		{
			timeRegistrationEntityLogic = new TimeRegistrationEntityLogic(Presenter.Configuration);
			timeRegistrationLogic = new TimeRegistrationLogic (Presenter.Configuration);
			inspectionEntityList = new List<InspectionEntityListItem>(baseInspectionEntityList);
			// The items are shared with the static template and with other instances, so clearing
			// them here drops any selection left over from earlier use.
			foreach(var item in inspectionEntityList)
			{
				item.SelectedValue = null;
			}
		}

		public void Initialize()
		{
			// Without an active registration the view closes and nothing else runs.
			if(timeRegistrationLogic.ActiveRegistration == null)
			{
				Presenter.Close();
				return;
			}
			Presenter.EnableDisableAttachButton(false);
			// Special leaves are offered only when the active registration is not a calamity.
			Presenter.EnableDisableSpecialLeaves(!timeRegistrationLogic.ActiveRegistration.Calamity);
			Presenter.ShowInspectionEntityListItems(inspectionEntityList);
		}

		public void RefreshRegistrationObject(InspectionObject selectedObject)
		{
			var registration = timeRegistrationLogic.ActiveRegistration;
			// A null result from the refresh keeps the registration's current object.
			selectedObject = timeRegistrationEntityLogic.RefreshInspectionObject(selectedObject);
			if (selectedObject != null)
			{
				registration.InspectionObject = selectedObject;
			}

			// The work-hours type id is set whether or not the object changed. The returned
			// registration, not the earlier reference, supplies the id that is resolved into a
			// RegistrationType.
			registration = registration.SetRegistrationTypeIdToWorkHours();
			var registrationType = timeRegistrationLogic.GetRegistrationTypeByExternalId(registration.RegistrationTypeId);
			RefreshRegistrationType(registrationType);
		}

		public void RefreshRegistrationType(RegistrationType selectedRegistrationType)
		{
			// A null type or a missing active registration is ignored.
			if (selectedRegistrationType != null && timeRegistrationLogic.ActiveRegistration != null)
			{
				timeRegistrationLogic.ActiveRegistration.RegistrationType = selectedRegistrationType;
			}
		}

		public void OnSpecialLeaveSelected()
		{
			if (timeRegistrationLogic.IsActiveRegistrationOnContractDay())
			{
				Presenter.NavigateToIndirectHoursSelection(timeRegistrationLogic.GetRegistrationTypesForSpecialLeaves());
			}
			else
			{
				Presenter.ShowErrorDialog("Fout", "Er is alleen een verlofregistratie nodig op een werkdag");
			}
		}

		public void OnSpecialLeaveSelected(RegistrationType registrationType)
		{
			timeRegistrationLogic.SetActiveRegistrationType(registrationType);
			Presenter.NavigateToAdvancedTimeRegistration();
		}

		public void OnIllnessSelected()
		{			
			if (timeRegistrationLogic.IsActiveRegistrationOnContractDay())
			{
				// Illness and time off differ only in the fixed external type id and the error
				// text; both require a contract day.
				timeRegistrationLogic.SetActiveRegistrationTypeByExternalId("2");
				Presenter.NavigateToAdvancedTimeRegistration();
			}
			else
			{
				Presenter.ShowErrorDialog("Fout", "Er is alleen een ziekteregistratie nodig op een werkdag");
			}
		}

		public void OnTimeOffSelected()
		{			
			if (timeRegistrationLogic.IsActiveRegistrationOnContractDay())
			{
				timeRegistrationLogic.SetActiveRegistrationTypeByExternalId("13");
				Presenter.NavigateToAdvancedTimeRegistration();
			}
			else
			{
				Presenter.ShowErrorDialog("Fout", "Er is alleen een vakantieregistratie nodig op een werkdag");
			}
		}

		public void OnInspectionEntityListItemSelected(InspectionEntityListItem inspectionEntityListItem)
		{
			// Taps on disabled levels do nothing. The picker's parent is the value selected one
			// level up, or null for the first level.
			var selectedValueIndex = inspectionEntityList.FindIndex(inspectionEntity => inspectionEntity.InspectionEntityType == inspectionEntityListItem.InspectionEntityType);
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
			// With a customer chosen but no project, the object level lists every object of that
			// customer instead of the children of parent, and the filter is not used.
			if(inspectionEntityType == typeof(InspectionObject) && selectedCustomer != null && selectedProject == null)
			{
				return timeRegistrationEntityLogic.GetInspectionObjectsByCustomer(selectedCustomer);
			}

			return timeRegistrationEntityLogic.GetInspectionEntitiesByParent(inspectionEntityType, parent, filter);
		}

		public void OnInspectionEntityValueSelected(InspectionEntity value)
		{
			var entityType = value.GetType();
			if (entityType == typeof(InspectionObject))
			{
				// Objects and projects are refreshed before use. Choosing a customer clears
				// selectedProject, so the object list falls back to the customer scope.
				value = timeRegistrationEntityLogic.RefreshInspectionObject(value as InspectionObject);
			}
			else if(entityType == typeof(Project))
			{
				value = timeRegistrationEntityLogic.RefreshProject(value as Project);
				selectedProject = value as Project;
			}else if(entityType == typeof(Customer))
			{
				selectedCustomer = value as Customer;
				selectedProject = null;
			}

			var selectedValueIndex = inspectionEntityList.FindIndex(inspectionEntityListItem => inspectionEntityListItem.InspectionEntityType == entityType);
			inspectionEntityList[selectedValueIndex].SelectedValue = value;

			//reset list
			for (int i = selectedValueIndex + 1; i < inspectionEntityList.Count; i++)
			{
				inspectionEntityList[i].SelectedValue = null;
			}

			//set parents List
			var parentEntity = value;
			// Fills the levels above from the Parent chain and stops at the first null parent. For
			// example, with levels customer, project and object, choosing an object fills the
			// project from the object's Parent and then the customer from the project's Parent,
			// while selectedProject is left unchanged.
			for (int i = selectedValueIndex - 1; i >= 0; i--)
			{
				parentEntity = parentEntity.Parent;
				if (parentEntity == null)
				{
					break;
				}
				inspectionEntityList[i].SelectedValue = parentEntity;
			}

			// Enabled flags are not changed here, so every level keeps the enabled state from the
			// template.
			UpdateAttachButton();
			Presenter.ShowInspectionEntityListItems(inspectionEntityList);
			Presenter.NavigateBackToTimeObjectSelection();
		}
			
		public void SaveCurrentInspectionEntitySelection() 
		{
			Presenter.ShowNetworkActivityIndicator();
			Presenter.ExecuteOnNewThread(delegate(object state) 
			{
				try 
				{
					var selectedEntity = inspectionEntityList[inspectionEntityList.Count - 1].SelectedValue;
					// Only the deepest level is stored. A value of another type reaches the store
					// as null through the as cast.
					timeRegistrationEntityLogic.StoreLastSelectedInspectionObject(selectedEntity as InspectionObject);
				} 
				catch (Exception ex) 
				{
					Presenter.ExecuteOnGuiThread(delegate(object guiState) 
					{
						Presenter.ShowErrorDialog("Fout", ex.Message);
					}, null);
				} 
				finally 
				{
					// Runs after success or failure, so the view always moves on to the detailed
					// registration.
					Presenter.ExecuteOnGuiThread(delegate(object guiState) 
					{
						Presenter.HideNetworkActivityIndicator();
						Presenter.NavigateToAdvancedTimeRegistration();
					}, null);
				}
                
			}, null);
		}

		private void UpdateAttachButton()
		{
			var inspectionObjectSelected = inspectionEntityList[inspectionEntityList.Count - 1].SelectedValue != null;
			Presenter.EnableDisableAttachButton(inspectionObjectSelected);
			// Special leaves stay available only while no object is chosen and the registration is
			// not a calamity. This reads ActiveRegistration, whose presence Initialize checked.
			Presenter.EnableDisableSpecialLeaves(!timeRegistrationLogic.ActiveRegistration.Calamity && !inspectionObjectSelected);
		}
	}
}
