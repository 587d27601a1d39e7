/*
 * Loads an item by the intent's itemId and lists its product information PDF files. The listing is
 * the static ShowPdfFiles, which works on any BaseFragmentActivity that shows the
 * ProductInformation layout. A click opens a file already on the device in PdfViewerActivity.
 * Otherwise the file is downloaded on a new thread while its row shows a progress bar, and then it
 * opens, or an error shows, on the GUI thread.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;
using Galritro.App.Shared.Utility;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The product information of an item ("itemId"): its PDF files, as the item synchronisation stored them.
	/// </summary>
	[Activity(Label = "", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ProductInformationActivity : BaseFragmentActivity
	{
		public ProductInformationActivity() { }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.ProductInformation);

			// Not part of an order here: no tab to the order entry, nothing to save
			Extensions.SetVisibility(Resource.Id.btnTabGoToAddOrderEntry, this, ViewStates.Gone);
			Extensions.SetVisibility(Resource.Id.btnSaveAddOrderEntryProdInfo, this, ViewStates.Gone);
			Extensions.SetClick(Resource.Id.btnBackProductInformation, this, HandleBackClick);

			var item = new OrderLogic(Configuration).GetItemById(Intent.GetStringExtra("itemId"));
			ShowPdfFiles(this, item);
		}

		/// <summary>
		/// Shows the name of the item and its PDF files on the ProductInformation layout of the activity. A picked PDF file
		/// is downloaded first when it is not on the device yet, then shown.
		/// </summary>
		public static void ShowPdfFiles(BaseFragmentActivity activity, Item item)
		{
			var orderLogic = new OrderLogic(activity.Configuration);
			var pdfFiles = orderLogic.LoadProductInformationFilesByItem(item);
			// Files being downloaded. The row binder and the click handler read it, and it is
			// changed only on the GUI thread.
			var downloading = new List<PdfFile>();
			var adapter = new RowAdapter<PdfFile>(activity, pdfFiles, Resource.Layout.ProductInformationCell, (view, pdfFile) =>
			{
				view.FindViewById<TextView>(Resource.Id.tvPdfFileName).Text = pdfFile.Name;
				view.FindViewById(Resource.Id.progressBarDownload).Visibility = downloading.Contains(pdfFile) ? ViewStates.Visible : ViewStates.Gone;
				view.FindViewById(Resource.Id.imgProductInfoCellDownloadComplete).Visibility = pdfFile.FileExists ? ViewStates.Visible : ViewStates.Gone;
			});

			Extensions.SetText(Resource.Id.tvProductInformation, activity, item.Name);
			Extensions.SetListAdapter(Resource.Id.lvPdfFiles, activity, adapter);
			Extensions.SetListItemClick(Resource.Id.lvPdfFiles, activity, (sender, e) =>
			{
				var pdfFile = pdfFiles[e.Position];
				if (pdfFile.FileExists)
				{
					ShowPdfFile(activity, orderLogic.GetPdfFilePath(pdfFile));
					return;
				}
				// A second click on a file that is still downloading is ignored.
				if (downloading.Contains(pdfFile))
				{
					return;
				}
				// The network is checked only for files that are not yet on the device.
				if (activity.GetCurrentNetworkStatus() == NetworkStatus.None)
				{
					activity.ShowErrorDialog("Fout", "Geen internetverbinding, probeer later nog eens.");
					return;
				}

				// Marked and redrawn before the thread starts, so the row's progress bar shows at
				// once.
				downloading.Add(pdfFile);
				adapter.NotifyDataSetChanged();
				activity.ExecuteOnNewThread<object>(state =>
				{
					// The result reaches the GUI thread through success; an exception is reported
					// and leads to the generic error dialog.
					var success = false;
					try
					{
						orderLogic.DownloadPdfFile(pdfFile);
						success = true;
					}
					catch (Exception ex)
					{
						Xamarin.Insights.Report(ex);
					}
					activity.ExecuteOnGuiThread<object>(dummy =>
					{
						downloading.Remove(pdfFile);
						adapter.NotifyDataSetChanged();
						if (success)
						{
							ShowPdfFile(activity, orderLogic.GetPdfFilePath(pdfFile));
						}
						else
						{
							activity.ShowErrorDialog("Fout", activity.Configuration.GetApplicationMessage(Shared.Utility.Message.TextUnexpectedErrorHasOccurred));
						}
					}, null);
				}, null);
			});
		}

		private static void ShowPdfFile(BaseFragmentActivity activity, string path)
		{
			var intent = new Intent(activity, typeof(PdfViewerActivity));
			intent.PutExtra("url", "file://" + path);
			activity.StartActivity(intent);
		}

		private void HandleBackClick(object sender, EventArgs e)
		{
			OnBackPressed();
		}
	}
}
