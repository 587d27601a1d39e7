// Stand-in for the Android phone the user holds: it runs the app on the Android host (stubs/Android/Mono.Android),
// lets the user type, tap, pick list rows, press dialog buttons, menu items and back, answer the camera or gallery
// with a file and switch the network, and shows the screen as text after the app has become idle. The tests drive
// the app through it as the console program (Program.cs) does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Net;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace AndroidDevice
{
	public class Device
	{
		// The app keeps its own files (databases, pictures) in the folder this variable names: the device's data folder.
		public const string DataFolderVariable = "GALRITRO_DATA";

		private readonly Assembly app;
		private List<string> toasts = new List<string>();

		public Device(string dataFolder)
		{
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(DataFolder);
			Environment.SetEnvironmentVariable(DataFolderVariable, DataFolder);
			app = Assembly.Load(new AssemblyName("Galritro.App.AndroidApplication"));
		}

		public string DataFolder { get; }

		// Starts the app (again, as a new process): its launcher activity, with the preferences kept in the data folder.
		public string Start()
		{
			Host.Start(app, DataFolder);
			return Idle();
		}

		public string Type(string id, string text)
		{
			return Command(() => ((TextView)Find(null, id)).Text = text);
		}

		public string Tap(string id)
		{
			return Command(() => Click(Find(null, id)));
		}

		public string Tap(string list, int row, string id)
		{
			return Command(() => Click(Find(Row(list, row), id)));
		}

		public string Pick(string list, int row)
		{
			return Command(() =>
			{
				Row(list, row); // the row must be on the screen
				var adapterView = (AdapterView)Find(null, list);
				if (adapterView is Spinner)
				{
					((Spinner)adapterView).SetSelection(row);
				}
				else
				{
					adapterView.PerformItemClick(row);
				}
			});
		}

		public string Dialog(string button)
		{
			return Command(() =>
			{
				var dialog = Dialogs().LastOrDefault() as AlertDialog ?? throw new InvalidOperationException("There is no dialog with buttons.");
				var pair = dialog.Buttons.FirstOrDefault(b => b.Value.Key == button);
				if (pair.Value.Key == null)
				{
					throw new InvalidOperationException("The dialog has no button \"" + button + "\".");
				}
				pair.Value.Value?.Invoke(dialog, new DialogClickEventArgs());
				dialog.Dismiss();
			});
		}

		public string Menu(string item)
		{
			return Command(() =>
			{
				var found = Host.OptionsMenu(TopActivity()).FindItem(Id(item));
				if (found == null || !((MenuItemImpl)found).Visible)
				{
					throw new InvalidOperationException("The menu has no item " + item + ".");
				}
				TopActivity().OnMenuItemSelected(0, found);
			});
		}

		// Back leaves another app without an answer, cancels a cancelable dialog, or goes to the activity.
		public string Back()
		{
			return Command(() =>
			{
				var dialog = Dialogs().LastOrDefault();
				if (Host.Pending != null)
				{
					Host.Return(Android.App.Result.Canceled, null);
				}
				else if (dialog != null)
				{
					var fragment = TopActivity().FragmentManager.Added.OfType<DialogFragment>().FirstOrDefault(f => f.Dialog == dialog);
					if (fragment != null && fragment.Cancelable)
					{
						fragment.Dismiss();
					}
					else if (fragment == null && dialog.Cancelable)
					{
						dialog.Dismiss();
					}
				}
				else
				{
					TopActivity().OnKeyDown(Keycode.Back, new KeyEvent());
				}
			});
		}

		// Answers the camera or gallery the app asked for with the file.
		public string Result(string file)
		{
			return Command(() => Host.Answer(file));
		}

		public string Network(string state)
		{
			return Command(() =>
			{
				switch (state)
				{
					case "wifi":
						Host.SetNetwork(ConnectivityType.Wifi);
						break;
					case "mobile":
						Host.SetNetwork(ConnectivityType.Mobile);
						break;
					case "none":
						Host.SetNetwork(null);
						break;
					default:
						throw new ArgumentException("network wifi|mobile|none");
				}
			});
		}

		// One command line (a list without an id is named <id>/<n>: the n-th list inside the view <id>):
		// type <id> <text>, tap <id>, tap <list-id> <row> <id>, pick <list-id> <row>,
		// dialog <button text>, menu <item-id>, back, result <file>, network wifi|mobile|none, show.
		public string Execute(string line)
		{
			var words = line.Trim().Split(' ');
			string rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : string.Empty;
			switch (words[0])
			{
				case "type":
					return Type(words[1], rest);
				case "tap":
					return words.Length == 4 ? Tap(words[1], int.Parse(words[2]), words[3]) : Tap(words[1]);
				case "pick":
					return Pick(words[1], int.Parse(words[2]));
				case "dialog":
					return Dialog(line.Trim().Substring(7));
				case "menu":
					return Menu(words[1]);
				case "back":
					return Back();
				case "result":
					return Result(line.Trim().Substring(7));
				case "network":
					return Network(words[1]);
				case "show":
					return Command(() => { });
				default:
					throw new ArgumentException("Unknown command: " + line);
			}
		}

		#region The screen

		// The activity and its visible views (id, type, text, state; list rows), its options menu, the open dialogs,
		// the toasts of the last command and a request for another app.
		public string Screen
		{
			get
			{
				var screen = new StringBuilder();
				var activity = Host.Top;
				if (Host.Pending != null)
				{
					var intent = Host.Pending.Intent;
					bool home = intent.Categories.Contains(Intent.CategoryHome);
					screen.AppendLine(home ? "home screen (back returns to the app)" : "request: " + (intent.Action + " " + intent.Type).Trim() + " (answer: result <file>, or back)");
				}
				else if (activity == null)
				{
					screen.AppendLine("(no activity: the app has closed)");
				}
				else
				{
					var label = activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
					screen.AppendLine(activity.GetType().Name + (string.IsNullOrEmpty(label) ? string.Empty : " \"" + AppResources.Text(label) + "\""));
					Views(screen, activity.ContentView, "  ");
					var items = Host.OptionsMenu(activity).Items.Where(i => i.Visible).Select(i => AppResources.Name("Id", i.ItemId) + " \"" + i.Title + "\"");
					if (items.Any())
					{
						screen.AppendLine("  menu: " + string.Join(", ", items));
					}
					foreach (var dialog in Dialogs())
					{
						Dialog(screen, dialog);
					}
				}
				foreach (var toast in toasts)
				{
					screen.AppendLine("toast: \"" + toast + "\"");
				}
				return screen.ToString();
			}
		}

		private static void Dialog(StringBuilder screen, Dialog dialog)
		{
			var alert = dialog as AlertDialog;
			screen.Append("dialog");
			if (dialog.Title != null)
			{
				screen.Append(" \"" + dialog.Title + "\":");
			}
			if (alert != null)
			{
				screen.Append(" \"" + alert.Message + "\"");
				screen.Append(alert is ProgressDialog ? " (busy)" : string.Concat(alert.Buttons.Values.Select(b => " [" + b.Key + "]")));
			}
			screen.AppendLine();
			Views(screen, dialog.ContentView, "  ");
		}

		private static void Views(StringBuilder screen, View view, string indent)
		{
			if (view == null || view.Visibility != ViewStates.Visible)
			{
				return;
			}
			string line = Line(view);
			if (line != null)
			{
				screen.AppendLine(indent + line);
			}
			var group = view as ViewGroup;
			if (view is AdapterView)
			{
				for (int i = 0; i < group.ChildCount; i++)
				{
					screen.AppendLine(indent + "  [" + i + "] " + string.Join(" | ", Views(group.GetChildAt(i)).Select(Line).Where(l => l != null)));
				}
			}
			else if (group != null)
			{
				for (int i = 0; i < group.ChildCount; i++)
				{
					Views(screen, group.GetChildAt(i), indent);
				}
			}
		}

		// "id Type "text" state", for views with an id and for texts; null for the rest.
		private static string Line(View view)
		{
			string id = AppResources.Name("Id", view.Id);
			var text = view as TextView;
			string background = view.Background != null && view.Background.ResourceId != 0 ? AppResources.Name("Drawable", view.Background.ResourceId)
				: view.BackgroundColor != null ? AppResources.ColorName(view.BackgroundColor.Value) : null;
			if (id == null && (text == null || text.Text.Length == 0) && background == null && !(view is AdapterView))
			{
				return null;
			}
			var line = new StringBuilder((id ?? "-") + " " + view.GetType().Name);
			if (text != null)
			{
				line.Append(" \"" + text.Text + "\"");
				if (text.Text.Length == 0 && !string.IsNullOrEmpty(text.Hint))
				{
					line.Append(" hint \"" + text.Hint + "\"");
				}
				if ((text.InputType & InputTypes.TextVariationPassword) != 0)
				{
					line.Append(" password");
				}
				foreach (int drawable in (text.CompoundDrawables ?? new int[0]).Where(d => d != 0))
				{
					line.Append(" icon " + AppResources.Name("Drawable", drawable));
				}
			}
			if (view is ImageView && ((ImageView)view).Bitmap != null)
			{
				line.Append(" picture " + ((ImageView)view).Bitmap.Data.Length + " bytes");
			}
			var webView = view as Android.Webkit.WebView;
			if (webView != null && webView.Url != null)
			{
				var uri = new System.Uri(webView.Url);
				line.Append(" url \"" + webView.Url + "\"" + (uri.IsFile && File.Exists(uri.LocalPath) ? " " + new FileInfo(uri.LocalPath).Length + " bytes" : string.Empty));
			}
			if (view is CompoundButton)
			{
				line.Append(((CompoundButton)view).Checked ? " checked" : " unchecked");
			}
			if (view is AdapterView)
			{
				line.Append(" " + ((ViewGroup)view).ChildCount + " rows");
			}
			if (view is Spinner)
			{
				line.Append(" selected " + ((Spinner)view).SelectedItemPosition);
			}
			if (view is ProgressBar)
			{
				line.Append(" " + ((ProgressBar)view).Progress + "/" + ((ProgressBar)view).Max);
			}
			if (!view.Enabled)
			{
				line.Append(" disabled");
			}
			if (background != null)
			{
				line.Append(" background " + background);
			}
			return line.ToString();
		}

		#endregion

		#region Private Methods

		// Runs the command on the app's UI thread, then the app until it is idle, and keeps the toasts it showed.
		private string Command(Action command)
		{
			Host.Drive();
			command();
			return Idle();
		}

		private string Idle()
		{
			Host.WaitIdle();
			lock (Host.Dialogs)
			{
				toasts = Host.Toasts.ToList();
				Host.Toasts.Clear();
			}
			return Screen;
		}

		private static Activity TopActivity()
		{
			return Host.Top ?? throw new InvalidOperationException("The app has no activity open.");
		}

		// The open dialogs of the activity on top.
		private static List<Dialog> Dialogs()
		{
			lock (Host.Dialogs)
			{
				return Host.Dialogs.Where(d => d.Context == Host.Top).ToList();
			}
		}

		private static int Id(string name)
		{
			int id = AppResources.Id("Id", name);
			if (id == -1)
			{
				throw new ArgumentException("The app has no id " + name + ".");
			}
			return id;
		}

		// The visible view with the id: in the given row, else in the dialog on top, else in the activity.
		// A list made without an id is named by the view it is in: "<id>/<n>", its n-th list (from 0).
		// In a row, a view without an id of the app (shown as "- Button") is named by its type: the first such view.
		private static View Find(View root, string name)
		{
			if (root != null && AppResources.Id("Id", name) == -1)
			{
				return Views(root).FirstOrDefault(v => v.GetType().Name == name && AppResources.Name("Id", v.Id) == null)
					?? throw new InvalidOperationException("No visible view " + name + " in the row.");
			}
			string[] path = name.Split('/');
			int id = Id(path[0]);
			var view = root != null ? Find(root, id) : Find(Dialogs().LastOrDefault()?.ContentView, id) ?? Find(TopActivity().ContentView, id);
			if (view != null && path.Length == 2)
			{
				view = Lists(view).ElementAtOrDefault(int.Parse(path[1]));
			}
			return view ?? throw new InvalidOperationException("No visible view " + name + " on the screen.");
		}

		// The visible views of the tree, the root first.
		private static IEnumerable<View> Views(View view)
		{
			var group = view as ViewGroup;
			if (view.Visibility != ViewStates.Visible)
			{
				return Enumerable.Empty<View>();
			}
			return new[] { view }.Concat(group == null ? Enumerable.Empty<View>() : Enumerable.Range(0, group.ChildCount).SelectMany(i => Views(group.GetChildAt(i))));
		}

		private static IEnumerable<View> Lists(View view)
		{
			var group = view as ViewGroup;
			if (view.Visibility != ViewStates.Visible || group == null)
			{
				return Enumerable.Empty<View>();
			}
			return view is AdapterView ? new[] { view } : Enumerable.Range(0, group.ChildCount).SelectMany(i => Lists(group.GetChildAt(i)));
		}

		private static View Find(View view, int id)
		{
			return view == null ? null : Views(view).FirstOrDefault(v => v.Id == id);
		}

		private static View Row(string list, int row)
		{
			var adapterView = Find(null, list) as AdapterView ?? throw new InvalidOperationException(list + " is not a list.");
			return adapterView.GetChildAt(row) ?? throw new InvalidOperationException(list + " has no row " + row + ".");
		}

		private static void Click(View view)
		{
			if (!view.Enabled)
			{
				throw new InvalidOperationException(AppResources.Name("Id", view.Id) + " is disabled.");
			}
			view.PerformClick();
		}

		#endregion
	}
}
