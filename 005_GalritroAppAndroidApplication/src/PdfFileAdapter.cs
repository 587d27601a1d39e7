using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Galritro.App.Shared.Model;

namespace Galritro.App.AndroidApplication
{
	/// <summary>
	/// The PDF files of an item, by name.
	/// </summary>
	public class PdfFileAdapter : BaseAdapter<PdfFile>
	{
		private List<PdfFile> pdfFiles;
		private BaseFragmentActivity context;

		public PdfFileAdapter(BaseFragmentActivity context, List<PdfFile> pdfFiles)
		{
			this.pdfFiles = pdfFiles;
			this.context = context;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override PdfFile this[int position]
		{
			get
			{
				return pdfFiles[position];
			}
		}

		public override int Count
		{
			get
			{
				return pdfFiles.Count;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;

			if (view == null)
			{
				view = context.LayoutInflater.Inflate(Resource.Layout.ProductInformationCell, null);
			}

			view.FindViewById<TextView>(Resource.Id.tvPdfFileName).Text = pdfFiles[position].Name;

			return view;
		}
	}
}
