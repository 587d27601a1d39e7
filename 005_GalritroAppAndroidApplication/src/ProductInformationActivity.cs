using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Logic;
using Galritro.App.Shared.Model;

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
		/// Shows the name of the item and its PDF files on the ProductInformation layout of the activity.
		/// </summary>
		public static void ShowPdfFiles(BaseFragmentActivity activity, Item item)
		{
			var pdfFiles = new OrderLogic(activity.Configuration).LoadProductInformationFilesByItem(item);

			Extensions.SetText(Resource.Id.tvProductInformation, activity, item.Name);
			Extensions.SetListAdapter(Resource.Id.lvPdfFiles, activity, new RowAdapter<PdfFile>(activity, pdfFiles, Resource.Layout.ProductInformationCell,
				(view, pdfFile) => view.FindViewById<TextView>(Resource.Id.tvPdfFileName).Text = pdfFile.Name));
		}

		private void HandleBackClick(object sender, EventArgs e)
		{
			OnBackPressed();
		}
	}
}
