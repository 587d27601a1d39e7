// Stand-in for the Android system that runs an app (activity manager, window manager, the main looper, the other apps):
// starts and finishes activities and runs their lifecycle, places fragments, keeps the shown dialogs and toasts and the
// requests for other apps (camera, gallery, home), the preferences files and the network state, and runs the UI
// thread's queue until the app is idle. The UI thread is the thread that drives the app; work the app starts from it
// (threads, thread-pool items) is counted through the execution context it inherits, so "idle" means: the queue is
// empty and no such work runs or waits in the thread pool. The Device (stubs/Android/Device) drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.Views;
using Android.Widget;

[assembly: InternalsVisibleTo("Device")]

namespace Android.App
{
	internal static class Host
	{
		// Activity.State values.
		internal const int Destroyed = 0;
		internal const int Created = 1;
		internal const int Started = 2;
		internal const int Resumed = 3;

		private static readonly Queue<Action> queue = new Queue<Action>();
		private static readonly AutoResetEvent signal = new AutoResetEvent(false);
		private static readonly AsyncLocal<Run> run = new AsyncLocal<Run>(OnRunChanged);
		[ThreadStatic]
		private static Run counted;
		private static Run current;
		private static Thread uiThread;

		// The task's back stack, top last.
		internal static readonly List<Activity> Activities = new List<Activity>();
		internal static readonly List<Dialog> Dialogs = new List<Dialog>();
		internal static readonly List<string> Toasts = new List<string>();

		// A request for another app (camera, gallery, home, ...) the Device answers.
		internal static Request Pending { get; private set; }

		internal static string DataFolder { get; private set; }

		internal static Activity Top
		{
			get { return Activities.Count == 0 ? null : Activities[Activities.Count - 1]; }
		}

		// Starts the app as a new process would: the previous run's activities end, preferences are read again from the
		// files, the network is Wi-Fi, and the activity marked MainLauncher starts on the calling thread.
		internal static void Start(Assembly app, string dataFolder)
		{
			for (int i = Activities.Count - 1; i >= 0; i--)
			{
				MoveTo(Activities[i], Destroyed);
			}
			Activities.Clear();
			lock (Dialogs)
			{
				Dialogs.Clear();
				Toasts.Clear();
			}
			lock (queue)
			{
				queue.Clear();
			}
			lock (Context.OpenPreferences)
			{
				Context.OpenPreferences.Clear();
			}
			Pending = null;
			SetNetwork(ConnectivityType.Wifi);
			DataFolder = dataFolder;
			AppResources.Load(app);

			Drive();
			current = new Run();
			run.Value = current;

			var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			StartActivity(Application.Context, new Intent(Application.Context, launcher), -1);
			WaitIdle();
		}

		internal static string PreferencesFile(string name)
		{
			return DataFolder == null ? null : Path.Combine(DataFolder, "shared_prefs", name + ".xml");
		}

		internal static void SetNetwork(ConnectivityType? type)
		{
			Context.Connectivity.ActiveNetworkInfo = type == null ? null : new NetworkInfo(type.Value);
		}

		#region UI thread

		// The work started from one run of the app.
		private class Run
		{
			public int Busy;
		}

		private static void OnRunChanged(AsyncLocalValueChangedArgs<Run> e)
		{
			if (!e.ThreadContextChanged || Thread.CurrentThread == uiThread)
			{
				return;
			}
			if (counted != null)
			{
				Interlocked.Decrement(ref counted.Busy);
				counted = null;
				signal.Set();
			}
			if (e.CurrentValue != null)
			{
				counted = e.CurrentValue;
				Interlocked.Increment(ref counted.Busy);
			}
		}

		// The thread that drives the app (the Device's) is its UI thread; it is never counted as background work. The work
		// it starts belongs to the current run, also where the caller's flow did not start the run (a test's constructor).
		internal static void Drive()
		{
			uiThread = Thread.CurrentThread;
			if (current != null && run.Value != current)
			{
				run.Value = current;
			}
			if (counted != null)
			{
				Interlocked.Decrement(ref counted.Busy);
				counted = null;
			}
		}

		internal static void Post(Action action)
		{
			lock (queue)
			{
				queue.Enqueue(action);
			}
			signal.Set();
		}

		internal static void RunOnUiThread(Action action)
		{
			if (uiThread == null || Thread.CurrentThread == uiThread)
			{
				action();
			}
			else
			{
				Post(action);
			}
		}

		// Runs the queue on the UI thread until it is empty and no background work of the app runs or waits to run (a
		// thread that is starting counts from its first instruction, hence the second look, long enough for a new thread
		// to be scheduled on a busy machine), then lays out the lists.
		internal static void WaitIdle()
		{
			var until = DateTime.UtcNow.AddSeconds(60);
			bool quiet = false;
			while (true)
			{
				Action action = null;
				lock (queue)
				{
					if (queue.Count > 0)
					{
						action = queue.Dequeue();
					}
				}
				if (action != null)
				{
					action();
					quiet = false;
					continue;
				}
				if (Volatile.Read(ref current.Busy) == 0 && ThreadPool.PendingWorkItemCount == 0)
				{
					if (quiet)
					{
						Layout();
						lock (queue)
						{
							if (queue.Count == 0)
							{
								return;
							}
						}
					}
					quiet = !quiet;
				}
				else
				{
					quiet = false;
				}
				if (DateTime.UtcNow > until)
				{
					throw new TimeoutException("The app did not become idle within 60 seconds.");
				}
				if (signal.WaitOne(quiet ? 100 : 20))
				{
					// Something happened meanwhile: the second look starts over
					quiet = false;
				}
			}
		}

		// Binds the rows of every list on the screen from its adapter's GetView, as Android's layout pass does.
		private static void Layout()
		{
			var roots = new List<View>();
			if (Top != null && Top.ContentView != null)
			{
				roots.Add(Top.ContentView);
			}
			lock (Dialogs)
			{
				roots.AddRange(Dialogs.Where(d => d.ContentView != null).Select(d => d.ContentView));
			}
			foreach (var root in roots)
			{
				Layout(root);
			}
		}

		private static void Layout(View view)
		{
			var group = view as ViewGroup;
			if (group == null || view.Visibility != ViewStates.Visible)
			{
				return;
			}
			var list = view as AdapterView;
			var adapter = AdapterOf(view);
			int version = adapter is BaseAdapter ? ((BaseAdapter)adapter).Version : 0;
			if (list != null && (adapter != list.BoundAdapter || version != list.BoundVersion))
			{
				// A new adapter gets new rows; after NotifyDataSetChanged the rows are bound again.
				bool reuse = adapter == list.BoundAdapter;
				var rows = new List<View>();
				for (int i = 0; adapter != null && i < adapter.Count; i++)
				{
					rows.Add(adapter.GetView(i, reuse ? list.GetChildAt(i) : null, list));
				}
				list.RemoveAllViews();
				rows.ForEach(list.AddView);
				list.BoundAdapter = adapter;
				list.BoundVersion = version;
			}
			for (int i = 0; i < group.ChildCount; i++)
			{
				Layout(group.GetChildAt(i));
			}
		}

		private static IAdapter AdapterOf(View view)
		{
			if (view is ListView)
			{
				return ((ListView)view).Adapter;
			}
			if (view is GridView)
			{
				return ((GridView)view).Adapter;
			}
			return view is Spinner ? ((Spinner)view).Adapter : null;
		}

		#endregion

		#region Activities

		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			if (uiThread == null)
			{
				return;
			}
			Post(() =>
			{
				var activity = from as Activity;
				if (intent.ActivityType != null)
				{
					Launch(activity, intent, requestCode);
				}
				else
				{
					// The other app answers a chooser's target.
					Pending = new Request(activity, intent.Action == Intent.ActionChooser ? (Intent)intent.Extras.Values[Intent.ExtraIntent] : intent, requestCode);
					if (Top != null)
					{
						MoveTo(Top, Created);
					}
				}
			});
		}

		private static void Launch(Activity from, Intent intent, int requestCode)
		{
			// ClearTop (in the standard launch mode, without SingleTop) finishes an open instance and the ones above it; a new
			// instance starts with the intent.
			var open = (intent.Flags & ActivityFlags.ClearTop) != 0 ? Activities.FindLast(a => a.GetType() == intent.ActivityType) : null;
			while (open != null && Activities.Contains(open))
			{
				Top.IsFinishing = true;
				Remove(Top, false);
			}

			var below = Top;
			if (below != null)
			{
				MoveTo(below, Math.Min(below.State, Started));
			}
			var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
			activity.Intent = intent;
			activity.Starter = requestCode >= 0 ? from : null;
			activity.RequestCode = requestCode;
			Activities.Add(activity);
			activity.State = Created;
			activity.OnCreate(null);
			if (!activity.IsFinishing)
			{
				MoveTo(activity, Resumed);
			}
			if (below != null)
			{
				MoveTo(below, Math.Min(below.State, Created));
			}
		}

		internal static void Finish(Activity activity)
		{
			if (uiThread != null)
			{
				Post(() => Remove(activity, true));
			}
		}

		private static void Remove(Activity activity, bool resumeBelow)
		{
			if (!Activities.Contains(activity))
			{
				return;
			}
			bool wasTop = activity == Top;
			MoveTo(activity, Math.Min(activity.State, Started));
			Activities.Remove(activity);
			var below = wasTop && resumeBelow && Pending == null ? Top : null;
			if (below != null)
			{
				MoveTo(below, Started);
			}
			if (activity.Starter != null && Activities.Contains(activity.Starter))
			{
				activity.Starter.OnActivityResult(activity.RequestCode, Result.Canceled, null);
			}
			if (below != null)
			{
				MoveTo(below, Resumed);
			}
			MoveTo(activity, Destroyed);
			lock (Dialogs)
			{
				Dialogs.RemoveAll(d => d.Context == activity);
			}
		}

		// Runs the lifecycle methods between the activity's state and the given one.
		internal static void MoveTo(Activity activity, int state)
		{
			while (activity.State < state)
			{
				activity.State++;
				if (activity.State == Started)
				{
					activity.OnStart();
				}
				else
				{
					activity.OnResume();
					foreach (var fragment in activity.FragmentManager.Added)
					{
						fragment.OnResume();
					}
				}
			}
			while (activity.State > state)
			{
				switch (activity.State--)
				{
					case Resumed:
						activity.OnPause();
						break;
					case Started:
						activity.OnStop();
						break;
					default:
						activity.OnDestroy();
						break;
				}
			}
		}

		// The options menu, built when it is first needed and again after InvalidateOptionsMenu.
		internal static MenuBuilder OptionsMenu(Activity activity)
		{
			if (activity.OptionsMenu == null)
			{
				var menu = new MenuBuilder();
				activity.OnCreateOptionsMenu(menu);
				foreach (var fragment in activity.FragmentManager.Added.Where(f => f.HasOptionsMenu))
				{
					fragment.OnCreateOptionsMenu(menu, activity.MenuInflater);
				}
				activity.OptionsMenu = menu;
			}
			return (MenuBuilder)activity.OptionsMenu;
		}

		#endregion

		#region Fragments

		// Runs the fragment's lifecycle and places its view in its container; a dialog fragment's view goes in a dialog.
		internal static void Attach(Fragment fragment)
		{
			if (!fragment.Created)
			{
				fragment.Created = true;
				fragment.OnCreate(null);
			}
			var container = fragment.Activity.FindViewById(fragment.Id) as ViewGroup;
			fragment.View = fragment.OnCreateView(fragment.Activity.LayoutInflater, container, null);
			var dialogFragment = fragment as DialogFragment;
			if (dialogFragment != null)
			{
				dialogFragment.Dialog = new Dialog(fragment.Activity) { ContentView = fragment.View };
				dialogFragment.Dialog.Show();
			}
			else if (container != null && fragment.View != null)
			{
				container.AddView(fragment.View);
			}
			if (fragment.Activity.State == Resumed)
			{
				fragment.OnResume();
			}
		}

		internal static void Detach(Fragment fragment)
		{
			var dialogFragment = fragment as DialogFragment;
			if (dialogFragment != null && dialogFragment.Dialog != null)
			{
				dialogFragment.Dialog.Dismiss();
			}
			var container = fragment.Activity.FindViewById(fragment.Id) as ViewGroup;
			if (container != null)
			{
				container.RemoveView(fragment.View);
			}
			fragment.OnDestroyView();
			fragment.View = null;
		}

		#endregion

		#region Dialogs, toasts and requests for other apps

		internal static void Show(Dialog dialog)
		{
			lock (Dialogs)
			{
				if (uiThread != null && !Dialogs.Contains(dialog))
				{
					Dialogs.Add(dialog);
				}
			}
		}

		internal static void Hide(Dialog dialog)
		{
			lock (Dialogs)
			{
				Dialogs.Remove(dialog);
			}
		}

		internal static void Toast(string text)
		{
			lock (Dialogs)
			{
				Toasts.Add(text);
			}
		}

		// Answers the pending camera or gallery request with the file: the camera writes it where the request asked,
		// the gallery returns its URI.
		internal static void Answer(string file)
		{
			if (Pending == null)
			{
				throw new InvalidOperationException("No app asked for a file.");
			}
			var intent = Pending.Intent;
			Intent data = null;
			if (intent.Action == Android.Provider.MediaStore.ActionImageCapture)
			{
				var output = (Android.Net.Uri)intent.Extras.Values[Android.Provider.MediaStore.ExtraOutput];
				File.Copy(file, output.Path, true);
			}
			else
			{
				data = new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(file))));
			}
			Return(Result.Ok, data);
		}

		// Back from the other app without an answer.
		internal static void Return(Result result, Intent data)
		{
			var request = Pending;
			Pending = null;
			Post(() =>
			{
				var activity = request.From;
				if (activity != null && activity == Top && request.RequestCode >= 0)
				{
					MoveTo(activity, Started);
					activity.OnActivityResult(request.RequestCode, result, data);
				}
				if (Top != null)
				{
					MoveTo(Top, Resumed);
				}
			});
		}

		internal record Request(Activity From, Intent Intent, int RequestCode);

		#endregion
	}
}
