// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): widgets, adapters and text
// events (namespaces Android.Widget, Android.Text, Android.Text.Method), and the web view (Android.Webkit). A widget
// keeps its text, value, adapter and event handlers; setting a text raises the events Android raises for it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public interface IAdapter
	{
		int Count { get; }

		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
	}

	public interface ISpinnerAdapter : IAdapter
	{
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		public abstract int Count { get; }

		public abstract Java.Lang.Object GetItem(int position);

		public abstract long GetItemId(int position);

		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual bool IsEnabled(int position)
		{
			return true;
		}

		internal int Version;

		// The list views bind their rows again.
		public void NotifyDataSetChanged()
		{
			Version++;
		}
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }

		public override Java.Lang.Object GetItem(int position)
		{
			return this[position] as Java.Lang.Object;
		}
	}

	public class TextView : View
	{
		private string text = string.Empty;

		public TextView(Context context)
			: base(context)
		{
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value ?? string.Empty;
				TextChanged?.Invoke(this, new TextChangedEventArgs(text));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
			}
		}

		public float TextSize { get; set; } = 14;

		public string Hint { get; set; }

		public InputTypes InputType { get; set; }

		internal int[] CompoundDrawables { get; private set; }

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		// The Device has no keyboard's action key: the event is never raised.
		public event EventHandler<EditorActionEventArgs> EditorAction
		{
			add { }
			remove { }
		}

		public void SetTextColor(Color color)
		{
		}

		public void SetHintTextColor(Color color)
		{
		}

		public void SetHeight(int pixels)
		{
			Height = pixels;
		}

		public void SetTypeface(Typeface tf, TypefaceStyle style)
		{
		}

		public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
		{
			CompoundDrawables = new[] { left, top, right, bottom };
		}

		public class EditorActionEventArgs : EventArgs
		{
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context)
			: base(context)
		{
		}
	}

	public class Button : TextView
	{
		public Button(Context context)
			: base(context)
		{
		}
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context)
			: base(context)
		{
		}

		public bool Checked { get; set; }

		// No class of the app implements the listener.
		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
		{
		}

		// A tap toggles the button, then raises Click.
		public override bool PerformClick()
		{
			Checked = !Checked;
			base.PerformClick();
			return true;
		}

		public interface IOnCheckedChangeListener
		{
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context)
			: base(context)
		{
		}

		internal Bitmap Bitmap { get; private set; }

		public void SetImageBitmap(Bitmap bm)
		{
			Bitmap = bm;
		}

		// Drawables are blank placeholders: the view shows no picture.
		public void SetImageDrawable(Drawable drawable)
		{
			Bitmap = null;
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context)
			: base(context)
		{
		}

		public int Progress { get; set; }

		public int Max { get; set; } = 100;
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context)
			: base(context)
		{
		}

		// No class of the app implements the listener.
		public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l)
		{
		}

		public interface IOnSeekBarChangeListener
		{
		}
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context)
			: base(context)
		{
		}

		// The adapter (and its version) the host bound the rows (the children) from.
		internal IAdapter BoundAdapter;
		internal int BoundVersion;

		public event EventHandler<ItemClickEventArgs> ItemClick;

		// The Device picks a row.
		internal void PerformItemClick(int position)
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(position));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(int position)
			{
				Position = position;
			}

			public int Position { get; }
		}
	}

	public class ListView : AdapterView
	{
		public ListView(Context context)
			: base(context)
		{
		}

		public IListAdapter Adapter { get; set; }
	}

	public class GridView : AdapterView
	{
		public GridView(Context context)
			: base(context)
		{
		}

		public IListAdapter Adapter { get; set; }
	}

	public class Spinner : AdapterView
	{
		public Spinner(Context context)
			: base(context)
		{
		}

		public ISpinnerAdapter Adapter { get; set; }

		public int SelectedItemPosition { get; private set; }

		public void SetSelection(int position)
		{
			SelectedItemPosition = position;
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1
	}

	// Shown toasts are recorded by the host until the next screen is read.
	public class Toast : Java.Lang.Object
	{
		private readonly string text;

		private Toast(string text)
		{
			this.text = text;
		}

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast(text);
		}

		public void Show()
		{
			Android.App.Host.Toast(text);
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context)
			: base(context)
		{
		}

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height)
				: base(width, height)
			{
			}

			public float Weight { get; set; }

			public GravityFlags Gravity { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context)
			: base(context)
		{
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context, IAttributeSet attrs = null, int defStyleAttr = 0)
			: base(context)
		{
		}
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker(Context context)
			: base(context)
		{
		}

		public DateTime DateTime { get; private set; } = DateTime.Today;

		// No class of the app implements the listener.
		public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
		{
			DateTime = new DateTime(year, monthOfYear + 1, dayOfMonth);
		}

		public interface IOnDateChangedListener
		{
		}
	}

	public class TimePicker : FrameLayout
	{
		public TimePicker(Context context)
			: base(context)
		{
		}

		public Java.Lang.Integer CurrentHour { get; set; } = new Java.Lang.Integer(0);

		public Java.Lang.Integer CurrentMinute { get; set; } = new Java.Lang.Integer(0);
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 1,
		TextVariationPassword = 128
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text)
		{
			Text = text;
		}

		// The text after the change; ToString() gives it as a string.
		public IEnumerable<char> Text { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
	}
}

// Namespace the app only imports: a namespace without a type does not reach the referencing assembly.
namespace Android.Text.Method { internal static class Marker { } }

namespace Android.Webkit
{
	// Keeps the url it shows; the Device shows it, and for a file the file's size.
	public class WebView : View
	{
		public WebView(Context context)
			: base(context)
		{
		}

		public string Url { get; private set; }

		public void LoadUrl(string url)
		{
			Url = url;
		}
	}
}
