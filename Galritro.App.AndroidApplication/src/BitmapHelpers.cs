/*
 * Loads an image file at reduced resolution and turns it upright. A bounds-only decode reads the
 * stored size and an integer sample factor is chosen from the requested width and height. The file
 * is then decoded with that factor, and its orientation tag selects a rotation that is applied as
 * a new bitmap.
 */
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
				// Integer division picks the larger shrink ratio. A 4000x3000 file requested at
				// 800x400 gives Max(5, 7) = 7. A file only slightly too big, such as 900 wide for
				// 800, gives 1 and is not reduced. A requested width or height of 0 throws here
				// once the file exceeds it.
				inSampleSize = System.Math.Max(outWidth / width, outHeight / height);
			}
            
			options.InSampleSize = inSampleSize;
			options.InJustDecodeBounds = false;

			Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);
			
            Matrix matrix = new Matrix();	
            ExifInterface exif = new ExifInterface(fileName);

            // A missing tag, or any value other than the three below, leaves the decoded bitmap
            // unrotated.
            switch (exif.GetAttribute(ExifInterface.TagOrientation))
            {
                case "3":
                    matrix.PreRotate(180);

                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    break;
                case "6":                        
                    matrix.PreRotate(90);

                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    matrix.Dispose();
					matrix = null;
					
                    break;
                case "8":
                    matrix.PreRotate(270);

                    resizedBitmap = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, false);
                    break;
            }
			
			return resizedBitmap;
		}
    }
}
