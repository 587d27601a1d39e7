/*
 * Drives the app's main menu. It picks the menu buttons and options from the current user's
 * permissions and synchronizes local data with a server. It also runs the photo flow: take or
 * choose a picture, attach it to the last selected object part, optionally attach an inspection,
 * then upload. Slow work runs on a background thread through ExecuteOnNewThread, and each result
 * is sent back through ExecuteOnGuiThread to hide the wait dialog, show errors and navigate. The
 * steps share state in fields: AttachPictureToLastUsedInspectionObject sets
 * currentInspectionImage, which CancelInspection, AttachInspectionToCurrentPicture and both
 * uploads require, and InspectionDataSelected sets currentInspection. A successful inspection
 * upload calls Reset, which clears both.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The type parameters are never inspected here; pictures go only to the view's
	/// GetBinaryImageData and picture references only to SaveImageToAlbum.
	/// </summary>
	public class MenuPresenter<TPicture, TPictureReference> : PresenterBase<IMenuPresenter<TPicture, TPictureReference>>
	{
		#region Fields
		
		/// <summary>
		/// Each logic object below is built in the constructor from the same view Configuration.
		/// Many of their calls run on background threads.
		/// </summary>
		private readonly InspectionEntityLogic inspectionEntityLogic;
		private readonly SynchronizationLogic synchronizationLogic;
        private OrderItemSynchronizationLogic itemSynchronizationLogic;
		private readonly InspectionLogic inspectionLogic;
        private OrderLogic orderLogic;
        private TimeRegistrationSynchronizationLogic timeRegistrationSynchronizationLogic;
        private TimeRegistrationLogic timeRegistrationLogic;
        private ItemRegistrationSynchronisationLogic itemRegistrationSynchronizationLogic;
        private ItemRegistrationLogic itemRegistrationLogic;

        /// <summary>
        /// The Picture stored locally by the last successful
        /// AttachPictureToLastUsedInspectionObject. Cancel, inspection attach and both uploads do
        /// nothing or report an error while it is null, and Reset clears it.
        /// </summary>
        private Picture currentInspectionImage;
        /// <summary>
        /// Platform reference to the attached picture. It is kept so CancelInspection and
        /// AttachInspectionToCurrentPicture can save the same image to an album again, and Reset
        /// does not clear it.
        /// </summary>
        private TPictureReference currentPictureReference;
		/// <summary>
		/// Set by InspectionDataSelected. AttachInspectionToCurrentPicture later fills in its
		/// picture and object part links before storing it.
		/// </summary>
		private Inspection currentInspection;

		/// <summary>
		/// Holds PHOTOTAKEN or PHOTOCHOSEN, or 0 before either setter runs, and is passed to
		/// AnotherPicture so the view repeats the same kind of action.
		/// </summary>
		private int lastActionTaken;
		/// <summary>
		/// Codes stored in lastActionTaken and handed to the view's AnotherPicture.
		/// </summary>
		public int PHOTOTAKEN = 1;
		public int PHOTOCHOSEN = 2;
		/// <summary>
		/// Cached result of the last CheckDataToSynchronizeAvailable call, read by
		/// CheckVersionsForShowingMenuItems to pick the badge variant of the synchronization
		/// button. It starts false.
		/// </summary>
		private bool dataToSynchronize;

		#endregion

		#region Constructor

		public MenuPresenter(IMenuPresenter<TPicture, TPictureReference> menuPresenter) : base(menuPresenter)
		{
			this.inspectionEntityLogic = new InspectionEntityLogic(menuPresenter.Configuration);
			this.synchronizationLogic = new SynchronizationLogic(menuPresenter.Configuration);
            this.itemSynchronizationLogic = new OrderItemSynchronizationLogic(menuPresenter.Configuration);
			this.inspectionLogic = new InspectionLogic(menuPresenter.Configuration);
            this.orderLogic = new OrderLogic(menuPresenter.Configuration);
            this.timeRegistrationLogic = new TimeRegistrationLogic(menuPresenter.Configuration);
            this.timeRegistrationSynchronizationLogic = new TimeRegistrationSynchronizationLogic(menuPresenter.Configuration);
            this.itemRegistrationSynchronizationLogic = new ItemRegistrationSynchronisationLogic(menuPresenter.Configuration);
            this.itemRegistrationLogic = new ItemRegistrationLogic(menuPresenter.Configuration);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Records that the user took a photo and sets the repeat button's label. RestartInspection
		/// and CancelInspection with again set later replay this choice.
		/// </summary>
		public void SetActionToTakePicture()
		{
			this.lastActionTaken = PHOTOTAKEN;
			this.Presenter.SetAgainButtonText("Maak nog een foto");
		}

		/// <summary>
		/// Same as SetActionToTakePicture, but for a picture chosen from the device.
		/// </summary>
		public void SetActionToChoosePicture()
		{
			this.lastActionTaken = PHOTOCHOSEN;
			this.Presenter.SetAgainButtonText("Kies nog een foto");
		}

		/// <summary>
		/// Toggles the inspection option by permission, then either starts a full synchronization
		/// or only refreshes the pending-data icon, and finally redraws the menu buttons. No
		/// network check is made on the synchronization path, unlike the manual Synchronize.
		/// </summary>
		public void Initialize(bool performSynchronization)
		{
			if (SecuritySession.CurrentUser.HasInspectionPermission)
			{
				this.Presenter.EnableInspectionOption();
			}
			else
			{
				this.Presenter.DisableInspectionOption();
			}

			if (performSynchronization)
			{
				// Passes uploadNewData false and forceCompleteSynchronization true, the opposite
				// pair to the one the manual Synchronize uses.
				this.SynchronizeAll(uploadNewData: false, forceCompleteSynchronization: true);
			}
			else
			{
				// Refreshes the icon and menu buttons from local state only, without touching the
				// network.
				var hasDataToSync = this.UpdateNewDataToSynchronizeIcon();
				if (hasDataToSync)
				{
					var currentNetworkStatus = this.Presenter.GetCurrentNetworkStatus();
				}
			}

			// When a synchronization was started, this runs before the background work ends, so
			// the buttons use the old dataToSynchronize until SynchronizeAll's final icon refresh
			// redraws them.
			CheckVersionsForShowingMenuItems();
		}

		/// <summary>
		/// Clears the picture and inspection so the next attach or upload needs new ones.
		/// currentPictureReference and lastActionTaken survive.
		/// </summary>
		public void Reset()
		{
            this.currentInspectionImage = null;
			this.currentInspection = null;
		}

		public void ChangeSelectedInspectionObjectPart()
		{
			// Hands RefreshInspectionObjectPart to the view as a callback for the object selection
			// screen.
			this.Presenter.NavigateToObjectSelection(this.RefreshInspectionObjectPart);
		}

		public void ChangeSelectedInspection()
		{
			// Passes the current inspection, which may be null, to the selection screen.
			this.Presenter.NavigateToInspectionSelection(this.currentInspection);
		}
			
		public void RestartInspection()
		{
			this.Presenter.AnotherPicture(this.lastActionTaken);
		}

		/// <summary>
		/// Reads the last selected object part from local storage and shows it with the attach
		/// button enabled, or disables the button when none exists. It then refreshes the
		/// pending-data icon, which also redraws the menu buttons.
		/// </summary>
		public void RefreshInspectionObjectPart()
		{
			var lastInspectionObjectPart = this.inspectionEntityLogic.GetLastSelectedInspectionObjectPart();
            if (lastInspectionObjectPart != null)
			{
				this.Presenter.ShowInspectionObjectPart(lastInspectionObjectPart);
				this.Presenter.EnableAttachPictureToObjectButton();
			}
			else
			{
				this.Presenter.DisableAttachPictureToObjectButton();
			}
			
			this.UpdateNewDataToSynchronizeIcon();
		}

		/// <summary>
		/// A null selection is ignored and keeps the earlier inspection. Otherwise the selection
		/// becomes current and its score, or the configured no-recommendation text when the score
		/// is null, is shown with it.
		/// </summary>
		public void InspectionDataSelected(Inspection selectedInspection)
		{
			if (selectedInspection != null)
			{
				this.currentInspection = selectedInspection;
				
				// Retrieve inspection details and show it
				var inspectionScore = this.inspectionLogic.DetermineInspectionScore(selectedInspection);
				// When no score was found show default "no score" message
				if (inspectionScore == null)
				{
					inspectionScore = this.Presenter.Configuration.GetApplicationMessage(Message.NoRecommendationAvailable);
				}
					
				this.Presenter.ShowInspectionDetails(inspectionScore, selectedInspection);
			}
		}

		/// <summary>
		/// Ends the flow without an inspection: it only saves the current picture reference to the
		/// customer album without details, returns to the menu and, with again set, asks for
		/// another picture of the last kind. The picture already stored locally is left in place.
		/// Without a current picture nothing happens, not even a dialog.
		/// </summary>
		public void CancelInspection(bool again = false)
		{
			// We can only cancel an inspection when we have a picture assigned
			if (this.currentInspectionImage != null)
			{
				var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWaitSavingNow);
				var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
				this.Presenter.ShowWaitDialog(progressTitle, progressMessage);
				this.ShowNetworkActivityIndicator();

				this.Presenter.Configuration.ExecuteOnNewThread<object>(
					(state) =>
					{
						var success = false;
                        var resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.AnErrorOccurred);
						try
						{
							// A null album name means the customer is missing or unnamed, and then
							// no album save is attempted.
							var albumName = this.GetPictureAlbumNameForInspectionObjectPart(this.currentInspectionImage.InspectionObjectPart);
							if (albumName != null)
							{
								try
								{
									this.Presenter.SaveImageToAlbum(currentPictureReference, albumName, null, null);
								}
								catch
								{
								}
							}
							// Reached even when the album save threw, because the inner catch
							// discards that error. The error dialog appears only when the album
							// name lookup itself throws.
							success = true;
						}
						catch (Exception e)
						{
							success = false;
							resultMessage += e.Message;
						}
						finally
						{
							this.HideNetworkActivityIndicator();
							// The finally block guarantees that the indicator and wait dialog are
							// hidden and the menu is shown even after an exception. success is
							// passed as state so the GUI lambda gets its final value.
							this.Presenter.ExecuteOnGuiThread(
								(_success) =>
								{
									if (!_success) 
									{
										this.ShowErrorDialog(resultMessage);
									}
									this.Presenter.HideWaitDialog();
									this.Presenter.NavigateToMenu();
									if (again)
									{
										Presenter.AnotherPicture(this.lastActionTaken);
									}
								},
								success);
						}
					},
					null);
			}
		}

		/// <summary>
		/// Requires a selected object part; without one it shows an error and returns without
		/// calling resultCallback. Otherwise the background work converts the picture to bytes,
		/// stores it locally with AttachPicture and keeps the resulting Picture as
		/// currentInspectionImage. It then reports the outcome on the GUI thread.
		/// </summary>
		public void AttachPictureToLastUsedInspectionObject(TPicture picture, TPictureReference pictureReference, Action<bool>  resultCallback = null)
		{
			// If there is no object then report it
			var lastInspectionObjectPart = this.inspectionEntityLogic.GetLastSelectedInspectionObjectPart();
			if (lastInspectionObjectPart == null)
			{
				this.ShowErrorDialog(Message.YouCannotAttachAPictureBecauseNoObjectPartHasBeenSelected);
				return;
			}
				
			// Add a progress modal window
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWaitSavingNow);
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			// Set on the calling thread before the background work starts, so later album saves
			// can use it.
			this.currentPictureReference = pictureReference;
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);
			this.ShowNetworkActivityIndicator();

			this.Presenter.Configuration.ExecuteOnNewThread<object>(
				(state) =>
				{
					var success = false;
					var resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.AnErrorOccurred);
					try
					{
						// Convert picture to bytes
						var pictureData = this.Presenter.GetBinaryImageData(picture, 0.7f);
						
						// Save picture to local database
						this.currentInspectionImage = this.inspectionEntityLogic.AttachPicture(lastInspectionObjectPart, pictureData);
					
						// Only save the image in the photos album when not in inspection mode
						if (!SecuritySession.CurrentUser.HasInspectionPermission)
						{
							// Attach saved picture to (possible) configured album
							var albumName = this.GetPictureAlbumNameForInspectionObjectPart(lastInspectionObjectPart);
							// Only users without inspection permission get the album copy here.
							// Inspection users get it later from AttachInspectionToCurrentPicture
							// with details, or from CancelInspection without them.
							if (albumName != null)
							{
								try
								{	
									this.Presenter.SaveImageToAlbum(pictureReference, albumName,  null, null);
								}
								catch (Exception e)
								{
									// Don't save image to album when it fails
									Console.Out.WriteLine(e.StackTrace);
									Console.Out.WriteLine(e.Message);
								}
							}
						}
						
						// Update application state
						success = true;
						// On success the message is replaced outright, not appended to the error
						// default.
						resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.TheImageHasBeenSavedSuccessfully);
					}
					catch (Exception e)
					{
						success = false;
						// The exception text is appended directly after the generic error message,
						// with no separator.
						resultMessage += e.Message;
					}
					finally
					{
						this.HideNetworkActivityIndicator();
						this.Presenter.ExecuteOnGuiThread(
							(_success) =>
							{
								if (!_success) 
								{
									this.ShowErrorDialog(resultMessage);
								}
                                else
                                {
									// A successful local save reveals the synchronization button
									// so the picture can be uploaded.
									Presenter.ShowSynchronizationButton();
                                }
								// The synchronization message is set on success and on failure
								// alike.
								Presenter.SetSynchronizationMessage(resultMessage);
								this.Presenter.HideWaitDialog();

								// Called on the GUI thread after the wait dialog is hidden, with
								// the same flag that chose the dialog.
								if (resultCallback != null)
								{
									resultCallback(_success);
								}
							},
							success);
					}
				},
				null);
		}

		/// <summary>
		/// Needs both a current inspection and a stored picture, otherwise it reports an error and
		/// returns without calling resultCallback. In the background it links the inspection to the
		/// picture and its object part, stores the inspection as a new entity, and saves the
		/// picture to the customer album with score and detail lines when a score exists. Album
		/// errors are only written to the console.
		/// </summary>
		public void AttachInspectionToCurrentPicture(Action<bool> resultCallback = null)
		{            
			// If there is no current inspection then report it
			if (this.currentInspection == null || this.currentInspectionImage == null)
			{
				this.ShowErrorDialog(Message.YouCannotConfirmAnInspectionBecauseNoObjectOrInspectionHasBeenSelected);
				return;
			}

			// Add a progress modal window
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWaitSavingNow);
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);
			this.ShowNetworkActivityIndicator();

			this.Presenter.Configuration.ExecuteOnNewThread<object>(
				(state) =>
			    {
					var success = false;
					var resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.AnErrorOccurred);
					try
					{
						// Associate the inspection with the picture
						this.currentInspection.Picture = this.currentInspectionImage;
						// The inspection points to the picture through the picture's InternalId,
						// which AttachPicture produced.
						this.currentInspection.PictureId = this.currentInspectionImage.InternalId;
						this.currentInspection.InspectionObjectPart = this.currentInspectionImage.InspectionObjectPart;
						this.currentInspection.InspectionObjectPartId = this.currentInspectionImage.InspectionObjectPartId;

						// ...and persist the inspection to the database
						this.inspectionEntityLogic.StoreNewEntity(currentInspection);

						// Retrieve inspection details and attach it to the picture
						var inspectionScore = this.inspectionLogic.DetermineInspectionScore(currentInspection);
						// With no score, no album copy is made at all in this step, although the
						// inspection is still stored.
						if (inspectionScore != null)
						{
							var albumName = this.GetPictureAlbumNameForInspectionObjectPart(currentInspection.InspectionObjectPart);
							if (albumName != null)
							{
								try
								{
									// Prepare inspection details for saving image to the album
									var details = new List<string>();
									// Each detail line is a fixed label plus the DisplayName. The
									// Cause and DevelopmentStage lines are added only when those
									// are set.
									details.Add(string.Format("Element: {0}", this.currentInspection.Element.DisplayName)); 
									details.Add(string.Format("Ondergrond: {0}", this.currentInspection.Surface.DisplayName));
									details.Add(string.Format("Gebrek: {0}", this.currentInspection.Defect.DisplayName));
									if (this.currentInspection.Cause != null)
									{
										details.Add(string.Format("Oorzaak: {0}", this.currentInspection.Cause.DisplayName));
									}
									details.Add(string.Format("Intensiteit: {0}", this.currentInspection.Intensity.DisplayName));
									details.Add(string.Format("Omvang: {0}", this.currentInspection.Scope.DisplayName));
									if (this.currentInspection.DevelopmentStage != null)
									{
										details.Add(string.Format("Fase: {0}", this.currentInspection.DevelopmentStage.DisplayName));
									}
									
									this.Presenter.SaveImageToAlbum(currentPictureReference, albumName, inspectionScore, details.ToArray());
								}
								catch (Exception e)
								{
									// Don't save image to album when it fails
									Console.Out.WriteLine(e.StackTrace);
								}
							}
						}

						// Update application state
						success = true;
						// Replaces the error default on success.
						resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.TheInspectionHasBeenSavedSuccessfully);
					}
					catch (Exception e)
					{
						success = false;
						resultMessage += e.Message;
					}
					finally
					{
						this.HideNetworkActivityIndicator();
						this.Presenter.ExecuteOnGuiThread(
							(_success) =>
							{
								if (!_success) 
								{
									this.ShowErrorDialog(resultMessage);
								}
								else
								{
									// Reveals the inspection synchronization button so the stored
									// inspection can be uploaded.
									Presenter.ShowInspectionSynchronizationButton();
								}
								Presenter.SetInspectionSynchronizationMessage(resultMessage);
								this.Presenter.HideWaitDialog();

								if (resultCallback != null)
								{
									resultCallback(_success);
								}
							},
							success);
					}
			    },
				null);
		}

		/// <summary>
		/// Loads orders in the background and navigates on success. It synchronizes order items
		/// first only when the user has permission, the last sync is more than a day old and no
		/// local orders exist. For example, a last sync at 08:00 yesterday becomes 08:00 today
		/// after AddDays(1), which is earlier than 09:00 now, so it qualifies; at 07:00 it would
		/// not. On failure the error is shown and no navigation happens.
		/// </summary>
		public void StartOrderItems(Action<bool> resultCallback = null, bool showProductInformation = false)
		{
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.CheckIfNewDataIsAvailable);
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);

			// Shared between closures: the background thread assigns it and the GUI lambda queued
			// in finally reads it.
			var orders = new List<Order>();

			this.Presenter.ShowNetworkActivityIndicator();
			// Set on the background thread and read by the GUI lambda, which is queued only after
			// the try block ends.
			bool success = false;
			this.Presenter.ExecuteOnNewThread<object>(
				delegate {
					try
					{
						var lastSync = this.orderLogic.GetLastSyncTimestamp();
						var lastUpdated = this.orderLogic.GetLastUpdateTimestamp();

						if (SecuritySession.CurrentUser.HasOrderItemsPermission
							&& lastSync.AddDays(1) < DateTime.Now
							&& this.orderLogic.GetOrders(false).Count == 0)
						{
							// Passes the last update timestamp and true, unlike SynchronizeAll,
							// which passes DateTime.MinValue and false.
							this.itemSynchronizationLogic.Synchronize(
								(message) =>
								{
									this.Presenter.ExecuteOnGuiThread<object>(
										delegate { Presenter.UpdateWaitDialogText(message); }, null);
								},
								lastUpdated,
								true
							);
						}

						orders = this.orderLogic.GetOrders(false);
						success = true;
					}
					catch (Exception ex)
					{
						// The error is reported and an error dialog is queued. The finally block
						// still queues its own GUI work to hide the dialogs, but skips navigation.
						Xamarin.Insights.Report(ex);

						this.Presenter.ExecuteOnGuiThread<object>(
							delegate { Presenter.ShowErrorDialog("Fout", ex.Message); }, null);
						
					}
					finally
					{
						this.Presenter.ExecuteOnGuiThread<object>(
							delegate {
								Presenter.HideNetworkActivityIndicator();
			                    this.Presenter.HideWaitDialog();
								if (success)
								{
									if (showProductInformation)
									{
										Presenter.NavigateToProductInformation();
									}
									else
									{
										// With product information not requested, any existing
										// order leads to the open orders list; an empty or null
										// list leads to a new order.
										if (orders != null && orders.Count > 0)
										{
											Presenter.NavigateToOpenOrders();
										}
										else
										{
											Presenter.NavigateToNewOrder();
										}
									}
								}
							},
							null
						);
					}
				},
				null
			);
		}


        /// <summary>
        /// Runs two independent, conditional synchronizations in the background, then opens time
        /// registration only if both finished without throwing. Time registration syncs when
        /// permitted and more than a day has passed, passing DateTime.Now. Item registration
        /// follows the same rule as order items, including the empty-orders check.
        /// </summary>
        public void StartTimeRegistration(Action<string> resultCallback = null)
		{
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.CheckIfNewDataIsAvailable);
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);

			this.Presenter.ShowNetworkActivityIndicator();
			bool success = false;
			this.Presenter.ExecuteOnNewThread<object>(
				delegate
				{
					try
					{
                        var lastSync = this.timeRegistrationSynchronizationLogic.GetLastSyncTimestamp();
                        if (SecuritySession.CurrentUser.HasTimeRegistrationPermission
                            && lastSync.AddDays(1) < DateTime.Now)
                        {
                            this.timeRegistrationSynchronizationLogic.Synchronize(
                                (message) =>
                                {
                                    this.Presenter.ExecuteOnGuiThread<object>(
                                        delegate { Presenter.UpdateWaitDialogText(message); }, null);
                                },
                                DateTime.Now,
                                true
                            );
                        }

						// Item registration has its own sync and update timestamps, separate from
						// the time registration ones.
						var lastSyncOrders = this.itemRegistrationLogic.GetLastSyncTimestamp();
						var lastUpdatedOrders = this.itemRegistrationLogic.GetLastUpdateTimestamp();

						if (SecuritySession.CurrentUser.HasItemRegistrationPermission
							&& lastSyncOrders.AddDays(1) < DateTime.Now
							&& this.itemRegistrationLogic.GetOrders(false).Count == 0)
						{
							this.itemRegistrationSynchronizationLogic.Synchronize(
								(message) =>
								{
									this.Presenter.ExecuteOnGuiThread<object>(
										delegate { Presenter.UpdateWaitDialogText(message); }, null);
								},
								lastUpdatedOrders,
								true
							);
						}

						success = true;
					}
					catch (Exception ex)
					{
						Xamarin.Insights.Report(ex);

						this.Presenter.ExecuteOnGuiThread<object>(
							delegate { Presenter.ShowErrorDialog("Fout", ex.Message); }, null);
						
					}
					finally
					{
						this.Presenter.ExecuteOnGuiThread<object>(
							delegate {
								Presenter.HideNetworkActivityIndicator();
			                    this.Presenter.HideWaitDialog();
								if (success)
								{
									Presenter.NavigateToTimeRegistration();
								}
							},
							null
						);
					}
				},
				null
			);
		}

		/// <summary>
		/// Manual full synchronization: it goes through the network check and uploads new data
		/// without forcing a complete sync.
		/// </summary>
		public void Synchronize()
        {
            this.AssertInternetConnectionIsAvailable(
                () =>
                {
                    this.SynchronizeAll(
                        uploadNewData: true,
                        forceCompleteSynchronization: false);
                }
            );
        }

		/// <summary>
		/// Nothing happens without a stored picture. When there is no network or the user declines
		/// the cellular prompt, resultCallback is never called.
		/// </summary>
		public void UploadCurrentPicture(Action<bool> resultCallback = null)
		{
            // Upload image
		    if (this.currentInspectionImage != null)
		    {
                this.AssertInternetConnectionIsAvailable(
                    () =>
                    {
                        this.SynchronizeNewInspectionEntityData(resultCallback);
                    }
                );
		    }
		}

		/// <summary>
		/// Needs both inspection and picture. SynchronizeInspection checks them again when it
		/// actually runs, after any confirmation dialog.
		/// </summary>
		public void UploadCurrentInspection(Action<bool> resultCallback = null)
		{
			// Only upload when there's an image and inspection available
			if (this.currentInspection != null && this.currentInspectionImage != null)
			{
			    this.AssertInternetConnectionIsAvailable(
			        () =>
			        {
			            this.SynchronizeInspection(resultCallback);
			        }
			    );
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Follows object part, object, project and customer; only the customer may be null here. A
		/// customer named X gives the fixed prefix, then " - X". A missing customer or a blank name
		/// gives null, which callers take as no album.
		/// </summary>
		private string GetPictureAlbumNameForInspectionObjectPart(InspectionObjectPart inspectionObjectPart)
		{
			if (inspectionObjectPart.InspectionObject.Project.Customer != null && !string.IsNullOrWhiteSpace(inspectionObjectPart.InspectionObject.Project.Customer.Name))
			{
				return string.Format("TallaZa - {0}", inspectionObjectPart.InspectionObject.Project.Customer.Name);
			}
			else
			{
				return null;
			}
		}

        /// <summary>
        /// Gates network work on the current status. None shows an error and never runs the action.
        /// Cellular shows a yes/no dialog and passes the action along to run on confirmation. Any
        /// other status runs the action at once on the calling thread.
        /// </summary>
        private void AssertInternetConnectionIsAvailable(Action confirmAction)
        {
            // Check if internet is available
            var currentNetworkStatus = this.Presenter.GetCurrentNetworkStatus();

            if (currentNetworkStatus == NetworkStatus.None)
            {
                var title = this.Presenter.Configuration.GetApplicationMessage(Message.RequestInProgress);
                var message = this.Presenter.Configuration.GetApplicationMessage(Message.ThereIsNoInternetConnectionAvailableAtTheMoment);
                this.Presenter.ShowErrorDialog(title, message);
            }
            else if (currentNetworkStatus == NetworkStatus.Cellular)
            {
                var title = this.Presenter.Configuration.GetApplicationMessage(Message.Confirmation);
                var message = this.Presenter.Configuration.GetApplicationMessage(Message.OnlyMobileInternetConnectionIsAvailableAreYouSureYouWantToSynchronizeNow);
                var confirmButtonLabel = this.Presenter.Configuration.GetApplicationMessage(Message.Yes);
                var declineButtonLabel = this.Presenter.Configuration.GetApplicationMessage(Message.No);
                this.Presenter.ShowApprovalConfirmDialog(title, message, declineButtonLabel, confirmButtonLabel, confirmAction);
            }
            else
            {
                confirmAction();
            }
        }

		/// <summary>
		/// Runs every permitted synchronization in a fixed order inside one try: photo and
		/// inspection data, order items, time registrations, then item registrations. The first
		/// failure skips the remaining steps. Each step posts progress text to the wait dialog
		/// through the GUI thread.
		/// </summary>
		private void SynchronizeAll(bool uploadNewData, bool forceCompleteSynchronization)
		{
			// Add a progress modal window
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWaitSynchronizingNow);
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);
			
            this.Presenter.Configuration.ExecuteOnNewThread<object>(state =>
			{
				var success = false;
				var resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.AnErrorOccurred);
				try
				{
                    // Only perform synchronization when the user has photo permission
                    if (SecuritySession.CurrentUser.HasPhotoPermission)
                    {
                        // Only this photo sync receives the uploadNewData and
                        // forceCompleteSynchronization flags.
                        synchronizationLogic.Synchronize(
                            message =>
                            {
                                this.Presenter.ExecuteOnGuiThread<object>(
                                    dummy => { this.Presenter.UpdateWaitDialogText(message); }, null);
                            },
                            uploadNewData,
                            forceCompleteSynchronization);
                    }

                    if (SecuritySession.CurrentUser.HasOrderItemsPermission)
                    {
                        // The order, time and item registration syncs always get
                        // DateTime.MinValue, whatever flags the caller passed.
                        this.itemSynchronizationLogic.Synchronize(
                            message =>
                            {
                                this.Presenter.ExecuteOnGuiThread<object>(
                                    dummy => { this.Presenter.UpdateWaitDialogText(message); }, null);
                            },
                            DateTime.MinValue,
                            false);
                    }

                    if (SecuritySession.CurrentUser.HasTimeRegistrationPermission)
                    {
                        // Dirty registrations and license plates are sent before the download
                        // within this step.
                        this.timeRegistrationLogic.SendDirtyRegistrations();
                        this.timeRegistrationLogic.SendDirtyLicensePlates();
                        this.timeRegistrationSynchronizationLogic.Synchronize(
                            message =>
                            {
                                this.Presenter.ExecuteOnGuiThread<object>(
                                    dummy => { this.Presenter.UpdateWaitDialogText(message); }, null);
                            },
                            DateTime.MinValue,
                            true);
                    }

					if (SecuritySession.CurrentUser.HasItemRegistrationPermission)
					{
						// Confirmed item registrations are sent before the item registration
						// download.
						this.itemRegistrationLogic.SendConfirmedItemRegistrations();
						this.itemRegistrationSynchronizationLogic.Synchronize(
							message =>
							{
								this.Presenter.ExecuteOnGuiThread<object>(
									dummy => { this.Presenter.UpdateWaitDialogText(message); }, null);
							},
							DateTime.MinValue,
							false);
					}
                    success = true;
				}
				catch (SynchronizationException sex)
				{
					// The entity's name message and then the inner message are appended to the
					// generic error text. The result reads: error text, formatted entity message,
					// a blank line, inner message, period.
					Xamarin.Insights.Report(sex);
					success = false;
					var uploadFailedFormat = this.Presenter.Configuration.GetApplicationMessage(Message.UnableToStoreImageUploadFailed);
					if (sex.InspectionEntity != null)
					{
						resultMessage += string.Format(uploadFailedFormat, sex.InspectionEntity.DisplayName);
					}
					if (sex.InnerException != null)
					{
						resultMessage += string.Format("{0}{0}{1}.", Environment.NewLine, sex.InnerException.Message);
					}
				}
				catch (Exception ex)
				{
					Xamarin.Insights.Report(ex);
					success = false;
					// For other exceptions a helper maps the exception to a message key, and its
					// text replaces the generic error entirely.
					var exceptionResultMessage = ExceptionHelper.GetFriendlyErrorMessage(ex);
					resultMessage = this.Presenter.Configuration.GetApplicationMessage(exceptionResultMessage);
				}
                finally
                {
                    this.HideNetworkActivityIndicator();
                    this.Presenter.ExecuteOnGuiThread(
                        (_success) =>
                        {
                            if (!_success)
                            {
                                this.ShowErrorDialog(resultMessage);
                            }
                            else
                            {
                                var title = this.Presenter.Configuration.GetApplicationMessage(Message.Success);
                                var message = this.Presenter.Configuration.GetApplicationMessage(Message.SynchronizationCompletedSuccessfully);
                                this.Presenter.ShowInfoDialog(title, message);
                            }
                            // Runs after success or failure alike, so the badge and menu buttons
                            // show whatever is still pending.
                            this.UpdateNewDataToSynchronizeIcon();
                            this.Presenter.HideWaitDialog();
                        },
                        success);
                }
            }, null);
		}

        /// <summary>
        /// Uploads only the current picture for the last selected object part. When no part is
        /// selected, the result is a failure message without an error dialog. Success hides the
        /// synchronization button but does not call Reset, so the picture stays available for
        /// attaching an inspection.
        /// </summary>
        private void SynchronizeNewInspectionEntityData(Action<bool> resultCallback = null)
        {
            // Add a progress modal window
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWaitSynchronizingNow);
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);
			this.ShowNetworkActivityIndicator();

			this.Presenter.Configuration.ExecuteOnNewThread<object>(state =>
            {
				var success = false;
				// This flow starts from SynchronizationFailed, not AnErrorOccurred, so the
				// exception details are appended to that text.
				var resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.SynchronizationFailed);
				try
                {
					var inspectionObjectPart = this.inspectionEntityLogic.GetLastSelectedInspectionObjectPart();

					if (inspectionObjectPart != null)
					{ 
						synchronizationLogic.SynchronizeInspectionImage(this.currentInspectionImage, inspectionObjectPart);

						success = true;
						resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.SynchronizationCompletedSuccessfully);
					}
					else
					{
						resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.YouCannotAttachAPictureBecauseNoObjectPartHasBeenSelected);
					}
				}
				catch (SynchronizationException sex)
				{
					Xamarin.Insights.Report(sex);
					success = false;
					var uploadFailedFormat = this.Presenter.Configuration.GetApplicationMessage(Message.UnableToStoreImageUploadFailed);
					if (sex.InspectionEntity != null)
					{
						resultMessage += string.Format(uploadFailedFormat, sex.InspectionEntity.DisplayName);
					}
					if (sex.InnerException != null)
					{
						resultMessage += string.Format("{0}{0}{1}.", Environment.NewLine, sex.InnerException.Message);
					}
				}
				catch (Exception ex)
				{
					Xamarin.Insights.Report(ex);
					success = false;
					var exceptionResultMessage = ExceptionHelper.GetFriendlyErrorMessage(ex);
					resultMessage = this.Presenter.Configuration.GetApplicationMessage(exceptionResultMessage);
				}
                finally
                {
                    this.HideNetworkActivityIndicator();
		            this.Presenter.ExecuteOnGuiThread(
							(_success) =>
							{
								this.Presenter.SetSynchronizationMessage(resultMessage);
								if (_success)
								{
									this.Presenter.HideSynchronizationButton();
								}
								this.Presenter.HideWaitDialog();

								if (resultCallback != null)
								{
									resultCallback(_success);
								}
							},
							success);
                }
			}, null);
        }

		/// <summary>
		/// Uploads the current inspection. On success it hides the inspection button and calls
		/// Reset, which ends the picture and inspection cycle. On failure both stay so the upload
		/// can be retried.
		/// </summary>
		private void SynchronizeInspection(Action<bool> resultCallback = null)
		{
			// If there is no current inspection then report it
			if (this.currentInspection == null || this.currentInspectionImage == null)
			{
				this.ShowErrorDialog(Message.YouCannotConfirmAnInspectionBecauseNoObjectOrInspectionHasBeenSelected);
				return;
			}

			// Add a progress modal window
			var progressMessage = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWaitSynchronizingNow);
			var progressTitle = this.Presenter.Configuration.GetApplicationMessage(Message.PleaseWait);
			this.Presenter.ShowWaitDialog(progressTitle, progressMessage);
			this.ShowNetworkActivityIndicator();

			this.Presenter.Configuration.ExecuteOnNewThread<object>(state =>
			{
				var success = false;
				var resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.SynchronizationFailed);
				try
				{
					this.synchronizationLogic.SynchronizeInspection(this.currentInspection);
					success = true;
					resultMessage = this.Presenter.Configuration.GetApplicationMessage(Message.SynchronizationCompletedSuccessfully);
				}
				catch (SynchronizationException sex)
				{
					Xamarin.Insights.Report(sex);
					success = false;
					var uploadFailedFormat = this.Presenter.Configuration.GetApplicationMessage(Message.UnableToStoreImageUploadFailed);
					if (sex.InspectionEntity != null)
					{
						resultMessage += string.Format(uploadFailedFormat, sex.InspectionEntity.DisplayName);
					}
					if (sex.InnerException != null)
					{
						resultMessage += string.Format("{0}{0}{1}.", Environment.NewLine, sex.InnerException.Message);
					}
				}
				catch (Exception ex)
				{
					Xamarin.Insights.Report(ex);
					success = false;
					var exceptionResultMessage = ExceptionHelper.GetFriendlyErrorMessage(ex);
					resultMessage = this.Presenter.Configuration.GetApplicationMessage(exceptionResultMessage);
				}
				finally
				{
					this.HideNetworkActivityIndicator();
					this.Presenter.ExecuteOnGuiThread(
						(_success) =>
						{
							this.Presenter.SetInspectionSynchronizationMessage(resultMessage);
							if (_success)
							{
								this.Presenter.HideInspectionSynchronizationButton();
								this.Reset();
							}
							this.Presenter.HideWaitDialog();

							if (resultCallback != null)
							{
								resultCallback(_success);
							}
						},
						success);
				}
			}, null);
		}

		/// <summary>
		/// Asks only the photo synchronization logic whether local data is pending, toggles the
		/// alert icon, caches the answer in dataToSynchronize and redraws the menu buttons from it.
		/// The flag is also returned to the caller.
		/// </summary>
		private bool UpdateNewDataToSynchronizeIcon()
		{
			var dataToSync = this.synchronizationLogic.CheckDataToSynchronizeAvailable();

			if (dataToSync)
			{
				this.Presenter.ShowItemsToSynchronizeAlertIcon();
				dataToSynchronize = true;
			}
			else
			{
				this.Presenter.HideItemsToSynchronizeAlertIcon();
				dataToSynchronize = false;
			}

			CheckVersionsForShowingMenuItems();
			return dataToSync;
		}

		/// <summary>
		/// Builds the button list in a fixed order: take and select picture, synchronization, order
		/// items, time registration, product information. For a user with order and time
		/// permissions but no photo permission, hasPhotoVersion is false and the list is
		/// synchronization, OrderItems, TimeRegistration. Item registration or product information
		/// alone gives no synchronization button.
		/// </summary>
		private void CheckVersionsForShowingMenuItems()
		{
			var hasPhotoVersion = false;
			var hasOrderVersion = false;
			var hasTimeRegVersion= false;
			var activeButtons = new List<ActiveMenuButton>();

			if (SecuritySession.CurrentUser.HasPhotoPermission)
			{
				hasPhotoVersion = true;
				activeButtons.Add(ActiveMenuButton.TakePicture);
				activeButtons.Add(ActiveMenuButton.SelectPicture);
			}

			if (SecuritySession.CurrentUser.HasPhotoPermission || 
			    SecuritySession.CurrentUser.HasOrderItemsPermission || 
			    SecuritySession.CurrentUser.HasTimeRegistrationPermission)
			{
				activeButtons.Add(this.dataToSynchronize ? ActiveMenuButton.SynchronizationWithBadge : ActiveMenuButton.Synchronization);
			}
			
			if (SecuritySession.CurrentUser.HasOrderItemsPermission)
			{
				hasOrderVersion = true;
				activeButtons.Add(ActiveMenuButton.OrderItems);
			}

			if (SecuritySession.CurrentUser.HasTimeRegistrationPermission)
			{
				hasTimeRegVersion = true;
				activeButtons.Add(ActiveMenuButton.TimeRegistration);
			}

			if (SecuritySession.CurrentUser.HasProductInformationPermission)
			{
				activeButtons.Add(ActiveMenuButton.ProductInformation);
			}

			this.Presenter.ShowMenuButtonsByVersion(hasPhotoVersion, hasOrderVersion, hasTimeRegVersion, activeButtons);
		}

		#endregion
	}
}
