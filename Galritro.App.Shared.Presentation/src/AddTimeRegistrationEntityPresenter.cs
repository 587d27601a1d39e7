/*
 * Saves a time-registration entity locally and then hands it to the synchronisation logic.
 * SaveInspectionEntity validates the entity and shows a wait dialog. On a background thread it
 * stores the entity, runs the subclass hook, checks the network and starts the matching Persist
 * method. Each Persist method runs on its own thread, feeds progress messages into the wait dialog
 * and finally navigates back to the entity list. With no network the local copy is deleted again;
 * on cellular data the upload is handed to an approval dialog.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;
using Xamarin;

namespace Galritro.App.Shared.Presentation
{
	public class AddTimeRegistrationEntityPresenter<TInspectionEntity>
		: PresenterBase<IAddTimeRegistrationEntityPresenter<TInspectionEntity>> where TInspectionEntity : InspectionEntity
	{
		/// <summary>
		/// Assigned on the save thread to the entity being persisted; the Persist methods take no
		/// argument for it.
		/// </summary>
		private Project project;
		private object inspectionObject;

		public AddTimeRegistrationEntityPresenter (IAddTimeRegistrationEntityPresenter<TInspectionEntity> presenter)
			: base(presenter)
		{
			// Both are built once from the view's configuration: the first stores and queries
			// local entities, and the second is used by the Persist methods.
			TimeRegistrationEntityLogic = new TimeRegistrationEntityLogic (presenter.Configuration);
			TimeRegistrationSynchronizationLogic = new TimeRegistrationSynchronizationLogic (presenter.Configuration);
		}

		protected TimeRegistrationEntityLogic TimeRegistrationEntityLogic { get; private set; }

		protected TimeRegistrationSynchronizationLogic TimeRegistrationSynchronizationLogic { get; private set; }

		public List<T> GetPickerFieldValues<T, TParent>(Guid parentId)
			where T : Galritro.App.Shared.Model.InspectionEntity, new()
			where TParent : Galritro.App.Shared.Model.InspectionEntity, new()
		{
			return TimeRegistrationEntityLogic.GetAllInspectionEntities<T, TParent>(parentId);
		}

		public List<T> GetPickerFieldValues<T>() where T : new()
		{
			return TimeRegistrationEntityLogic.GetAllInspectionEntities<T>();
		}

		public virtual void SaveInspectionEntity (TInspectionEntity inspectionEntity)
		{
			if (inspectionEntity != null)
			{
				var valid = inspectionEntity.Validate();
				if (valid)
				{
					// This wait dialog stays up until the GUI callback in the finally block, or a
					// Persist method, hides it.
					var waitMessage = Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
					var saveMessage = Presenter.Configuration.GetApplicationMessage(Message.ActionSave);
					Presenter.ShowWaitDialog(saveMessage, waitMessage);
					Presenter.ShowNetworkActivityIndicator();
					Presenter.ShowNetworkActivityIndicator();
					Presenter.ExecuteOnNewThread(newInspectionEntity => {
						var saved = false;
						var entityCreated = false;
						var networkAvailable = false;
						try
						{
							TimeRegistrationEntityLogic.StoreInspectionEntity(inspectionEntity);
							entityCreated = true;
							OnAfterNewInspectionEntityCreation(inspectionEntity);

							// GetType comparisons match only these exact types, not subclasses.
							// For any other type networkAvailable stays false, and the entity
							// stored above is deleted again.
							if(inspectionEntity.GetType() == typeof(Project))
							{
								project = inspectionEntity as Project;
								networkAvailable = AssertInternetConnectionIsAvailable(() =>
								{
									PersistProject();
								});
							}

							if(inspectionEntity.GetType() == typeof(InspectionObject))
							{
								inspectionObject = inspectionEntity as InspectionObject;
								networkAvailable = AssertInternetConnectionIsAvailable  (() => 
								{
									PersistInspectionObject();
								});
							}
							if(inspectionEntity.GetType() == typeof(Customer))
							{
								inspectionObject = inspectionEntity as Customer;
								networkAvailable = AssertInternetConnectionIsAvailable  (() => 
								{
									PersistCustomer();
								});
							}

							// After a no-network answer the local copy is removed. saved still
							// becomes true, so the user sees only the no-connection dialog and no
							// storage error.
							if(networkAvailable == false){
								TimeRegistrationEntityLogic.DeleteInspectionEntity(inspectionEntity);
							}
							saved = true;
						}
						catch (Exception ex)
						{
							// The exception is reported through Insights as a warning.
							Insights.Report(ex, Insights.Severity.Warning);
 
							saved = false;
							if (entityCreated && inspectionEntity.IsLocalDataOnly)
							{
								TimeRegistrationEntityLogic.DeleteInspectionEntity(inspectionEntity);
							}
						}
						finally
						{
							// On success, navigation is left to the Persist method, so this
							// callback only shows the storage error on failure.
							Presenter.ExecuteOnGuiThread<bool>(success => {
								Presenter.HideNetworkActivityIndicator();
								Presenter.HideWaitDialog();
								if (!success)
								{
									ShowErrorDialog(Message.TimeRegistrationProjectEntity_StorageError);
								}
							}, saved);
						}
					}, inspectionEntity);
				}
				else
				{
					ShowErrorDialog(Message.TimeRegistrationProjectEntity_InvalidFields);
				}
			}
		}

		protected virtual void OnAfterNewInspectionEntityCreation (TInspectionEntity inspectionEntity)
		{
		}

		/// <summary>
		/// Example: NotReachable shows an error dialog and returns false. ReachableViaCellularData
		/// passes confirmAction to an approval dialog and returns true at once, so the stored
		/// entity is kept whatever the user picks. Any other status runs confirmAction directly and
		/// returns true.
		/// </summary>
		private bool AssertInternetConnectionIsAvailable(Action confirmAction)
		{
			var networkStatus = Presenter.GetCurrentNetworkStatus();
			
			if (networkStatus == NetworkStatus.NotReachable) {
				
				var errorTitle = Presenter.Configuration.GetApplicationMessage(Message.NoNetworkConnection_Title);
				var errorMessage = Presenter.Configuration.GetApplicationMessage(Message.NoNetworkConnection_Message);
				
				// This method runs on the save thread, so the dialog has to be posted to the GUI
				// thread; the callback never reads the true value passed along.
				Presenter.ExecuteOnGuiThread<bool>(success => {
					Presenter.ShowErrorDialog(errorTitle, errorMessage);
				}, true);
				
				return false;

			} else if (networkStatus == NetworkStatus.ReachableViaCellularData) {
				
				var confirmTitle = Presenter.Configuration.GetApplicationMessage(Message.NoWifiConnection_Title);
				var confirmText = Presenter.Configuration.GetApplicationMessage(Message.NoWifiConnection_Message);
				var cancelButtonText = Presenter.Configuration.GetApplicationMessage(Message.NoWifiConnection_BtnCancel);
				var confirmButtonText = Presenter.Configuration.GetApplicationMessage(Message.NoWifiConnection_BtnConfirm);
				
				Presenter.ExecuteOnGuiThread<bool>(success => {
					Presenter.ShowApprovalConfirmDialog(confirmTitle, confirmText,
						cancelButtonText, confirmButtonText,
						confirmAction);
				}, true);
				
				return true;
			}
			confirmAction();
			return true;
		}

		/// <summary>
		/// Each progress message replaces the wait-dialog text on the GUI thread. An exception's
		/// message is shown in an error dialog. The finally block hides the dialog and indicator
		/// and returns to the entity list whether or not the upload succeeded.
		/// </summary>
		void PersistProject()
		{
			Presenter.ExecuteOnNewThread<object>(state => {
				try {
					TimeRegistrationSynchronizationLogic.PersistProject(message => {
						Presenter.ExecuteOnGuiThread<object> (dummy => {
							Presenter.ShowWaitDialog("Synchroniseren", message);
							Presenter.ShowNetworkActivityIndicator();
						}, null);
					});
				} catch (Exception exception) {
					Presenter.ExecuteOnGuiThread<object> (guiState =>{
						Presenter.ShowErrorDialog ("Fout", exception.Message);
					}, null);
				} finally {
					Presenter.ExecuteOnGuiThread<object> (guiState => { 
						Presenter.HideNetworkActivityIndicator ();
						Presenter.HideWaitDialog ();
						Presenter.NavigateToInspectionEntitiesList ();
					}, null);
				}
			}, null);
		}
		/// <summary>
		/// Same flow as PersistProject, using the inspection-object persist call.
		/// </summary>
		void PersistInspectionObject()
		{
			Presenter.ExecuteOnNewThread<object>(state => {
				try {
					TimeRegistrationSynchronizationLogic.PersistInspectionObject(message => {
						Presenter.ExecuteOnGuiThread<object> (dummy => {
							Presenter.ShowWaitDialog("Synchroniseren", message);
							Presenter.ShowNetworkActivityIndicator();
						}, null);
					});
				} catch (Exception exception) {
					Presenter.ExecuteOnGuiThread<object> (guiState =>{
						Presenter.ShowErrorDialog ("Fout", exception.Message);
					}, null);
				} finally {
					Presenter.ExecuteOnGuiThread<object> (guiState => { 
						Presenter.HideNetworkActivityIndicator ();
						Presenter.HideWaitDialog ();
						Presenter.NavigateToInspectionEntitiesList ();
					}, null);
				}
			}, null);
		}
		/// <summary>
		/// Same flow as PersistProject, using the customer persist call.
		/// </summary>
		void PersistCustomer()
		{
			Presenter.ExecuteOnNewThread<object>(state => {
				try {
					TimeRegistrationSynchronizationLogic.PersistCustomer(message => {
						Presenter.ExecuteOnGuiThread<object> (dummy => {
							Presenter.ShowWaitDialog("Synchroniseren", message);
							Presenter.ShowNetworkActivityIndicator();
						}, null);
					});
				} catch (Exception exception) {
					Presenter.ExecuteOnGuiThread<object> (guiState =>{
						Presenter.ShowErrorDialog ("Fout", exception.Message);
					}, null);
				} finally {
					Presenter.ExecuteOnGuiThread<object> (guiState => { 
						Presenter.HideNetworkActivityIndicator ();
						Presenter.HideWaitDialog ();
						Presenter.NavigateToInspectionEntitiesList ();
					}, null);
				}
			}, null);
		}
	}
}
