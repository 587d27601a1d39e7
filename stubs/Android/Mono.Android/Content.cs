// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): contexts, intents, bundles,
// preferences, resources, storage, network state and media (namespaces Android.Content(.PM, .Res), Android.OS,
// Android.Net, Android.Database, Android.Provider, Android.Media, Android.Util, Android.Preferences, Android.Print).
// The host (Host.cs, AppResources.cs) starts activities, keeps the preferences files and the network state, and
// reads the app's resource files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views.InputMethods;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";

		internal static readonly Android.Net.ConnectivityManager Connectivity = new Android.Net.ConnectivityManager();
		internal static readonly Dictionary<string, ISharedPreferences> OpenPreferences = new Dictionary<string, ISharedPreferences>();

		public virtual Context ApplicationContext
		{
			get { return Application.Context; }
		}

		public virtual Resources Resources
		{
			get { return Resources.System; }
		}

		public virtual ContentResolver ContentResolver
		{
			get { return ContentResolver.Instance; }
		}

		public virtual PackageManager PackageManager
		{
			get { return PackageManager.Instance; }
		}

		/// <summary>
		/// Only the connectivity and input-method services are served here, and each input-method
		/// request gets a new manager. Any other name gives null, where Android returns the system
		/// service it names.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case ConnectivityService:
					return Connectivity;
				case InputMethodService:
					return new InputMethodManager();
				default:
					return null;
			}
		}

		/// <summary>
		/// The mode argument is ignored in this stub.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			lock (OpenPreferences)
			{
				ISharedPreferences preferences;
				if (!OpenPreferences.TryGetValue(name, out preferences))
				{
					preferences = new SharedPreferences(Host.PreferencesFile(name));
					OpenPreferences[name] = preferences;
				}
				return preferences;
			}
		}

		// The host starts the activity the intent names, or keeps a request for another app.
		public virtual void StartActivity(Intent intent)
		{
			Host.StartActivity(this, intent, -1);
		}

		/// <summary>
		/// The broadcast reaches no receiver in this stub, unlike Android, which delivers it to
		/// every matching registered receiver.
		/// </summary>
		public virtual void SendBroadcast(Intent intent)
		{
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTop = 67108864,
		NewTask = 268435456
	}

	public enum FileCreationMode
	{
		Private = 0
	}

	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionMediaMounted = "android.intent.action.MEDIA_MOUNTED";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string CategoryHome = "android.intent.category.HOME";
		public const string ExtraIntent = "android.intent.extra.INTENT";

		private Bundle extras;

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, System.Type type)
		{
			ActivityType = type;
		}

		// The activity class named by Intent(Context, Type).
		internal System.Type ActivityType { get; private set; }

		public string Action { get; private set; }

		public string Type { get; private set; }

		public Android.Net.Uri Data { get; private set; }

		public ActivityFlags Flags { get; private set; }

		/// <summary>
		/// An intent without categories gives an empty list here, where Android gives null.
		/// </summary>
		public ICollection<string> Categories { get; } = new List<string>();

		public Bundle Extras
		{
			get { return extras; }
		}

		/// <summary>
		/// The title is ignored here, while Android stores it in the chooser intent as its title
		/// extra.
		/// </summary>
		public static Intent CreateChooser(Intent target, string title)
		{
			return new Intent(ActionChooser).PutExtra(ExtraIntent, target);
		}

		public Intent SetAction(string action)
		{
			Action = action;
			return this;
		}

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public Intent SetData(Android.Net.Uri data)
		{
			Data = data;
			return this;
		}

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent AddCategory(string category)
		{
			Categories.Add(category);
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			return PutValue(name, value);
		}

		public Intent PutExtra(string name, bool value)
		{
			return PutValue(name, value);
		}

		public Intent PutExtra(string name, IParcelable value)
		{
			return PutValue(name, value);
		}

		public bool GetBooleanExtra(string name, bool defaultValue)
		{
			return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
		}

		public string GetStringExtra(string name)
		{
			return extras == null ? null : extras.GetString(name);
		}

		private Intent PutValue(string name, object value)
		{
			if (extras == null)
			{
				extras = new Bundle();
			}
			extras.Values[name] = value;
			return this;
		}
	}

	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
		Neutral = -3
	}

	public class DialogClickEventArgs : EventArgs
	{
	}

	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();

		internal ContentResolver()
		{
		}

		// Pictures arrive as file URIs, which no content provider answers.
		public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			return null;
		}
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);

		bool GetBoolean(string key, bool defValue);

		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);

		ISharedPreferencesEditor PutBoolean(string key, bool value);

		bool Commit();
	}

	// Preferences kept in a file in the app's data folder (shared_prefs/<name>.xml, as Android writes it), or in memory
	// when the host has no data folder.
	internal class SharedPreferences : ISharedPreferences
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		private readonly string file;

		public SharedPreferences(string file)
		{
			this.file = file;
			if (file == null || !File.Exists(file))
			{
				return;
			}
			foreach (var element in XDocument.Load(file).Root.Elements())
			{
				Values[(string)element.Attribute("name")] = element.Name.LocalName == "string" ? (object)element.Value : bool.Parse((string)element.Attribute("value"));
			}
		}

		private void Save()
		{
			if (file == null)
			{
				return;
			}
			var map = new XElement("map");
			foreach (var pair in Values)
			{
				var name = new XAttribute("name", pair.Key);
				map.Add(pair.Value is string ? new XElement("string", name, pair.Value) : new XElement("boolean", name, new XAttribute("value", pair.Value.ToString().ToLowerInvariant())));
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			map.Save(file);
		}

		public string GetString(string key, string defValue)
		{
			return Get(key, defValue);
		}

		public bool GetBoolean(string key, bool defValue)
		{
			return Get(key, defValue);
		}

		public ISharedPreferencesEditor Edit()
		{
			return new Editor(this);
		}

		private T Get<T>(string key, T defValue)
		{
			lock (Values)
			{
				object value;
				return Values.TryGetValue(key, out value) && value is T ? (T)value : defValue;
			}
		}

		private class Editor : ISharedPreferencesEditor
		{
			private readonly SharedPreferences preferences;
			private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

			public Editor(SharedPreferences preferences)
			{
				this.preferences = preferences;
			}

			public ISharedPreferencesEditor PutString(string key, string value)
			{
				changes[key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean(string key, bool value)
			{
				changes[key] = value;
				return this;
			}

			public bool Commit()
			{
				lock (preferences.Values)
				{
					// A null string removes the key, as Android's putString(key, null) does.
					foreach (var change in changes)
					{
						if (change.Value == null)
						{
							preferences.Values.Remove(change.Key);
						}
						else
						{
							preferences.Values[change.Key] = change.Value;
						}
					}
					preferences.Save();
				}
				// This always gives true: a write that fails throws from Save instead of giving
				// false, as Android's commit does.
				return true;
			}
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Landscape = 0,
		Portrait = 1
	}

	[Flags]
	public enum PackageInfoFlags
	{
		MatchDefaultOnly = 65536
	}

	public class ResolveInfo : Java.Lang.Object
	{
	}

	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		internal PackageManager()
		{
		}

		// The device has a camera and a gallery: the host answers their requests with a file.
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			var activities = new List<ResolveInfo>();
			if (intent.Action == Android.Provider.MediaStore.ActionImageCapture || intent.Action == Intent.ActionGetContent)
			{
				activities.Add(new ResolveInfo());
			}
			return activities;
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		public static readonly Resources System = new Resources();

		internal Resources()
		{
		}

		/// <summary>
		/// The width is fixed at 720 pixels here, where Android reports the real width of the
		/// display.
		/// </summary>
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 720 };

		// Colours come from the app's resource files; drawables are blank placeholders.
		public Color GetColor(int id)
		{
			return AppResources.GetColor(id);
		}

		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			return new Android.Graphics.Drawables.Drawable { ResourceId = id };
		}
	}
}

namespace Android.OS
{
	public interface IParcelable
	{
	}

	public interface IBinder
	{
	}

	public class Bundle : Java.Lang.Object, IParcelable
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public bool GetBoolean(string key)
		{
			return GetBoolean(key, false);
		}

		public bool GetBoolean(string key, bool defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is bool ? (bool)value : defaultValue;
		}

		public string GetString(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) ? value as string : null;
		}

		public void PutBoolean(string key, bool value)
		{
			Values[key] = value;
		}

		public void PutString(string key, string value)
		{
			Values[key] = value;
		}
	}

	public class Message : Java.Lang.Object
	{
	}

	public static class Environment
	{
		public const string DirectoryPictures = "Pictures";

		// The device's external storage, in the host's data folder.
		public static Java.IO.File ExternalStorageDirectory
		{
			get { return new Java.IO.File(Path.Combine(Host.DataFolder, "sdcard")); }
		}

		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			return new Java.IO.File(ExternalStorageDirectory, type);
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object, IParcelable
	{
		private readonly string uriString;

		private Uri(string uriString)
		{
			this.uriString = uriString;
		}

		public string Path
		{
			get
			{
				System.Uri uri;
				return System.Uri.TryCreate(uriString, UriKind.Absolute, out uri) ? uri.LocalPath : uriString;
			}
		}

		public static Uri FromFile(Java.IO.File file)
		{
			return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public override string ToString()
		{
			return uriString;
		}
	}

	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1
	}

	public class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo(ConnectivityType type)
		{
			Type = type;
		}

		public ConnectivityType Type { get; }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		internal ConnectivityManager()
		{
		}

		// Wi-Fi by default; null when there is no network.
		public NetworkInfo ActiveNetworkInfo { get; internal set; } = new NetworkInfo(ConnectivityType.Wifi);
	}
}

namespace Android.Database
{
	public interface ICursor : IDisposable
	{
		bool MoveToFirst();

		int GetColumnIndex(string columnName);

		string GetString(int columnIndex);

		void Close();
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				public static Bitmap GetBitmap(Android.Content.ContentResolver cr, Android.Net.Uri url)
				{
					return BitmapFactory.DecodeFile(url.Path);
				}
			}
		}
	}
}

namespace Android.Media
{
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";

		/// <summary>
		/// The file is never opened, so a missing file gives no error here, whereas Android's
		/// ExifInterface throws an IOException.
		/// </summary>
		public ExifInterface(string filename)
		{
		}

		// Bitmaps are not processed, so no EXIF tags are read.
		public string GetAttribute(string tag)
		{
			return null;
		}
	}
}

namespace Android.Util
{
	public interface IAttributeSet
	{
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; }
	}
}

// Namespaces the app only imports: a namespace without a type does not reach the referencing assembly.
namespace Android.Preferences { internal static class Marker { } }

namespace Android.Print { internal static class Marker { } }
