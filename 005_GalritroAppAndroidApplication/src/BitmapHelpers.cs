using Android.Graphics;
using Android.Media;

namespace Galritro.App.AndroidApplication
{
    public static class BitmapHelpers
    {
		public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
		{
			// First we get the dimension of the file on disk and check if it fits in the requested size
			BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
			BitmapFactory.DecodeFile(fileName, options);
			int outHeight = options.OutHeight;
			int outWidth = options.OutWidth;
			int inSampleSize = 1;
            
			if (outHeight > height || outWidth > width)
			{
				inSampleSize = outWidth > outHeight ? outHeight / height : outWidth / width;
			}
            
			options.InSampleSize = inSampleSize;
			options.InJustDecodeBounds = false;

			Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);
			
            Matrix matrix = new Matrix();	
            ExifInterface ex = new ExifInterface(fileName);

            switch (ex.GetAttribute(ExifInterface.TagOrientation))
            {
                case "3":
                    break;
                case "6":                        
                    matrix.PreRotate(90);

                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    matrix.Dispose();
					matrix = null;
					
                    break;
                case "8":
                    break;
            }
			
			return resizedBitmap;
		}
    }
}
