// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): the Java bindings
// the app uses, namespaces Java.Lang and Java.IO.
using System;
using System.IO;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public virtual void Dispose()
		{
		}

		public static implicit operator Object(int value)
		{
			return new Integer(value);
		}

		public static explicit operator int(Object value)
		{
			return ((Integer)value).IntValue();
		}
	}

	public class Integer : Object
	{
		private readonly int value;

		public Integer(int value)
		{
			this.value = value;
		}

		public int IntValue()
		{
			return value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}

	// The app only catches it: nothing here throws Java exceptions.
	public class Exception : System.Exception
	{
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public static readonly string Separator = System.IO.Path.DirectorySeparatorChar.ToString();

		public File(string pathname)
		{
			Path = pathname;
		}

		public File(File parent, string child)
		{
			Path = System.IO.Path.Combine(parent.Path, child);
		}

		public string Path { get; }

		public string AbsolutePath
		{
			get { return System.IO.Path.GetFullPath(Path); }
		}

		public bool Exists()
		{
			return System.IO.File.Exists(Path) || Directory.Exists(Path);
		}

		public bool Mkdirs()
		{
			if (Directory.Exists(Path))
			{
				return false;
			}
			Directory.CreateDirectory(Path);
			return true;
		}

		/// <summary>
		/// The flag is ignored and no permission changes in this stub, which only reports whether
		/// the path exists; Java's setWritable changes the write permission and reports whether
		/// that succeeded.
		/// </summary>
		public bool SetWritable(bool writable)
		{
			return Exists();
		}

		public override string ToString()
		{
			return Path;
		}
	}
}
