using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// Shows a PDF file of the product information ("url": the local file's url).
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class PdfViewerActivity : BaseFragmentActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.PdfViewer);

			FindViewById<WebView>(Resource.Id.webViewer).LoadUrl(Intent.GetStringExtra("url"));
			Extensions.SetClick(Resource.Id.btnBackToProductInfo, this, (sender, e) => Finish());
		}
	}
}
