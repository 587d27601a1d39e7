// Stand-in for Android's resource system (aapt's compiled resources, the layout and menu inflaters): reads the app's
// resource files from the Resources folder beside the app assembly (layout/<name>.axml, menu/<name>.xml,
// values/*.xml), with the names and ids of the app's Resource class, named by its [assembly: ResourceDesigner].
// Layout elements become the view types they name (Android.Widget, Android.Views, Android.Webkit, or an app class by full name)
// with their id, text, hint, input type, visibility, enabled and checked state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Android.Content.Res
{
	internal static class AppResources
	{
		private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		private static readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
		private static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private static readonly Dictionary<Color, string> colorNames = new Dictionary<Color, string>();
		// The parsed layout files, read once a run.
		private static readonly Dictionary<string, XElement> layouts = new Dictionary<string, XElement>();
		private static Assembly app;
		private static string folder;

		internal static void Load(Assembly application)
		{
			app = application;
			folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(app.Location), "Resources");
			ids.Clear();
			names.Clear();
			values.Clear();
			colorNames.Clear();
			lock (layouts)
			{
				layouts.Clear();
			}
			var resource = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName, true);
			foreach (var kind in resource.GetNestedTypes())
			{
				ids[kind.Name] = kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int))
					.ToDictionary(f => f.Name, f => (int)f.GetValue(null));
				// A value two names share is named by the first.
				names[kind.Name] = new Dictionary<int, string>();
				foreach (var pair in ids[kind.Name])
				{
					names[kind.Name].TryAdd(pair.Value, pair.Key);
				}
			}
			foreach (var file in Directory.GetFiles(System.IO.Path.Combine(folder, "values"), "*.xml"))
			{
				foreach (var element in XDocument.Load(file).Root.Elements())
				{
					values["@" + element.Name.LocalName + "/" + (string)element.Attribute("name")] = element.Value;
				}
			}
			// A colour is named by the shortest name with its value.
			Dictionary<string, int> colors;
			foreach (var name in ids.TryGetValue("Color", out colors) ? colors.Keys.OrderBy(n => n.Length) : Enumerable.Empty<string>())
			{
				colorNames.TryAdd(GetColor(colors[name]), name);
			}
		}

		// The name of a resource id of a kind (Id, Layout, String, ...), or null.
		internal static string Name(string kind, int id)
		{
			Dictionary<int, string> kindNames;
			string name;
			return names.TryGetValue(kind, out kindNames) && kindNames.TryGetValue(id, out name) ? name : null;
		}

		internal static int Id(string kind, string name)
		{
			Dictionary<string, int> names;
			int id;
			return ids.TryGetValue(kind, out names) && names.TryGetValue(name, out id) ? id : -1;
		}

		// A value as written in a resource file: "@string/x" and "@color/x" are looked up, anything else is literal.
		internal static string Text(string value)
		{
			string found;
			while (value != null && value.StartsWith("@") && values.TryGetValue(value, out found))
			{
				value = found;
			}
			return value == null ? null : value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
		}

		internal static Color GetColor(int id)
		{
			string hex = app == null ? null : Text("@color/" + Name("Color", id));
			if (hex == null || !hex.StartsWith("#"))
			{
				return new Color();
			}
			uint argb = Convert.ToUInt32(hex.Substring(1), 16);
			return new Color(hex.Length <= 7 ? argb | 0xFF000000 : argb);
		}

		// The shortest name of a colour resource with the colour's value, or null.
		internal static string ColorName(Color color)
		{
			string name;
			return colorNames.TryGetValue(color, out name) ? name : null;
		}

		internal static View Inflate(Context context, int layout)
		{
			string name = Name("Layout", layout);
			if (name == null)
			{
				throw new ArgumentException("There is no layout with id " + layout + ".");
			}
			XElement root;
			lock (layouts)
			{
				if (!layouts.TryGetValue(name, out root))
				{
					root = XDocument.Load(System.IO.Path.Combine(folder, "layout", name + ".axml")).Root;
					layouts[name] = root;
				}
			}
			return Create(context, root);
		}

		internal static void InflateMenu(int menu, MenuBuilder builder)
		{
			string file = System.IO.Path.Combine(folder, "menu", Name("Menu", menu) + ".xml");
			foreach (var item in XDocument.Load(file).Descendants("item"))
			{
				builder.Items.Add(new MenuItemImpl
				{
					ItemId = Id("Id", IdName((string)item.Attribute(android + "id"))),
					Title = Text((string)item.Attribute(android + "title")),
					Visible = (string)item.Attribute(android + "visible") != "false"
				});
			}
		}

		// "@+id/x" and "@id/x" give x.
		private static string IdName(string value)
		{
			return value == null ? null : value.Substring(value.IndexOf('/') + 1);
		}

		private static View Create(Context context, XElement element)
		{
			var view = (View)Construct(ViewType(element), context);
			string id = IdName((string)element.Attribute(android + "id"));
			if (id != null)
			{
				view.Id = Id("Id", id);
			}
			var text = view as TextView;
			if (text != null)
			{
				text.Text = Text((string)element.Attribute(android + "text"));
				text.Hint = Text((string)element.Attribute(android + "hint"));
				if (((string)element.Attribute(android + "inputType") ?? string.Empty).Contains("Password"))
				{
					text.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
				}
			}
			switch ((string)element.Attribute(android + "visibility"))
			{
				case "gone":
					view.Visibility = ViewStates.Gone;
					break;
				case "invisible":
					view.Visibility = ViewStates.Invisible;
					break;
			}
			view.Enabled = (string)element.Attribute(android + "enabled") != "false";
			if (view is CompoundButton && (string)element.Attribute(android + "checked") == "true")
			{
				((CompoundButton)view).Checked = true;
			}
			var group = view as ViewGroup;
			foreach (var child in group == null ? Enumerable.Empty<XElement>() : element.Elements())
			{
				group.AddView(Create(context, child));
			}
			return view;
		}

		// The class an element names; an unknown one becomes a FrameLayout when it holds views, else a TextView.
		private static Type ViewType(XElement element)
		{
			string name = element.Name.LocalName;
			var type = name.Contains('.')
				? app.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
				: typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name)
					?? typeof(View).Assembly.GetType("Android.Webkit." + name);
			if (type == null || type.IsAbstract)
			{
				type = element.HasElements ? typeof(FrameLayout) : typeof(TextView);
			}
			return type;
		}

		// Views are made with their (Context[, IAttributeSet[, int]]) constructor.
		private static object Construct(Type type, Context context)
		{
			var constructor = type.GetConstructors().First(c => c.GetParameters().Length > 0 && c.GetParameters()[0].ParameterType == typeof(Context));
			var parameters = constructor.GetParameters();
			var arguments = new object[parameters.Length];
			arguments[0] = context;
			for (int i = 1; i < parameters.Length; i++)
			{
				arguments[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : (parameters[i].ParameterType.IsValueType ? Activator.CreateInstance(parameters[i].ParameterType) : null);
			}
			return constructor.Invoke(arguments);
		}
	}
}
