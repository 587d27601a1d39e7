/*
 * Supplies the app's paths, stored user settings, device id, messages, background work and image
 * files as overrides of BaseAppConfiguration, through one shared instance. Every path derives from
 * LocalDataPath, which is worked out again and its folder created on each read. Each user setting
 * reads and writes its own key in one private shared preferences file, and every write is
 * committed at once. The device id is made on first read and kept in the same file, and images are
 * .jpg files named by a new Guid and addressed by their full path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.App;
using Android.Content;
using Galritro.App.Shared.Utility;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The app's configuration: data folder, databases, the last logged in user (kept in the shared preferences)
	/// and the Dutch application messages. It needs no activity, so presenters can use it before any screen exists.
	/// </summary>
	public class AppConfiguration : BaseAppConfiguration
	{
		/// <summary>
		/// The environment variable that names the data folder; without it the data lives in a folder under the user's home.
		/// </summary>
		public const string DataFolderVariable = "GALRITRO_DATA";

		/// <summary>
		/// Entries holding {0} and {1} are format strings for callers to fill; for example "Klant
		/// {0} van {1} versturen..." with 2 and 5 gives "Klant 2 van 5 versturen...".
		/// </summary>
		private static readonly Dictionary<Message, string> messages = new Dictionary<Message, string>
		{
			{ Message.ActionSave, "Opslaan" },
			{ Message.AnErrorOccurred, "Er is een fout opgetreden. " },
			{ Message.ApplicationFriendlyError, "Fout" },
			{ Message.ApplicationMessageUnknownError, "Er is een onbekende fout opgetreden." },
			{ Message.BadUsernamePassword, "De gebruikersnaam of het wachtwoord is onjuist." },
			{ Message.CertificateFailure, "Het certificaat van de server kon niet worden gecontroleerd." },
			{ Message.CheckIfNewDataIsAvailable, "Controleren of er nieuwe gegevens zijn..." },
			{ Message.Confirmation, "Bevestiging" },
			{ Message.ConnectFailure, "Er kon geen verbinding met de server worden gemaakt." },
			{ Message.ErrorSynchronizationIncompleteException, "De synchronisatie is niet volledig uitgevoerd." },
			{ Message.ExceptionLocalStorageError, "De gegevens konden niet op het toestel worden opgeslagen." },
			{ Message.GeneralError, "Er is een algemene fout opgetreden." },
			{ Message.InspectionNavigateBack, "Terug zonder keuze" },
			{ Message.InternetNotAvailable, "Er is geen internetverbinding beschikbaar." },
			{ Message.Login, "Bezig met inloggen..." },
			{ Message.NetworkTalking, "Verbinding maken" },
			{ Message.No, "Nee" },
			{ Message.NoNetworkConnection_Message, "Er is geen netwerkverbinding. Probeer het later nog eens." },
			{ Message.NoNetworkConnection_Title, "Geen netwerkverbinding" },
			{ Message.NoRecommendationAvailable, "Geen advies beschikbaar" },
			{ Message.NoWifiConnection_BtnCancel, "Annuleren" },
			{ Message.NoWifiConnection_BtnConfirm, "Doorgaan" },
			{ Message.NoWifiConnection_Message, "Er is geen wifi-verbinding. Wilt u doorgaan via mobiel internet?" },
			{ Message.NoWifiConnection_Title, "Geen wifi" },
			{ Message.OnlyMobileInternetConnectionIsAvailableAreYouSureYouWantToSynchronizeNow, "Er is alleen een mobiele internetverbinding beschikbaar. Weet u zeker dat u nu wilt synchroniseren?" },
			{ Message.OrderLoading, "Bestelling laden..." },
			{ Message.PleaseWait, "Even geduld" },
			{ Message.PleaseWaitSavingNow, "Bezig met opslaan..." },
			{ Message.PleaseWaitSynchronizingNow, "Bezig met synchroniseren..." },
			{ Message.RequestInProgress, "Verzoek in behandeling" },
			{ Message.SaveRegistrationProgressMessage, "Registratie opslaan..." },
			{ Message.SaveRegistrationSuccessMessage, "De registratie is opgeslagen." },
			{ Message.Saving, "Opslaan..." },
			{ Message.ServerNotAvailable, "De server is niet bereikbaar." },
			{ Message.StartDataSynchronize, "Synchronisatie starten..." },
			{ Message.Success, "Gelukt" },
			{ Message.SynchronizationCompletedSuccessfully, "De synchronisatie is geslaagd." },
			{ Message.SynchronizationFailed, "De synchronisatie is mislukt. " },
			{ Message.SynchronizationMessageRefreshingCalculationTree, "Calculaties bijwerken..." },
			{ Message.SynchronizationMessageRefreshingCoreData, "Basisgegevens bijwerken..." },
			{ Message.SynchronizationMessageRefreshingInspectionMatrix, "Inspectiematrix bijwerken..." },
			{ Message.SynchronizationMessageRetrievingSynchronizationData, "Synchronisatiegegevens ophalen..." },
			{ Message.SynchronizationMessageSubmittingCause, "Oorzaak {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSubmittingCustomer, "Klant {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSubmittingInspectionObject, "Object {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSubmittingInspectionObjectPart, "Objectdeel {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSubmittingInspections, "Inspectie {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSubmittingPictures, "Foto {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSubmittingProject, "Project {0} van {1} versturen..." },
			{ Message.SynchronizationMessageSynchronizingDataLocally, "Gegevens op het toestel bijwerken..." },
			{ Message.SynchronizationProgressBusyImportingData, "Bezig met importeren van gegevens..." },
			{ Message.SynchronizationProgressBusyRetrievingDatabase, "Bezig met ophalen van de gegevens..." },
			{ Message.SynchronizationProgressBusyUploadingCustomerFormat, "Bezig met versturen van klant {0} van {1}..." },
			{ Message.SynchronizationProgressBusyUploadingInspectionObjectFormat, "Bezig met versturen van object {0} van {1}..." },
			{ Message.SynchronizationProgressBusyUploadingProjectFormat, "Bezig met versturen van project {0} van {1}..." },
			{ Message.SynchronizeOrderItems, "Artikelen synchroniseren..." },
			{ Message.SystemError, "Er is een systeemfout opgetreden." },
			{ Message.TextSavingRegistration, "Registratie opslaan..." },
			{ Message.TextSendingItems, "Artikelen versturen..." },
			{ Message.TextSendingMaterials, "Materialen versturen..." },
			{ Message.TextSendingRegistration, "Registratie versturen" },
			{ Message.TextUnexpectedErrorHasOccurred, "Er is een onverwachte fout opgetreden." },
			{ Message.TheImageHasBeenSavedSuccessfully, "De foto is opgeslagen." },
			{ Message.TheInspectionHasBeenSavedSuccessfully, "De inspectie is opgeslagen." },
			{ Message.ThereIsNoInternetConnectionAvailableAtTheMoment, "Er is op dit moment geen internetverbinding beschikbaar." },
			{ Message.TimeRegistrationProjectEntity_InvalidFields, "Niet alle verplichte velden zijn ingevuld." },
			{ Message.TimeRegistrationProjectEntity_StorageError, "Het opslaan is mislukt." },
			{ Message.UnableToStoreImageUploadFailed, "Het versturen van {0} is mislukt." },
			{ Message.WaitingForServerTitle, "Wachten op de server" },
			{ Message.Yes, "Ja" },
			{ Message.YouCannotAttachAPictureBecauseNoObjectPartHasBeenSelected, "U kunt geen foto koppelen, want er is geen objectdeel geselecteerd." },
			{ Message.YouCannotConfirmAnInspectionBecauseNoObjectOrInspectionHasBeenSelected, "U kunt geen inspectie bevestigen, want er is geen object of inspectie geselecteerd." }
		};

		/// <summary>
		/// Private, so Instance is the only object of this type.
		/// </summary>
		private AppConfiguration()
		{
		}

		/// <summary>
		/// Created when the type is initialised and shared by all callers.
		/// </summary>
		public static AppConfiguration Instance { get; } = new AppConfiguration();

		#region Paths

		public override string LocalDataPath
		{
			get
			{
				// Example: with the variable unset, the folder is Galritro under the Personal
				// special folder; with the variable set to a path, that path is used as it stands.
				string folder = Environment.GetEnvironmentVariable(DataFolderVariable);

				if (string.IsNullOrEmpty(folder))
				{
					folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Galritro");
				}

				// CreateDirectory leaves an existing folder alone, so every read hands back a
				// folder that exists.
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		public override string DatabasePath
		{
			// The three databases sit side by side in the data folder and move with it when the
			// variable changes.
			get { return Path.Combine(LocalDataPath, "Galritro.s3db"); }
		}

		public override string TimeRegistrationDatabasePath
		{
			get { return Path.Combine(LocalDataPath, "GalritroTimeRegistration.s3db"); }
		}

		public override string OrderDatabasePath
		{
			get { return Path.Combine(LocalDataPath, "GalritroOrder.s3db"); }
		}

		#endregion

		#region Last logged in user

		public override string LastLoggedInDomain
		{
			// Null when nothing is stored yet, because GetString asks for a null default.
			get { return GetString(Constants.PreferencesDomain); }
			set { PutString(Constants.PreferencesDomain, value); }
		}

		public override string LastLoggedInUser
		{
			get { return GetString(Constants.PreferencesUsername); }
			set { PutString(Constants.PreferencesUsername, value); }
		}

		public override string LastLoggedInPassword
		{
			get { return GetString(Constants.PreferencesPassword); }
			set { PutString(Constants.PreferencesPassword, value); }
		}

		public override string LastLoggedInFullName
		{
			get { return GetString(Constants.PreferencesFullname); }
			set { PutString(Constants.PreferencesFullname, value); }
		}

		public override bool LastUserHasPhotoPermission
		{
			// The permission flags read false until they are first stored.
			get { return GetBoolean(Constants.PreferencesPhotoPermission); }
			set { PutBoolean(Constants.PreferencesPhotoPermission, value); }
		}

		public override bool LastUserHasInspectionPermission
		{
			get { return GetBoolean(Constants.PreferencesInspectionPermission); }
			set { PutBoolean(Constants.PreferencesInspectionPermission, value); }
		}

		public override bool LastUserHasTimeRegistrationPermission
		{
			get { return GetBoolean(Constants.PreferencesTimeRegistrationPermission); }
			set { PutBoolean(Constants.PreferencesTimeRegistrationPermission, value); }
		}

		public override bool LastUserHasItemRegistrationPermission
		{
			get { return GetBoolean(Constants.PreferencesItemRegistrationPermission); }
			set { PutBoolean(Constants.PreferencesItemRegistrationPermission, value); }
		}

		public override bool LastUserHasOrderItemsPermission
		{
			get { return GetBoolean(Constants.PreferencesOrderItemsPermission); }
			set { PutBoolean(Constants.PreferencesOrderItemsPermission, value); }
		}

		public override bool LastUserHasProductInformationPermission
		{
			get { return GetBoolean(Constants.PreferencesProductInformationPermission); }
			set { PutBoolean(Constants.PreferencesProductInformationPermission, value); }
		}

		/// <summary>
		/// Users of the Paintsys domain work without project types (the service gives their projects a fixed one).
		/// </summary>
		public bool IsPaintsysUser()
		{
			// Matches the text anywhere in the domain, ignoring case; a null domain counts as no
			// match.
			string domain = LastLoggedInDomain;
			return domain != null && domain.ToLower().Contains("paintsys");
		}

		#endregion

		#region Device

		public override string UniqueDeviceIdentifier
		{
			get
			{
				string identifier = GetString(Constants.PreferencesDeviceIdentifier);

				// A missing or empty id is replaced by a new Guid and stored, so later reads
				// return that same value.
				if (string.IsNullOrEmpty(identifier))
				{
					identifier = Guid.NewGuid().ToString();
					PutString(Constants.PreferencesDeviceIdentifier, identifier);
				}

				return identifier;
			}
		}

		public override string GetApplicationMessage(Message message)
		{
			// The indexer throws KeyNotFoundException for a message that has no entry in the
			// table.
			return messages[message];
		}

		public override void ExecuteOnNewThread<T>(Action<T> action, T state)
		{
			// The work item's own state argument is ignored; the lambda captures action and state
			// and runs them on a pool thread, so the action must not touch views directly.
			ThreadPool.QueueUserWorkItem((dummy) => action(state));
		}

		/// <summary>
		/// Left empty, so calls from the shared code have no effect here.
		/// </summary>
		public override void ShowNetworkActivityIndicator()
		{
		}

		public override void HideNetworkActivityIndicator()
		{
		}

		#endregion

		#region Inspection images

		public override string SaveInspectionImage(byte[] pictureData)
		{
			// Images go to an Images folder under the data folder, created if missing.
			string folder = Path.Combine(LocalDataPath, "Images");
			Directory.CreateDirectory(folder);

			// A new Guid per file keeps names distinct, so a save does not overwrite an earlier
			// image; the returned full path is what later reads and deletes take.
			string path = Path.Combine(folder, Guid.NewGuid() + ".jpg");
			File.WriteAllBytes(path, pictureData);
			return path;
		}

		public override byte[] GetInspectionImageData(string path)
		{
			return File.ReadAllBytes(path);
		}

		public override void DeleteInspectionImage(string path)
		{
			// Deleting a path that no longer exists does nothing instead of failing.
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		#endregion

		#region Private Methods

		private ISharedPreferences Preferences
		{
			// Fetched on each access; all keys share the one file named by
			// Constants.PreferencesFile, private to the app.
			get { return Application.Context.GetSharedPreferences(Constants.PreferencesFile, FileCreationMode.Private); }
		}

		private string GetString(string key)
		{
			return Preferences.GetString(key, null);
		}

		private void PutString(string key, string value)
		{
			// Commit writes synchronously, so the value is stored before the setter returns.
			Preferences.Edit().PutString(key, value).Commit();
		}

		private bool GetBoolean(string key)
		{
			// False when the key is absent.
			return Preferences.GetBoolean(key, false);
		}

		private void PutBoolean(string key, bool value)
		{
			Preferences.Edit().PutBoolean(key, value).Commit();
		}

		#endregion
	}
}
