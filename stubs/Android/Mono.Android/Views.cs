// Stand-in for Xamarin.Android's Mono.Android assembly (Android API and Support.V4): views, menus, inflaters,
// animations and the input method manager (namespaces Android.Views, Android.Views.Animations,
// Android.Views.InputMethods). A view keeps its state and event handlers; layout and menu files are read by
// AppResources.cs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public enum Keycode
	{
		Back = 4
	}

	[Flags]
	public enum GravityFlags
	{
		Right = 5,
		CenterVertical = 16
	}

	[Flags]
	public enum SoftInput
	{
		AdjustPan = 32
	}

	public class KeyEvent : Java.Lang.Object
	{
	}

	public class View : Java.Lang.Object
	{
		private float x;

		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public int Id { get; set; } = -1;

		public Java.Lang.Object Tag { get; set; }

		public ViewStates Visibility { get; set; }

		public bool Enabled { get; set; } = true;

		public bool Clickable { get; set; }

		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		// Nothing measures the views: a width is never known.
		public int Width { get; }

		public int Height { get; internal set; }

		public IBinder WindowToken
		{
			// Always null in this stub, where Android gives the token of the window that the view
			// is attached to.
			get { return null; }
		}

		public Animation Animation { get; set; }

		public Drawable Background { get; private set; }

		internal Color? BackgroundColor { get; private set; }

		public event EventHandler Click;

		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public View FindViewById(int id)
		{
			return FindViewTraversal(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		internal virtual View FindViewTraversal(int id)
		{
			return Id == id ? this : null;
		}

		public float GetX()
		{
			return x;
		}

		public void SetX(float x)
		{
			this.x = x;
		}

		public bool RequestFocus()
		{
			// Raises FocusChange with true on every call and always returns true, whereas Android
			// raises it only when focus actually moves and returns false for a view that cannot
			// take focus.
			FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
			return true;
		}

		public void SetBackgroundColor(Color color)
		{
			BackgroundColor = color;
		}

		public void SetBackgroundDrawable(Drawable d)
		{
			Background = d;
		}

		/// <summary>
		/// The body is empty, so the padding is dropped, unlike Android, which keeps it for the
		/// view's layout.
		/// </summary>
		public void SetPadding(int left, int top, int right, int bottom)
		{
		}

		public virtual bool PerformClick()
		{
			if (Click == null)
			{
				return false;
			}
			Click(this, EventArgs.Empty);
			return true;
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus)
			{
				HasFocus = hasFocus;
			}

			public bool HasFocus { get; }
		}
	}

	public abstract class ViewGroup : View
	{
		private readonly List<View> children = new List<View>();

		protected ViewGroup(Context context)
			: base(context)
		{
		}

		public int ChildCount
		{
			get { return children.Count; }
		}

		public View GetChildAt(int index)
		{
			return index >= 0 && index < children.Count ? children[index] : null;
		}

		public virtual void AddView(View child)
		{
			// No parent is recorded or checked here, whereas Android throws when the child already
			// has a parent.
			children.Add(child);
		}

		public virtual void RemoveAllViews()
		{
			children.Clear();
		}

		internal void RemoveView(View child)
		{
			children.Remove(child);
		}

		internal override View FindViewTraversal(int id)
		{
			if (Id == id)
			{
				return this;
			}
			foreach (var child in children)
			{
				var view = child.FindViewTraversal(id);
				if (view != null)
				{
					return view;
				}
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				// The width argument is dropped, whereas Android keeps it as the params' width.
				Height = height;
			}

			public int Height { get; set; }
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		private LayoutInflater(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public static LayoutInflater From(Context context)
		{
			return new LayoutInflater(context);
		}

		public View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		// Builds the views of the layout file; attached to the root, the root is returned.
		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			View view = AppResources.Inflate(Context, resource);
			if (root == null || !attachToRoot)
			{
				return view;
			}
			root.AddView(view);
			return root;
		}
	}

	public interface IMenu
	{
		IMenuItem FindItem(int id);
	}

	public interface IMenuItem
	{
		int ItemId { get; }

		IMenuItem SetTitle(string title);

		IMenuItem SetVisible(bool visible);
	}

	public class MenuInflater : Java.Lang.Object
	{
		internal MenuInflater(Context context)
		{
		}

		// Adds the items of the menu file.
		public void Inflate(int menuRes, IMenu menu)
		{
			AppResources.InflateMenu(menuRes, (MenuBuilder)menu);
		}
	}

	// The options menu the host builds for an activity.
	internal class MenuBuilder : IMenu
	{
		internal readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();

		public IMenuItem FindItem(int id)
		{
			return Items.Find(i => i.ItemId == id);
		}
	}

	internal class MenuItemImpl : IMenuItem
	{
		public int ItemId { get; set; }

		internal string Title { get; set; }

		internal bool Visible { get; set; } = true;

		public IMenuItem SetTitle(string title)
		{
			Title = title;
			return this;
		}

		public IMenuItem SetVisible(bool visible)
		{
			Visible = visible;
			return this;
		}
	}
}

namespace Android.Views.Animations
{
	public abstract class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }

		public bool FillEnabled { get; set; }

		public bool FillAfter { get; set; }
	}

	public class AnimationSet : Animation
	{
		public AnimationSet(bool shareInterpolator)
		{
		}

		public void AddAnimation(Animation a)
		{
		}
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
		{
		}
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha)
		{
		}
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0
	}

	public class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager()
		{
		}

		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			return false;
		}
	}
}
