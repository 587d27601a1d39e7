// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): bitmaps, colours, drawing
// and drawables (namespaces Android.Graphics, Android.Graphics.Drawables). A bitmap keeps the file's bytes;
// there is no image processing.
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		public static readonly Color White = new Color(255, 255, 255);

		public Color(int r, int g, int b, int a = 255)
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
			A = (byte)a;
		}

		public byte R { get; }

		public byte G { get; }

		public byte B { get; }

		public byte A { get; }
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3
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
			Jpeg,
			Png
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
		public int Left { get; set; }

		public int Top { get; set; }

		public int Right { get; set; }

		public int Bottom { get; set; }

		public int Width()
		{
			return Right - Left;
		}
	}

	public class Paint : Java.Lang.Object
	{
		public enum Style
		{
			Fill,
			Stroke,
			FillAndStroke
		}

		public enum Align
		{
			Left,
			Center,
			Right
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
