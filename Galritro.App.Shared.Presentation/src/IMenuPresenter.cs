/*
 * The main menu's view: its presenter toggles the inspection, picture-attach and synchronisation
 * controls, shows inspection parts and details, and asks for navigation to the object and
 * inspection selection and the other modules. The type parameters are the platform's picture
 * types, so the shared presenter can have the view save or compress a picture without knowing
 * those types.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Model;

namespace Galritro.App.Shared.Presentation
{
	/// <summary>
	/// The main menu, driven by the <see cref="MenuPresenter{TPicture, TPictureReference}"/>.
	/// </summary>
	public interface IMenuPresenter<TPicture, TPictureReference> : IPresenter
	{
		void SetAgainButtonText(string againText);

		void EnableInspectionOption();

		void DisableInspectionOption();

		/// <summary>
		/// The handler is handed to the view so it can be called back when object selection is
		/// done.
		/// </summary>
		void NavigateToObjectSelection(Action onObjectSelectionCompleteHandler);

		void NavigateToInspectionSelection(Inspection currentInspection);

		void AnotherPicture(int lastActionTaken);

		void ShowInspectionObjectPart(InspectionObjectPart inspectionObjectPart);

		void EnableAttachPictureToObjectButton();

		void DisableAttachPictureToObjectButton();

		void ShowInspectionDetails(string score, Inspection inspection);

		/// <summary>
		/// The score and text lines travel with the picture reference and album name, so the view
		/// gets everything it saves in one call.
		/// </summary>
		void SaveImageToAlbum(TPictureReference pictureReference, string albumName, string score, string[] textLines);

		/// <summary>
		/// Returns the picture's bytes at the given compression factor; the encoding is up to the
		/// implementing view.
		/// </summary>
		byte[] GetBinaryImageData(TPicture picture, float compressionFactor);

		void NavigateToMenu();

		void ShowSynchronizationButton();

		void HideSynchronizationButton();

		void SetSynchronizationMessage(string message);

		void ShowInspectionSynchronizationButton();

		void HideInspectionSynchronizationButton();

		void SetInspectionSynchronizationMessage(string message);

		void NavigateToProductInformation();

		void NavigateToOpenOrders();

		void NavigateToNewOrder();

		void NavigateToTimeRegistration();

		void ShowItemsToSynchronizeAlertIcon();

		void HideItemsToSynchronizeAlertIcon();

		/// <summary>
		/// The version flags and the list of active buttons are passed together, so the view
		/// decides in one call which module buttons to show.
		/// </summary>
		void ShowMenuButtonsByVersion(bool hasPhotoVersion, bool hasOrderVersion, bool hasTimeRegistrationVersion, List<ActiveMenuButton> activeMenuButtons);
	}
}
