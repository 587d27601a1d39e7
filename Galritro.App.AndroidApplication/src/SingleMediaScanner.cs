using Android.Content;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Lets the media scanner add a saved picture to the gallery.
	/// </summary>
	public static class SingleMediaScanner
	{
		public static void NotifyFile(Context context, string path)
		{
			// The path is turned into a file URI, and only that one file is scanned.
			var intent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
			intent.SetData(global::Android.Net.Uri.FromFile(new Java.IO.File(path)));
			context.SendBroadcast(intent);
		}
	}
}
