// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): bitmaps, colours, drawing
// and drawables (namespaces Android.Graphics, Android.Graphics.Drawables). A bitmap keeps the file's bytes;
// there is no image processing.
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		public static readonly Color White = new Color(0xFFFFFFFF);

		// The colour as 0xAARRGGBB.
		private readonly uint argb;

		internal Color(uint argb)
		{
			this.argb = argb;
		}
	}

	public enum TypefaceStyle
	{
		Bold = 1
	}

	public class Typeface : Java.Lang.Object
	{
		private Typeface()
		{
		}

		public static Typeface Create(string familyName, TypefaceStyle style)
		{
			return new Typeface();
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		internal Bitmap(byte[] data, int width, int height)
		{
			Data = data;
			Width = width;
			Height = height;
		}

		// The bytes of the picture file.
		internal byte[] Data { get; }

		public int Width { get; }

		public int Height { get; }

		public enum CompressFormat
		{
			Jpeg
		}

		public enum Config
		{
			Argb8888
		}

		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			return new Bitmap(source.Data, width, height);
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			return new Bitmap(src.Data, dstWidth, dstHeight);
		}

		public Bitmap Copy(Config config, bool isMutable)
		{
			return new Bitmap(Data, Width, Height);
		}

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			stream.Write(Data, 0, Data.Length);
			return true;
		}
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeFile(string pathName)
		{
			return DecodeFile(pathName, null);
		}

		// Returns null for a missing file, and for InJustDecodeBounds, as Android does.
		public static Bitmap DecodeFile(string pathName, Options opts)
		{
			if (!File.Exists(pathName) || (opts != null && opts.InJustDecodeBounds))
			{
				return null;
			}
			return new Bitmap(File.ReadAllBytes(pathName), 0, 0);
		}

		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }

			public int InSampleSize { get; set; }

			public int OutWidth { get; set; }

			public int OutHeight { get; set; }
		}
	}

	public class Matrix : Java.Lang.Object
	{
		public bool PreRotate(float degrees)
		{
			return true;
		}
	}

	public class Rect : Java.Lang.Object
	{
		// Paint.GetTextBounds measures nothing.
		public int Width()
		{
			return 0;
		}
	}

	public class Paint : Java.Lang.Object
	{
		public enum Style
		{
			FillAndStroke
		}

		public enum Align
		{
			Center
		}

		public float TextSize { get; set; }

		public Color Color { get; set; }

		public Align TextAlign { get; set; }

		public void SetStyle(Style style)
		{
		}

		public Typeface SetTypeface(Typeface typeface)
		{
			return typeface;
		}

		public void GetTextBounds(string text, int start, int end, Rect bounds)
		{
		}
	}

	public class Canvas : Java.Lang.Object
	{
		public Canvas(Bitmap bitmap)
		{
			Width = bitmap.Width;
			Height = bitmap.Height;
		}

		public int Width { get; }

		public int Height { get; }

		public void DrawText(string text, float x, float y, Paint paint)
		{
		}
	}
}

namespace Android.Graphics.Drawables
{
	// Drawables are blank placeholders.
	public class Drawable : Java.Lang.Object
	{
		// The drawable resource it was loaded from (0: none), for the Device to name.
		internal int ResourceId;
	}
}
