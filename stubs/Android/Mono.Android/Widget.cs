// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): widgets, adapters and text
// events (namespaces Android.Widget, Android.Text, Android.Text.Method). A widget keeps its text, value,
// adapter and listeners; setting a value raises the events Android raises for it.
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

		Java.Lang.Object GetItem(int position);

		long GetItemId(int position);

		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
		bool IsEnabled(int position);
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
				int before = text.Length;
				text = value ?? string.Empty;
				TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before, text.Length));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
			}
		}

		public float TextSize { get; set; } = 14;

		public string Hint { get; set; }

		public InputTypes InputType { get; set; }

		internal Color? TextColor { get; private set; }

		internal Color? HintTextColor { get; private set; }

		internal int[] CompoundDrawables { get; private set; }

		internal TypefaceStyle TextStyle { get; private set; }

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public event EventHandler<EditorActionEventArgs> EditorAction;

		public void SetTextColor(Color color)
		{
			TextColor = color;
		}

		public void SetHintTextColor(Color color)
		{
			HintTextColor = color;
		}

		public void SetHeight(int pixels)
		{
			Height = pixels;
		}

		public void SetTypeface(Typeface tf, TypefaceStyle style)
		{
			TextStyle = style;
		}

		public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
		{
			CompoundDrawables = new[] { left, top, right, bottom };
		}

		public virtual void OnEditorAction(ImeAction actionCode)
		{
			EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
			{
				Handled = handled;
				ActionId = actionId;
				Event = e;
			}

			public bool Handled { get; set; }

			public ImeAction ActionId { get; }

			public KeyEvent Event { get; }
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
		private bool isChecked;
		private IOnCheckedChangeListener listener;

		public CompoundButton(Context context)
			: base(context)
		{
		}

		public bool Checked
		{
			get
			{
				return isChecked;
			}
			set
			{
				if (isChecked != value)
				{
					isChecked = value;
					listener?.OnCheckedChanged(this, value);
				}
			}
		}

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
		{
			this.listener = listener;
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
			void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context)
			: base(context)
		{
		}

		internal Bitmap Bitmap { get; private set; }

		public Drawable Drawable { get; private set; }

		public void SetImageBitmap(Bitmap bm)
		{
			Bitmap = bm;
			Drawable = null;
		}

		public void SetImageDrawable(Drawable drawable)
		{
			Drawable = drawable;
			Bitmap = null;
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context)
			: base(context)
		{
		}

		public virtual int Progress { get; set; }

		public int Max { get; set; } = 100;
	}

	public class SeekBar : ProgressBar
	{
		private IOnSeekBarChangeListener listener;

		public SeekBar(Context context)
			: base(context)
		{
		}

		public override int Progress
		{
			get
			{
				return base.Progress;
			}
			set
			{
				base.Progress = value;
				listener?.OnProgressChanged(this, value, false);
			}
		}

		public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l)
		{
			listener = l;
		}

		public interface IOnSeekBarChangeListener
		{
			void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);

			void OnStartTrackingTouch(SeekBar seekBar);

			void OnStopTrackingTouch(SeekBar seekBar);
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

		public virtual bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null)
			{
				return false;
			}
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; }

			public View View { get; }

			public int Position { get; }

			public long Id { get; }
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
			: base(context, attrs, defStyleAttr)
		{
		}
	}

	public class DatePicker : FrameLayout
	{
		private DateTime date = DateTime.Today;
		private IOnDateChangedListener listener;

		public DatePicker(Context context)
			: base(context)
		{
		}

		public DateTime DateTime
		{
			get
			{
				return date;
			}
			set
			{
				date = value.Date;
				listener?.OnDateChanged(this, date.Year, date.Month - 1, date.Day);
			}
		}

		public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
		{
			date = new DateTime(year, monthOfYear + 1, dayOfMonth);
			listener = onDateChangedListener;
		}

		public interface IOnDateChangedListener
		{
			void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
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
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		ClassDatetime = 4,
		TextVariationPassword = 128,
		NumberFlagDecimal = 8192
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
		{
			Text = text;
			Start = start;
			BeforeCount = before;
			AfterCount = after;
		}

		// The text after the change; ToString() gives it as a string.
		public IEnumerable<char> Text { get; }

		public int Start { get; }

		public int BeforeCount { get; }

		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
	}
}

// Namespace the app only imports: a namespace without a type does not reach the referencing assembly.
namespace Android.Text.Method { internal static class Marker { } }
