// Stand-in for Xamarin.Android's Mono.Android assembly and the Support.V4 library: activities, fragments,
// dialogs and the framework resource ids (namespaces Android.App, Android.Support.V4.App,
// Android.Support.V4.Widget, Android). The host (Host.cs: starting activities, the UI thread, recording
// dialogs; AppResources.cs: layouts) does the work behind the members marked for it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }

		public bool MainLauncher { get; set; }

		public string Icon { get; set; }

		public ScreenOrientation ScreenOrientation { get; set; }

		public SoftInput WindowSoftInputMode { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	public class Activity : Context
	{
		public Activity()
		{
			FragmentManager = new FragmentManager(this);
		}

		public Context BaseContext
		{
			get { return Application.Context; }
		}

		public Intent Intent { get; set; }

		public ActionBar ActionBar { get; } = new ActionBar();

		public FragmentManager FragmentManager { get; }

		public LayoutInflater LayoutInflater
		{
			get { return LayoutInflater.From(this); }
		}

		public MenuInflater MenuInflater
		{
			get { return new MenuInflater(this); }
		}

		public bool IsFinishing { get; internal set; }

		// The view tree set by SetContentView.
		internal View ContentView { get; set; }

		// Host state: lifecycle state (Host.Created/Started/Resumed), the activity that started it for a result, the options menu.
		internal int State;
		internal Activity Starter;
		internal int RequestCode = -1;
		internal IMenu OptionsMenu;

		protected internal virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected internal virtual void OnStart()
		{
		}

		protected internal virtual void OnResume()
		{
		}

		protected internal virtual void OnPause()
		{
		}

		protected internal virtual void OnStop()
		{
		}

		protected internal virtual void OnDestroy()
		{
		}

		protected internal virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		protected internal virtual void OnRestoreInstanceState(Bundle savedInstanceState)
		{
		}

		protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public virtual void OnBackPressed()
		{
			if (FragmentManager.BackStackEntryCount > 0)
			{
				FragmentManager.PopBackStack();
			}
			else
			{
				Finish();
			}
		}

		/// <summary>
		/// The back key calls OnBackPressed as soon as it goes down here. Android's default only
		/// starts tracking the key on key down and calls OnBackPressed on the key up that follows.
		/// </summary>
		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back)
			{
				OnBackPressed();
				return true;
			}
			return false;
		}

		public virtual bool OnCreateOptionsMenu(IMenu menu)
		{
			return true;
		}

		public virtual bool OnMenuItemSelected(int featureId, IMenuItem item)
		{
			return OnOptionsItemSelected(item) || FragmentManager.DispatchOptionsItemSelected(item);
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item)
		{
			return false;
		}

		// The host builds the options menu again.
		public virtual void InvalidateOptionsMenu()
		{
			OptionsMenu = null;
		}

		public virtual void SetContentView(int layoutResID)
		{
			ContentView = LayoutInflater.Inflate(layoutResID, null);
		}

		public View FindViewById(int id)
		{
			return ContentView == null ? null : ContentView.FindViewById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		// Runs at once on the UI thread; from another thread it is posted to the UI thread.
		public void RunOnUiThread(Action action)
		{
			Host.RunOnUiThread(action);
		}

		// The host starts the activity the intent names and delivers its result through OnActivityResult.
		public virtual void StartActivityForResult(Intent intent, int requestCode)
		{
			Host.StartActivity(this, intent, requestCode);
		}

		// The host ends the activity and resumes the one below it.
		public virtual void Finish()
		{
			IsFinishing = true;
			Host.Finish(this);
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		internal ActionBar()
		{
		}

		/// <summary>
		/// This does nothing in this stub. On Android it shows the up arrow on the action bar's
		/// home button.
		/// </summary>
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
		{
		}
	}

	public class Fragment : Java.Lang.Object
	{
		public Activity Activity { get; internal set; }

		// The id of the container the fragment was added to.
		public int Id { get; internal set; }

		public string Tag { get; internal set; }

		public View View { get; internal set; }

		public bool IsAdded { get; internal set; }

		public bool IsVisible
		{
			get { return IsAdded && View != null && View.Visibility == ViewStates.Visible; }
		}

		public bool RetainInstance { get; set; }

		internal bool HasOptionsMenu { get; private set; }

		internal bool Created;

		public FragmentManager FragmentManager
		{
			get { return Activity == null ? null : Activity.FragmentManager; }
		}

		/// <summary>
		/// A fragment with no activity gets a NullReferenceException here. Android throws an
		/// IllegalStateException for a fragment that is not attached.
		/// </summary>
		public Resources Resources
		{
			get { return Activity.Resources; }
		}

		public void SetHasOptionsMenu(bool hasMenu)
		{
			HasOptionsMenu = hasMenu;
		}

		public void StartActivity(Intent intent)
		{
			Activity.StartActivity(intent);
		}

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return null;
		}

		public virtual void OnResume()
		{
		}

		public virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		public virtual void OnDestroyView()
		{
		}

		public virtual void OnDestroy()
		{
		}

		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
		}

		public virtual bool OnOptionsItemSelected(IMenuItem item)
		{
			return false;
		}
	}

	public enum DialogFragmentStyle
	{
		NoFrame = 2
	}

	public class DialogFragment : Fragment
	{
		public Dialog Dialog { get; internal set; }

		public bool Cancelable { get; set; } = true;

		/// <summary>
		/// Both the style and the theme are ignored here. Android applies them to the dialog the
		/// fragment creates.
		/// </summary>
		public void SetStyle(DialogFragmentStyle style, int theme)
		{
		}

		public virtual void Dismiss()
		{
			if (IsAdded)
			{
				FragmentManager.BeginTransaction().Remove(this).Commit();
			}
		}
	}

	[Flags]
	public enum PopBackStackFlags
	{
		None = 0,
		Inclusive = 1
	}

	// Keeps the added fragments and the back stack; commits take effect at once.
	public class FragmentManager : Java.Lang.Object
	{
		private readonly Activity activity;
		private readonly List<Fragment> added = new List<Fragment>();
		private readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();

		internal FragmentManager(Activity activity)
		{
			this.activity = activity;
		}

		public int BackStackEntryCount
		{
			get { return backStack.Count; }
		}

		internal IEnumerable<Fragment> Added
		{
			get { return added.ToArray(); }
		}

		public FragmentTransaction BeginTransaction()
		{
			return new FragmentTransaction(this);
		}

		public Fragment FindFragmentById(int id)
		{
			return added.FindLast(f => f.Id == id);
		}

		public Fragment FindFragmentByTag(string tag)
		{
			return tag == null ? null : added.FindLast(f => f.Tag == tag);
		}

		/// <summary>
		/// The pop happens before this returns. Android's PopBackStack is asynchronous and runs
		/// only when the main thread gets to it.
		/// </summary>
		public void PopBackStack()
		{
			PopBackStack(null, PopBackStackFlags.None);
		}

		public void PopBackStack(string name, PopBackStackFlags flags)
		{
			bool inclusive = (flags & PopBackStackFlags.Inclusive) != 0;
			int keep;
			if (name == null)
			{
				keep = inclusive ? 0 : backStack.Count - 1;
			}
			else
			{
				keep = backStack.FindLastIndex(t => t.Name == name);
				if (keep < 0)
				{
					return;
				}
				keep += inclusive ? 0 : 1;
			}

			while (backStack.Count > Math.Max(keep, 0))
			{
				var transaction = backStack[backStack.Count - 1];
				backStack.RemoveAt(backStack.Count - 1);
				for (int i = transaction.Done.Count - 1; i >= 0; i--)
				{
					var op = transaction.Done[i];
					if (op.Kind == FragmentTransaction.OpAdd)
					{
						RemoveFragment(op.Fragment);
					}
					else
					{
						AddFragment(op.Fragment, op.ContainerId, op.Tag);
					}
				}
			}
		}

		internal bool DispatchOptionsItemSelected(IMenuItem item)
		{
			foreach (var fragment in added.ToArray())
			{
				if (fragment.HasOptionsMenu && fragment.OnOptionsItemSelected(item))
				{
					return true;
				}
			}
			return false;
		}

		internal void Execute(FragmentTransaction transaction)
		{
			foreach (var op in transaction.Ops)
			{
				if (op.Kind == FragmentTransaction.OpReplace)
				{
					foreach (var old in added.FindAll(f => f.Id == op.ContainerId))
					{
						if (old != op.Fragment && RemoveFragment(old))
						{
							transaction.Done.Add(new FragmentTransaction.Op(FragmentTransaction.OpRemove, old, old.Id, old.Tag));
						}
					}
				}

				if (op.Kind == FragmentTransaction.OpRemove)
				{
					if (RemoveFragment(op.Fragment))
					{
						transaction.Done.Add(op);
					}
				}
				else if (AddFragment(op.Fragment, op.ContainerId, op.Tag))
				{
					transaction.Done.Add(new FragmentTransaction.Op(FragmentTransaction.OpAdd, op.Fragment, op.ContainerId, op.Tag));
				}
			}

			if (transaction.AddedToBackStack)
			{
				backStack.Add(transaction);
			}
		}

		// The host runs the fragment's lifecycle and places its view in the container.
		private bool AddFragment(Fragment fragment, int containerId, string tag)
		{
			if (added.Contains(fragment))
			{
				return false;
			}
			fragment.Activity = activity;
			fragment.Id = containerId;
			fragment.Tag = tag;
			fragment.IsAdded = true;
			added.Add(fragment);
			Host.Attach(fragment);
			return true;
		}

		private bool RemoveFragment(Fragment fragment)
		{
			if (!added.Remove(fragment))
			{
				return false;
			}
			fragment.IsAdded = false;
			Host.Detach(fragment);
			return true;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal const int OpAdd = 0;
		internal const int OpReplace = 1;
		internal const int OpRemove = 2;

		private readonly FragmentManager manager;

		internal FragmentTransaction(FragmentManager manager)
		{
			this.manager = manager;
		}

		internal List<Op> Ops { get; } = new List<Op>();

		// What the commit did, undone when the transaction is popped from the back stack.
		internal List<Op> Done { get; } = new List<Op>();

		internal bool AddedToBackStack { get; private set; }

		internal string Name { get; private set; }

		public FragmentTransaction Add(int containerViewId, Fragment fragment)
		{
			return Add(containerViewId, fragment, null);
		}

		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
		{
			Ops.Add(new Op(OpAdd, fragment, containerViewId, tag));
			return this;
		}

		public FragmentTransaction Replace(int containerViewId, Fragment fragment)
		{
			Ops.Add(new Op(OpReplace, fragment, containerViewId, null));
			return this;
		}

		public FragmentTransaction Remove(Fragment fragment)
		{
			Ops.Add(new Op(OpRemove, fragment, fragment.Id, fragment.Tag));
			return this;
		}

		public FragmentTransaction AddToBackStack(string name)
		{
			AddedToBackStack = true;
			Name = name;
			return this;
		}

		/// <summary>
		/// Both animations are ignored here. Android plays them as the transaction's fragments
		/// enter and leave.
		/// </summary>
		public FragmentTransaction SetCustomAnimations(int enter, int exit)
		{
			return this;
		}

		/// <summary>
		/// This runs the transaction before returning and always gives 0. Android schedules a
		/// commit on the main thread and returns the back stack entry's id, or a negative number
		/// when the transaction was not added to the back stack.
		/// </summary>
		public int Commit()
		{
			manager.Execute(this);
			return 0;
		}

		public int CommitAllowingStateLoss()
		{
			return Commit();
		}

		internal record Op(int Kind, Fragment Fragment, int ContainerId, string Tag);
	}

	public class Dialog : Java.Lang.Object
	{
		public Dialog(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		// The views of a dialog fragment's dialog.
		internal View ContentView { get; set; }

		internal string Title { get; private set; }

		internal bool Cancelable { get; private set; } = true;

		public void SetTitle(string title)
		{
			Title = title;
		}

		public void SetCancelable(bool flag)
		{
			Cancelable = flag;
		}

		/// <summary>
		/// The flag is ignored here. On Android, true lets a touch outside the dialog cancel it.
		/// </summary>
		public void SetCanceledOnTouchOutside(bool cancel)
		{
		}

		/// <summary>
		/// The message is ignored here. Android sends it when the dialog is dismissed.
		/// </summary>
		public void SetDismissMessage(Message msg)
		{
		}

		// The host records the dialog on the screen.
		public virtual void Show()
		{
			Host.Show(this);
		}

		public virtual void Hide()
		{
			Host.Hide(this);
		}

		public virtual void Dismiss()
		{
			Host.Hide(this);
		}
	}

	public class AlertDialog : Dialog
	{
		protected AlertDialog(Context context)
			: base(context)
		{
		}

		internal string Message { get; private set; }

		internal Dictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons { get; } =
			new Dictionary<DialogButtonType, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

		public void SetMessage(string message)
		{
			Message = message;
		}

		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
		{
			SetButton(DialogButtonType.Positive, text, handler);
		}

		// As on Android, a button without a text is not shown.
		internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			Buttons.Remove(which);
			if (!string.IsNullOrEmpty(text))
			{
				Buttons[which] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
			}
		}

		public class Builder : Java.Lang.Object
		{
			private readonly AlertDialog dialog;

			public Builder(Context context)
			{
				dialog = new AlertDialog(context);
			}

			public Builder SetTitle(string title)
			{
				dialog.SetTitle(title);
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.SetMessage(message);
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.SetButton(DialogButtonType.Positive, text, handler);
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.SetButton(DialogButtonType.Negative, text, handler);
				return this;
			}

			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.SetButton(DialogButtonType.Neutral, text, handler);
				return this;
			}

			/// <summary>
			/// This returns the one dialog the builder made in its constructor, so repeated calls
			/// give the same object. Android's Create builds a new dialog on each call.
			/// </summary>
			public AlertDialog Create()
			{
				return dialog;
			}

			public AlertDialog Show()
			{
				dialog.Show();
				return dialog;
			}
		}
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context)
			: base(context)
		{
		}
	}
}

namespace Android.Support.V4.App
{
	public class FragmentActivity : Android.App.Activity
	{
		// Set by the host when it recreates the activity.
		public Java.Lang.Object LastCustomNonConfigurationInstance { get; internal set; }

		public virtual Java.Lang.Object OnRetainCustomNonConfigurationInstance()
		{
			return null;
		}
	}

	public class Fragment : Java.Lang.Object
	{
		public FragmentActivity Activity { get; internal set; }
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal FragmentManager()
		{
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal FragmentTransaction()
		{
		}
	}
}

// Namespace the app only imports: a namespace without a type does not reach the referencing assembly.
namespace Android.Support.V4.Widget { internal static class Marker { } }

namespace Android
{
	// The framework's resource ids (android.R), used in case labels.
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Home = 16908332;
		}

		public sealed class Animation
		{
			public const int FadeIn = 17432576;
			public const int FadeOut = 17432577;
		}

		public sealed class Animator
		{
			public const int FadeIn = 17498112;
			public const int FadeOut = 17498113;
		}
	}
}
