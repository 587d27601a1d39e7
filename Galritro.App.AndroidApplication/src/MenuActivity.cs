/*
 * Runs the main menu screen of the Android app and acts as the view for a shared MenuPresenter,
 * which it creates in OnCreate and publishes through ActivityTracker. Menu buttons start a photo
 * flow (camera or gallery), synchronization, ordering, product information and time registration.
 * The photo and inspection flows run through six tab fragments that are added into one container
 * over the menu. Camera state, the picture path, the sync flag, overlay visibility and the "again"
 * text are kept across recreation both in the saved-state bundle and in a MyStateSaver object.
 * OnResume must run before any presenter callback, because it creates the fragments that those
 * callbacks use.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Galritro.App.Shared.Presentation;
using Android.Widget;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Graphics;
using System.Linq;
using Android.Provider;
using Android.Views.Animations;
using Galritro.App.Shared.Model;
using Android.Content;
using Android.Database;
using Android.Net;
using Java.IO;
using Android.Runtime;

using System.IO;

using SupportFragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using SupportFragmentManager = Android.Support.V4.App.FragmentManager;
using Paint = Android.Graphics.Paint;

using Xamarin;

namespace Galritro.App.AndroidApplication
{
    [Activity (Label = "", ScreenOrientation=ScreenOrientation.Portrait)]
    public class MenuActivity : BaseFragmentActivity, IMenuPresenter<Bitmap, string>
    {
        /// <summary>
        /// Upper bound in pixels for both width and height when pictures are shrunk in
        /// GetBinaryImageData.
        /// </summary>
        private const int MaximumImageDimension = 800;

        /// <summary>
        /// Holds a wrapper around the handler given to NavigateToObjectSelection.
        /// </summary>
        private Action viewWillAppearHandler;
        /// <summary>
        /// Picture folder set by CreateDirectoryForPictures; GoToCamera creates the new photo file
        /// inside it.
        /// </summary>
        Java.IO.File dir;
        /// <summary>
        /// True while the pending activity result comes from the camera and false for the gallery
        /// chooser; OnActivityResult branches on it.
        /// </summary>
        private bool CameraUsed = false;
        private string _filePath = null;
        /// <summary>
        /// Becomes true on the first OnResume, so the "synchronisation" intent extra is honoured
        /// only once per activity instance and its saved state.
        /// </summary>
        private bool Synchronized;
        private bool synchronization = false;
        private Button btnTakePicture, btnSelectPicture, btnSynchronize, btnOrder, btnTimeRegistration;
        private GridView menuButtonsGrid;
        /// <summary>
        /// Mirrors whether the sync button currently shows its alert icon.
        /// </summary>
        private bool dataToSynchronize;

        const String cameraUsedKey = "cameraUsed";
        const String filePathKey = "filePath";
        const String synchronizedKey = "synchronized";
        const String overlayVisibleKey = "overlayVisible";

        public string FilePath
        {
            get { return _filePath; }
        }

        public string AgainButtonText { get; private set; }

        public MenuPresenter<global::Android.Graphics.Bitmap, string> MenuPresenter { get; private set; }

        public InspectionActivity InspectionActivity { get; set; }

        public Galritro.App.Shared.Model.Inspection CurrentInspection { get; set; }

        private Java.IO.File _file;
        /// <summary>
        /// Lazily builds the Java file from _filePath, so a path restored from the bundle becomes a
        /// file object on first access. The setter keeps _filePath in step, and a null file clears
        /// the path.
        /// </summary>
        private Java.IO.File File
        {
            get
            {
                if (_file == null)
                {
                    if (_filePath == null)
                    {
                        return null;
                    }
                    _file = new Java.IO.File(_filePath);
                }

                return _file;
            }
            set
            {
                _file = value;
                _filePath = _file != null ? _file.AbsolutePath : null;
            }
        }

        public Button ButtonToOverlay { get; set; }

        private RelativeLayout Overlay { get; set; }

        private bool _overlayVisible;
        /// <summary>
        /// The setter also shows or hides the footer overlay, but only once Overlay has been found
        /// in OnResume; before that just the flag is stored.
        /// </summary>
        public bool OverlayVisible
        {
            get
            {
                return _overlayVisible;
            }
            set
            {
                _overlayVisible = value;

                if (Overlay != null)
                {
                    Overlay.Visibility = _overlayVisible ? ViewStates.Visible : ViewStates.Gone;
                }
            }
        }

        public TabFragment1 TabFragment1 { get; set; }

        public TabFragment2 TabFragment2 { get; set; }

        public TabFragment3 TabFragment3 { get; set; }

        public TabFragment4 TabFragment4 { get; set; }

        public TabFragment5 TabFragment5 { get; set; }

        public TabFragment6 TabFragment6 { get; set; }

        /// <summary>
        /// Only a flag; enabling or disabling here does not touch any button view.
        /// </summary>
        public bool MenuButtonsEnabled { get; private set; }

        #region Activity Life Cycle Handling

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // Initialize Xamarin Insights only once (Activity Life Cycle can trigger multiples initializations)
            if (bundle == null && !Insights.IsInitialized)
            {
                Insights.Initialize("YOUR_INSIGHTS_API_KEY", ApplicationContext);
                Insights.DisableCollection = false;
                Insights.DisableDataTransmission = false;
                Insights.DisableExceptionCatching = false;
            }

			// Restores the values written by OnSaveInstanceState. OverlayVisible is set before
			// Overlay exists, so only the flag is stored here.
			if (bundle != null) {            
				CameraUsed = bundle.GetBoolean (cameraUsedKey);
				_filePath = bundle.GetString (filePathKey);
				Synchronized = bundle.GetBoolean (synchronizedKey);
                OverlayVisible = bundle.GetBoolean (overlayVisibleKey);
				AgainButtonText = bundle.GetString("AgainButtonText");
			}

            // Created before the layout is set, so the presenter exists before any view callback
            // can reach this activity; other activities get it through ActivityTracker.
            MenuPresenter = new MenuPresenter<Bitmap, string>(this);
            ActivityTracker.MenuPresenter = MenuPresenter;

            SetContentView(Resource.Layout.MenuActivity);

            menuButtonsGrid = FindViewById<GridView>(Resource.Id.menuButtonsGrid);

            btnTakePicture = FindViewById<Button>(Resource.Id.btnTakePicture);
            btnSelectPicture = FindViewById<Button>(Resource.Id.btnSelectPicture);
            btnSynchronize = FindViewById<Button>(Resource.Id.btnSynchronize);
            btnOrder = FindViewById<Button>(Resource.Id.btnOrder);
            btnTimeRegistration = FindViewById<Button>(Resource.Id.btnTimeRegistration);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The first resume reads the extra, defaulting to true, and passes it to the
            // presenter; every later resume passes false so synchronization is not triggered
            // again.
            if (Synchronized == false)
            {
                // bepalen of er gesynchroniseerd moet worden
                this.synchronization = Intent.GetBooleanExtra("synchronisation", true);
                this.Synchronized = true;
            }
            else
            {
                this.synchronization = false;
            }

            // Each fragment is created once and its events are subscribed only on creation, so
            // repeated resumes do not attach the handlers twice.
            if (TabFragment1 == null)
            {
                TabFragment1 = new TabFragment1();
            }

            if (TabFragment2 == null)
            {
                TabFragment2 = new TabFragment2();
                TabFragment2.OnAttachPicture += vwInspectionFlow_OnAttachPicture;
            }

            if (TabFragment3 == null)
            {
                TabFragment3 = new TabFragment3();
                TabFragment3.OnSkipSynchronization += vwInspectionFlow_OnSkipSynchronization;
                TabFragment3.OnSynchronize += vwInspectionFlow_OnSynchronize;
                TabFragment3.OnAgain += vwInspectionFlow_OnAgain;
            }

            if (TabFragment4 == null)
            {
                TabFragment4 = new TabFragment4();
            }

            if (TabFragment5 == null)
            {
                TabFragment5 = new TabFragment5();
                TabFragment5.OnAttachInspection += vwInspectionFlow_OnAttachInspection;
            }

            if (TabFragment6 == null)
            {
                TabFragment6 = new TabFragment6();
                TabFragment6.OnSynchronizeInspection += vwInspectionFlow_OnSynchronizeInspection;
                TabFragment6.OnAgainInspection += vwInspectionFlow_OnAgainInspection;
            }

            // Restore InstanceState
            var myStateInfo = LastCustomNonConfigurationInstance as MyStateSaver;
            // After a configuration change the retained MyStateSaver overrides the picture file
            // and the sync flag; its other properties are not read here.
            if (myStateInfo != null)
            {
                File = myStateInfo.File;
                Synchronized = myStateInfo.Synchronized;
            }

            // The overlay view is looked up once. Its initial hidden state is Invisible here,
            // while the OverlayVisible setter uses Gone.
            if (Overlay == null)
            {
                Overlay = FindViewById<RelativeLayout>(Resource.Id.Footer);
                Overlay.Visibility = OverlayVisible ? ViewStates.Visible : ViewStates.Invisible;
            }

            // The presenter is initialised on every resume, with the sync decision made above.
            MenuPresenter.Initialize(synchronization);

            MenuPresenter.RefreshInspectionObjectPart();

            // When another screen left a completed inspection in ActivityTracker, it is handed to
            // the presenter as if it had just been selected.
            if (ActivityTracker.Inspection != null && ActivityTracker.InspectionCompleted)
            {
                this.CurrentInspection = ActivityTracker.Inspection;

                InspectionActivity_InspectionSelected(this.CurrentInspection);
            }
        }

        protected override void OnSaveInstanceState(global::Android.OS.Bundle outState)
        {
            global::System.Console.WriteLine("OnSaveInstanceState()");

            base.OnSaveInstanceState(outState);
            // The same five values are read back in OnCreate and OnRestoreInstanceState, so keys
            // added here must be read there as well.
            if (outState == null)
            {
                return;
            }
            outState.PutBoolean(cameraUsedKey, CameraUsed);
            outState.PutString(filePathKey, _filePath);
            outState.PutBoolean(synchronizedKey, Synchronized);
            outState.PutBoolean(overlayVisibleKey, OverlayVisible);
            outState.PutString("AgainButtonText", AgainButtonText);
        }

        protected override void OnRestoreInstanceState(global::Android.OS.Bundle savedInstanceState)
        {
            global::System.Console.WriteLine("OnRestoreInstanceState()");

            base.OnRestoreInstanceState(savedInstanceState);
            if (savedInstanceState == null)
            {
                return;
            }
            // Repeats the restore done in OnCreate; OnRestoreInstanceState runs after OnCreate, so
            // these values win.
            CameraUsed = savedInstanceState.GetBoolean(cameraUsedKey);
            _filePath = savedInstanceState.GetString(filePathKey);
            Synchronized = savedInstanceState.GetBoolean(synchronizedKey);
            OverlayVisible = savedInstanceState.GetBoolean(overlayVisibleKey);
            AgainButtonText = savedInstanceState.GetString("AgainButtonText");
        }

        protected override void OnStop()
        {
            global::System.Console.WriteLine("OnStop()");

            base.OnStop();
        }

        protected override void OnStart()
        {
            global::System.Console.WriteLine("OnStart()");

            base.OnStart();
        }

        protected override void OnPause()
        {
            global::System.Console.WriteLine("OnPause()");

            base.OnPause();
        }

        protected override void OnDestroy()
        {
            global::System.Console.WriteLine("OnDestroy()");

            base.OnDestroy();
        }

        //// link menu xml file which defines the menu items
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Adds the action bar items; returning true makes the menu show.
            MenuInflater.Inflate(Resource.Menu.ActionBarFragment, menu);
            return true;
        }

        /// <summary>
        /// Handles click events on the action bar items
        /// </summary>
        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            // Only the logout item is handled, but every item returns true and is treated as
            // consumed.
            if (item.ItemId == Resource.Id.ab_logout)
                SecurityFacade.Logout(Configuration);

            return true;
        }

        // Called when the activity is re-initialized after a configuration change
        public override Java.Lang.Object OnRetainCustomNonConfigurationInstance()
        {
            base.OnRetainCustomNonConfigurationInstance();

            // Returned to the framework and read back through LastCustomNonConfigurationInstance
            // in OnResume.
            return new MyStateSaver
            {
                File = File,
                Synchronized = Synchronized,
                TabFragment2 = TabFragment2
            };
        }

        /// <summary>
        /// Camera and gallery both use request code 0 and the code is not checked; CameraUsed alone
        /// tells the two results apart. Results other than Ok are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                if (CameraUsed)
                {
                    // The photo was written by the camera app to File, so only a media-scan
                    // broadcast is sent for it.
                    var mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                    global::Android.Net.Uri contentUri = global::Android.Net.Uri.FromFile(File);
                    mediaScanIntent.SetData(contentUri);
                    SendBroadcast(mediaScanIntent);
                }
                else
                {
                    // For a gallery pick the content URI is turned into a file path; if no path
                    // can be found, the flow stops without opening any fragment.
                    string path = GetRealPathFromURI(data.Data);
                    if (string.IsNullOrEmpty(path))
                    {
                        return;
                    }

                    File = new Java.IO.File(path);
                }


                //navigate to fragment 1
                if (TabFragment1 == null)
                {
                    TabFragment1 = new TabFragment1();
                }
                // Puts TabFragment1 over the menu on the back stack, so the Back handling in
                // OnKeyDown can later remove it. The presenter is then reset for the new picture.
                global::Android.App.FragmentTransaction trans = this.FragmentManager.BeginTransaction();

                trans.Add(Resource.Id.fragment_container, TabFragment1);
                trans.AddToBackStack(null);
                trans.Commit();

                MenuPresenter.Reset();
            }
        }

        #endregion

        #region Navigation Buttons Setup

        /// <summary>
        /// Back is taken over only while a fragment fills the container and the back stack has
        /// entries; everything else goes to the base class.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            global::Android.App.Fragment frag = FragmentManager.FindFragmentById(Resource.Id.fragment_container);
            if (frag != null)
            {
                if (keyCode == Keycode.Back)
                {
                    if (FragmentManager.BackStackEntryCount >= 1)
                    {
                        // Slidingpanel op onzichtbaar zetten, menulijn onderin weer visible maken en knoppen weer enablen
                        OverlayVisible = false;

                        EnableMenuButtons();

                        //Remove current fragment and navigate to the last fragment
                        global::Android.App.FragmentTransaction ft = FragmentManager.BeginTransaction();
                        ft.Remove(frag);
                        // A null name with Inclusive pops every back stack entry, so Back always
                        // returns straight to the menu rather than to an earlier fragment.
                        FragmentManager.PopBackStack(null, global::Android.App.PopBackStackFlags.Inclusive);
                        ft.Commit();

                        OverlayVisible = false;

                        // De menu buttons weer enablen
                        EnableMenuButtons();

                        return true;

                    }
                }
            }

            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Sends the user to the home screen instead of finishing, so the menu activity and its
        /// presenter stay alive.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent i = new Intent(Intent.ActionMain);
            i.AddCategory(Intent.CategoryHome);
            i.SetFlags(ActivityFlags.NewTask);
            StartActivity(i);
        }

        public void EnableMenuButtons()
        {
            MenuButtonsEnabled = true;
        }

        public void DisableMenuButtons()
        {
            MenuButtonsEnabled = false;
        }

        #endregion

        #region Fragment Handling

        /// <summary>
        /// Replaces TabFragment6 with a new instance and subscribes its events, just as OnResume
        /// does on first creation.
        /// </summary>
        public void InitTabFragment6()
        {
            TabFragment6 = new TabFragment6();
            TabFragment6.OnSynchronizeInspection += vwInspectionFlow_OnSynchronizeInspection;
            TabFragment6.OnAgainInspection += vwInspectionFlow_OnAgainInspection;
        }

        #endregion

        #region MenuView User Interaction handling

        /// <summary>
        /// Picture buttons do nothing while a flow fragment is visible. The camera path records the
        /// action, makes sure the picture folder exists, and then launches the camera, in that
        /// order, because GoToCamera needs the folder.
        /// </summary>
        public void HandleTakePictureClicked(object sender, EventArgs e)
        {
            if (!this.IsTabFragmentActive() && this.IsThereAnAppToTakePictures())
            {

                MenuPresenter.SetActionToTakePicture();

                this.CreateDirectoryForPictures();

                GoToCamera();
            }
        }

        /// <summary>
        /// Clears CameraUsed before starting the chooser, so OnActivityResult treats the result as
        /// a gallery pick.
        /// </summary>
        public void HandleSelectPictureClicked(object sender, EventArgs e)
        {
            if (!this.IsTabFragmentActive())
            {
                MenuPresenter.SetActionToChoosePicture();
                CameraUsed = false;
                var intent = new Intent();
                intent.SetType("image/*");
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(Intent.CreateChooser(intent, "Kies foto"), 0);
            }
        }

        public void SynchronizeClicked(object sender, EventArgs e)
        {
            MenuPresenter.Synchronize();
        }

        public void OrderClicked(object sender, EventArgs e)
        {
            MenuPresenter.StartOrderItems(null, false);
        }

        public void ProductInformationClicked(object sender, EventArgs e)
        {
            MenuPresenter.StartOrderItems(null, true);
        }



        /// <summary>
        /// A null inspection is ignored.
        /// </summary>
        public void InspectionActivity_InspectionSelected(Galritro.App.Shared.Model.Inspection inspection)
        {
            if (inspection != null)
            {
                MenuPresenter.InspectionDataSelected(inspection);
            }
        }

        public void HandleTimeRegistrationClicked(object sender, EventArgs e)
        {
            MenuPresenter.StartTimeRegistration(null);

        }

        /// <summary>
        /// Both methods set the flag on all six fragments and need OnResume to have created them
        /// first, or they throw a null reference error.
        /// </summary>
        public void EnableInspectionOption()
        {
            this.TabFragment1.HasInspectionRights = true;
            this.TabFragment2.HasInspectionRights = true;
            this.TabFragment3.HasInspectionRights = true;
            this.TabFragment4.HasInspectionRights = true;
            this.TabFragment5.HasInspectionRights = true;
            this.TabFragment6.HasInspectionRights = true;
        }

        public void DisableInspectionOption()
        {
            this.TabFragment1.HasInspectionRights = false;
            this.TabFragment2.HasInspectionRights = false;
            this.TabFragment3.HasInspectionRights = false;
            this.TabFragment4.HasInspectionRights = false;
            this.TabFragment5.HasInspectionRights = false;
            this.TabFragment6.HasInspectionRights = false;
        }

        /// <summary>
        /// Enables the "Verder" button in TabFragment2 when that fragment is added
        /// </summary>
        public void EnableAttachPictureToObjectButton()
        {
            // This and the following view commands act only while their fragment is attached, so
            // presenter calls made while it is off screen are dropped.
            if (this.TabFragment2.IsAdded)
            {
                this.TabFragment2.SetButtonVerderEnabled(true);
            }
        }

        public void DisableAttachPictureToObjectButton()
        {
            if (this.TabFragment2.IsAdded)
            {
                this.TabFragment2.SetButtonVerderEnabled(false);
            }
        }

        public void ShowSynchronizationButton()
        {
            if (this.TabFragment3.IsAdded)
            {
                this.TabFragment3.SetButtonSynchVisible(true);
            }
        }

        public void HideSynchronizationButton()
        {
            if (this.TabFragment3.IsAdded)
            {
                this.TabFragment3.SetButtonSynchVisible(false);
            }
        }

        public void ShowInspectionSynchronizationButton()
        {
            if (this.TabFragment6.IsAdded)
            {
                this.TabFragment6.SetButtonSynchVisible(true);
            }
        }

        public void HideInspectionSynchronizationButton()
        {
            if (this.TabFragment6.IsAdded)
            {
                this.TabFragment6.SetButtonSynchVisible(false);
            }
        }

        /// <summary>
        /// Shows the synchronization message
        /// </summary>
        /// <param name="message"></param>
        public void SetSynchronizationMessage(string message)
        {
            if (this.TabFragment3.IsAdded)
            {
                this.TabFragment3.SetSyncText(message);
            }
        }

        /// <summary>
        /// Shows the inspection synchronization message
        /// </summary>
        /// <param name="message"></param>
        public void SetInspectionSynchronizationMessage(string message)
        {
            if (this.TabFragment6.IsAdded)
            {
                this.TabFragment6.SetSyncText(message);
            }
        }

        public void ShowInspectionObjectPart(InspectionObjectPart inspectionObjectPart)
        {
            if (this.TabFragment2.IsAdded)
            {
                this.TabFragment2.ShowObjectPath(inspectionObjectPart);
            }
        }

        #endregion

        #region Inspection

        #region Presenter Cmds

        /// <summary>
        /// Does not wait for a result; the wrapper around the handler is kept in
        /// viewWillAppearHandler and skips a null handler.
        /// </summary>
        public void NavigateToObjectSelection(Action onObjectSelectionCompleteHandler)
        {
            viewWillAppearHandler = () =>
            {
                if (onObjectSelectionCompleteHandler != null)
                {
                    onObjectSelectionCompleteHandler.Invoke();
                }
            };

            Intent objectSelection = new Intent(this, typeof(ObjectSelectionActivity));
            StartActivity(objectSelection);
        }

        /// <summary>
        /// The inspection is also stored in ActivityTracker, which OnResume checks when the user
        /// returns here.
        /// </summary>
        public void NavigateToInspectionSelection(Galritro.App.Shared.Model.Inspection currentInspection)
        {
            CurrentInspection = currentInspection;

            ActivityTracker.Inspection = currentInspection;

            Intent inspectionSelection = new Intent(this, typeof(InspectionActivity));
            StartActivity(inspectionSelection);
        }

        public void ShowInspectionDetails(string score, Galritro.App.Shared.Model.Inspection inspection)
        {
            // The score and inspection are always set on the fragment. It is added only when no
            // fragment tagged "Fragment5" exists, and committing with state loss allowed lets this
            // run even after the activity state was saved.
            TabFragment5.score = score;
            TabFragment5.inspection = inspection;
            global::Android.App.Fragment frag = FragmentManager.FindFragmentByTag("Fragment5");

            if (frag == null)
            {
                TabFragment5 tabFrag = TabFragment5;
                global::Android.App.FragmentTransaction trans = FragmentManager.BeginTransaction();

                trans.Add(Resource.Id.fragment_container, tabFrag, "Fragment5");
                trans.AddToBackStack(null);
                trans.CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// Shrinks the picture to fit 800 by 800 and encodes it as JPEG; a compression factor of
        /// 0.75 gives quality 75 (0.75 * 100, truncated to an integer).
        /// </summary>
        public byte[] GetBinaryImageData(Bitmap picture, float compressionFactor)
        {
            Bitmap resizedBitmap = resize(picture, MaximumImageDimension, MaximumImageDimension);

            byte[] data;

            using (MemoryStream writeStream = new MemoryStream())
            {
                float compressionRate = compressionFactor * 100.0f;
                int compressionRateInt = (int) compressionRate;
                resizedBitmap.Compress(Bitmap.CompressFormat.Jpeg, compressionRateInt, writeStream);
                data = writeStream.ToArray();
            }

            return data;
        }

        /// <summary>
        /// Fits the image into the bounds while keeping its aspect ratio. For 1600x1200,
        /// ratioBitmap is 1.33 and ratioMax is 1.0, so the width stays 800 and the height becomes
        /// 800 / 1.33 = 600; for 1200x1600 the height stays 800 and the width becomes 800 * 0.75 =
        /// 600. A zero or negative bound returns the image unchanged.
        /// </summary>
        private static Bitmap resize(Bitmap image, int maxWidth, int maxHeight)
        {
            if ((maxHeight > 0) && (maxWidth > 0))
            {
                int width = image.Width;
                int height = image.Height;
                float ratioBitmap = (float)width / (float)height;
                float ratioMax = (float)maxWidth / (float)maxHeight;

                int finalWidth = maxWidth;
                int finalHeight = maxHeight;
                if (ratioMax > ratioBitmap)
                {
                    finalWidth = (int)((float)maxHeight * ratioBitmap);
                }
                else
                {
                    finalHeight = (int)((float)maxWidth / ratioBitmap);
                }

                // Scaling always happens when the bounds are positive, so an image smaller than
                // the bounds is enlarged to reach them.
                image = Bitmap.CreateScaledBitmap(image, finalWidth, finalHeight, true);
                return image;
            }
            else
            {
                return image;
            }
        }

        /// <summary>
        /// Copies the picture at pictureReference into a folder named albumName at the root of
        /// external storage, under a new GUID file name, with the score stamped on it when one is
        /// given. Nothing happens when the source file does not exist, and the textLines argument
        /// is not used here.
        /// </summary>
        public void SaveImageToAlbum(string pictureReference, string albumName, string score, string[] textLines)
        {
            Java.IO.File output = new Java.IO.File(global::Android.OS.Environment.ExternalStorageDirectory, albumName);
            output.SetWritable(true);
            if (!output.Exists())
            {
                output.Mkdirs();
            }

            var fileName = System.Guid.NewGuid().ToString();
            var fileNameFixed = output.AbsolutePath + Java.IO.File.Separator + fileName + ".jpeg";

            Java.IO.File file = new Java.IO.File(pictureReference);
            if (file.Exists())
            {
                Bitmap myBitmap = BitmapFactory.DecodeFile(file.AbsolutePath);

                if (!string.IsNullOrEmpty(score))
                {
                    myBitmap = WriteTextBitmap(myBitmap, score);
                }

                // Encodes at quality 100, writes the file, then informs the media scanner. Any
                // failure is only printed to the console.
                try
                {
                    byte[] data;

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        myBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, memoryStream);
                        data = memoryStream.ToArray();
                    }

                    using (FileStream writeStream = new FileStream(fileNameFixed, FileMode.Create, FileAccess.ReadWrite))
                    {
                        writeStream.Write(data, 0, data.Length);
                    }

                    SingleMediaScanner.NotifyFile(this, fileNameFixed);
                    SendBroadcast(
                        new Intent(Intent.ActionMediaMounted, global::Android.Net.Uri.Parse("file://" + fileNameFixed)));

                }
                catch (Exception e1)
                {
                    System.Console.Out.WriteLine(e1.StackTrace);
                }
            }
        }

        /// <summary>
        /// Draws the text centred around a point 100 pixels from the right and bottom edges, on a
        /// mutable ARGB copy of the bitmap.
        /// </summary>
        private Bitmap WriteTextBitmap(Bitmap bm, string text)
        {

            Typeface tf = Typeface.Create("Helvetica", TypefaceStyle.Bold);
                       

            Bitmap bitmap = bm.Copy(Bitmap.Config.Argb8888, true);

            
            Canvas canvas = new Canvas(bitmap);


            int x = canvas.Width - 100;
            int y = canvas.Height - 100;


            float scale;
            // The text size is a tenth of the longer side, using integer division: a 3000x2000
            // bitmap gives 300.
            if (bitmap.Width > bitmap.Height)
            {
                scale = bitmap.Width / 10;
            }
            else
            {
                scale = bitmap.Height / 10;
            }

            Paint paint = new Paint();
            paint.TextSize = scale;
            paint.SetStyle(Paint.Style.FillAndStroke);
            paint.Color = Color.White;
            paint.SetTypeface(tf);
            paint.TextAlign = Paint.Align.Center;

            Rect bounds = new Rect();


            paint.GetTextBounds(text, 0, text.Length, bounds);

            paint.Color = Color.White;

            // If the text at that size is nearly as wide as the canvas, it falls back to size 7.
            if (bounds.Width() >= canvas.Width - 4)
            {
                paint.TextSize = 7;
            }

            canvas.DrawText(text, x, y, paint);

            return bitmap;
        }

        #endregion

        
        
        
        #region View Cmds

        /// <summary>
        /// Switches the sync button icon and records the state in dataToSynchronize.
        /// </summary>
        public void ShowItemsToSynchronizeAlertIcon()
        {
            btnSynchronize.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.MenuButtonSynchAlert, 0, 0);
            dataToSynchronize = true;
        }

        public void HideItemsToSynchronizeAlertIcon()
        {
            btnSynchronize.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.MenuButtonSynch, 0, 0);
            dataToSynchronize = false;
        }

        /// <summary>
        /// Removes TabFragment4 and pops the whole back stack, then restores the menu state just as
        /// Back does in OnKeyDown.
        /// </summary>
        public void NavigateToMenu()
        {
            // Remove current fragment and navigate to the last fragment
            global::Android.App.FragmentTransaction ft = FragmentManager.BeginTransaction();
            ft.Remove(TabFragment4);
            FragmentManager.PopBackStack(null, global::Android.App.PopBackStackFlags.Inclusive);
            ft.Commit();

            // The slidingpanel is invisible again
            OverlayVisible = false;

            // Enable menu buttons
            EnableMenuButtons();
        }

        public void NavigateToOpenOrders()
        {
            Intent intent = new Intent(this, typeof(OpenOrdersActivity));
            StartActivity(intent);
        }

        public void NavigateToNewOrder()
        {
            Intent intent = new Intent(this, typeof(OrderActivity));
            StartActivity(intent);
        }

        public void NavigateToTimeRegistration()
        {
            Intent intent = new Intent(this, typeof(CalendarActivity));
            StartActivity(intent);
        }

        public void NavigateToProductInformation()
        {
            Intent intent = new Intent(this, typeof(ItemSearchActivity));
            intent.PutExtra("showproductinformation", true);
            StartActivity(intent);
        }

        /// <summary>
        /// Hides the five fixed buttons. What the user can press then comes only from the grid
        /// adapter built from activeMenuButtons; the three version flags are not read here.
        /// </summary>
        public void ShowMenuButtonsByVersion(bool containsVersion1, bool containsVersion2, bool containsVersion3, List<ActiveMenuButton> activeMenuButtons)
        {
            // First hide all the buttons that are always hidden until proven otherwise
            Extensions.SetVisibility(Resource.Id.btnTakePicture, this, ViewStates.Invisible);
            Extensions.SetVisibility(Resource.Id.btnSelectPicture, this, ViewStates.Invisible);
            Extensions.SetVisibility(Resource.Id.btnSynchronize, this, ViewStates.Invisible);
            Extensions.SetVisibility(Resource.Id.btnOrder, this, ViewStates.Invisible);
            Extensions.SetVisibility(Resource.Id.btnTimeRegistration, this, ViewStates.Invisible);

            menuButtonsGrid.Adapter = new MenuButtonsAdapter(this, activeMenuButtons);
        }

        #endregion

        #endregion

        #region Camera handling

        public void SetAgainButtonText(string againText)
        {
            AgainButtonText = againText;
        }

        /// <summary>
        /// Repeats the last picture action, camera or gallery; any other value does nothing.
        /// </summary>
        public void AnotherPicture(int lastActionTaken)
        {
            // Is het laatste ingegeven photo dan de foto nemen?
            if (lastActionTaken == MenuPresenter.PHOTOTAKEN)
            {

                if (IsThereAnAppToTakePictures())
                {
                    MenuPresenter.SetActionToTakePicture();
                    CreateDirectoryForPictures();
                    GoToCamera();
                }
            }
            // Het laatste ingegeven photo is dan een uit de gallery gekozen
            else if (lastActionTaken == MenuPresenter.PHOTOCHOSEN)
            {
                MenuPresenter.SetActionToChoosePicture();
                CameraUsed = false;
                var intent = new Intent();
                intent.SetType("image/*");
                intent.SetAction(Intent.ActionGetContent);
                StartActivityForResult(
                    Intent.CreateChooser(intent, "Kies foto"),
                    0
                    );
            }
        }

        /// <summary>
        /// Needs dir to be set by CreateDirectoryForPictures first. File is assigned before the
        /// camera starts so that the path survives in saved state and is available to
        /// OnActivityResult and the attach handler.
        /// </summary>
        private void GoToCamera()
        {
            CameraUsed = true;
            var intent = new Intent(global::Android.Provider.MediaStore.ActionImageCapture);
            File = new Java.IO.File(dir, string.Format("myPhoto_{0}.jpg", System.Guid.NewGuid()));
            intent.PutExtra(global::Android.Provider.MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(File));

            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// True only when at least one activity can handle the image-capture intent.
        /// </summary>
        private bool IsThereAnAppToTakePictures()
        {
            var intent = new Intent(global::Android.Provider.MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        private void CreateDirectoryForPictures()
        {
            dir = new Java.IO.File(
              global::Android.OS.Environment.GetExternalStoragePublicDirectory(
                  global::Android.OS.Environment.DirectoryPictures), "Photos");
            if (!dir.Exists())
            {
                dir.Mkdirs();
            }
        }

        /// <summary>
        /// Reads the "_data" column of the first row for the content URI. It gives null when there
        /// is no row or no such column, and falls back to the URI's own path when the query returns
        /// no cursor. The cursor is always closed.
        /// </summary>
        private string GetRealPathFromURI(global::Android.Net.Uri contentURI)
        {
            ICursor cursor = ContentResolver.Query(contentURI, null, null, null, null);
            string result;
            if (cursor == null)
            {
                result = contentURI.Path;
            }
            else
            {
                try
                {
                    int idx = cursor.GetColumnIndex("_data");
                    result = cursor.MoveToFirst() && idx >= 0 ? cursor.GetString(idx) : null;
                }
                finally
                {
                    cursor.Close();
                }
            }
            return result;
        }

        #endregion 

        #region Tabfragment2/5 Handling / Building

        /// <summary>
        /// Needs all six fragments to exist, which OnResume guarantees.
        /// </summary>
        private bool IsTabFragmentActive()
        {
            return TabFragment1.IsVisible || 
                TabFragment2.IsVisible || 
                TabFragment3.IsVisible || 
                TabFragment4.IsVisible || 
                TabFragment5.IsVisible || 
                TabFragment6.IsVisible;
        }

        void vwInspectionFlow_OnSkipSynchronization(object sender, EventArgs e)
        {
            TabFragment3.GoToMenu();
        }

        void vwInspectionFlow_OnSynchronize(object sender, EventArgs e)
        {
            MenuPresenter.UploadCurrentPicture(null);
        }

        void vwInspectionFlow_OnAgainInspection(object sender, EventArgs e)
        {
            TabFragment6.CloseTabFragment();
            MenuPresenter.RestartInspection();
        }

        void vwInspectionFlow_OnSynchronizeInspection(object sender, EventArgs e)
        {
            MenuPresenter.UploadCurrentInspection(null);
        }

        /// <summary>
        /// Builds a bitmap from the current picture file and asks the presenter to attach it with
        /// its path; TabFragment2 moves on only if the presenter reports success.
        /// </summary>
        void vwInspectionFlow_OnAttachPicture(object sender, EventArgs e)
        {
            global::Android.Net.Uri uri = global::Android.Net.Uri.FromFile(File);
            //Hier bereken ik de bitmap vanuit de uri
            Bitmap bitmap = MediaStore.Images.Media.GetBitmap(ContentResolver, uri);

            //Hier wordt een referentie opgeslagen naar het bestandspad, op basis daarvan wordt een object aangemaakt
            MenuPresenter.AttachPictureToLastUsedInspectionObject(bitmap, FilePath, delegate (bool success) {
                if (success)
                {
                    this.TabFragment2.Continue();
                }
            } );
        }

        void vwInspectionFlow_OnAttachInspection(object sender, EventArgs e)
        {
            // TabFragment5 moves on only when the presenter reports success.
            MenuPresenter.AttachInspectionToCurrentPicture(delegate (bool success) 
                { 
                    if (success) 
                    { 
                        this.TabFragment5.Continue();
                    } 
                });
            
        }

        void vwInspectionFlow_OnAgain(object sender, EventArgs e)
        {
            MenuPresenter.CancelInspection(true);
        }

        #endregion
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be returned to the framework as the retained
    /// non-configuration instance; only File and Synchronized are read back.
    /// </summary>
    class MyStateSaver : Java.Lang.Object
    {
        public Java.IO.File File { get; set; }
        public bool Synchronized { get; set; }
        public List<TextView> SelectedObjectPathLabels { get; set; }
        public TabFragment1 TabFragment1 { get; set; }
        public TabFragment2 TabFragment2 { get; set; }
        public TabFragment3 TabFragment3 { get; set; }
        public TabFragment4 TabFragment4 { get; set; }
        public TabFragment5 TabFragment5 { get; set; }
        public TabFragment6 TabFragment6 { get; set; }
    }
}
