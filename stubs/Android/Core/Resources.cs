// Stand-in for the Android resource system: the app's Resource.* ids (found by reflection on the
// app assembly), its values XML (strings, colors, arrays), layout inflation from its layout XML,
// and the platform's Android.Resource constants the app uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Views;

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Home = 16908332;
		}

		public static class Color
		{
			public const int Transparent = 17170445;
		}

		public static class Style
		{
			public const int ThemeDeviceDefaultDialogNoActionBar = 16974128;
		}
	}
}

namespace Android.App
{
	/// <summary>The app's resources: ids by name and back, and the strings and colors under Resources/values.</summary>
	public static class AppResources
	{
		static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
		static Dictionary<string, Dictionary<string, string>> values;

		static Type Kind(string kind)
		{
			if (Host.AppAssembly == null) return null;
			return Host.AppAssembly.GetTypes().FirstOrDefault(t => t.Name == kind && t.DeclaringType != null && t.DeclaringType.Name == "Resource");
		}

		static IEnumerable<FieldInfo> Fields(string kind)
		{
			var t = Kind(kind);
			return t == null ? new FieldInfo[0] : t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int));
		}

		/// <summary>Name of the app's resource id of a kind ("Id", "Layout", "String"...), or null.</summary>
		public static string Name(string kind, int id)
		{
			lock (names)
			{
				Dictionary<int, string> map;
				if (!names.TryGetValue(kind, out map))
				{
					map = new Dictionary<int, string>();
					foreach (var f in Fields(kind)) { int v = (int)f.GetValue(null); if (!map.ContainsKey(v)) map[v] = f.Name; }
					names[kind] = map;
				}
				string n;
				return map.TryGetValue(id, out n) ? n : null;
			}
		}

		/// <summary>The app's resource id of a kind by name (aapt's dots become underscores), or 0.</summary>
		public static int Id(string kind, string name)
		{
			name = name.Replace('.', '_');
			var f = Fields(kind).FirstOrDefault(x => x.Name == name) ?? Fields(kind).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
			return f == null ? 0 : (int)f.GetValue(null);
		}

		static void Load()
		{
			if (values != null) return;
			var v = new Dictionary<string, Dictionary<string, string>> { { "string", new Dictionary<string, string>() }, { "color", new Dictionary<string, string>() } };
			string dir = Path.Combine(Host.AppDir, "Resources", "values");
			if (Directory.Exists(dir))
				foreach (var file in Directory.GetFiles(dir, "*.xml"))
					foreach (var e in XElement.Load(file).Elements())
					{
						string name = (string)e.Attribute("name");
						if (name == null) continue;
						string tag = e.Name.LocalName;
						if (v.ContainsKey(tag))
							v[tag][name] = tag == "string" ? Unescape(e.Value) : e.Value.Trim();
					}
			values = v;
		}

		static string Unescape(string s)
		{
			s = s.Trim();
			if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
			return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\t", "\t");
		}

		internal static Dictionary<string, string> Values(string type) { lock (names) { Load(); return values[type]; } }

		/// <summary>A string the way a layout writes it: "@string/x" resolved, anything else as is.</summary>
		internal static string Text(string s)
		{
			if (s == null || !s.StartsWith("@string/")) return s;
			string v;
			return Values("string").TryGetValue(s.Substring(8), out v) ? v : s;
		}

		internal static int Color(string name)
		{
			string v;
			if (!Values("color").TryGetValue(name, out v)) throw new Android.Content.Res.Resources.NotFoundException("color " + name);
			return ParseColor(v);
		}

		internal static int ParseColor(string s)
		{
			if (s.StartsWith("@color/")) return Color(s.Substring(7));
			string h = s.TrimStart('#');
			if (h.Length == 3 || h.Length == 4) h = string.Concat(h.Select(c => new string(c, 2)));
			if (h.Length == 6) h = "FF" + h;
			uint u;
			if (h.Length != 8 || !uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out u)) throw new ArgumentException("Unknown color " + s);
			return unchecked((int)u);
		}
	}

	/// <summary>Builds view trees from the app's Resources/layout XML.</summary>
	static class Layouts
	{
		static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static View Inflate(Context context, int layoutId)
		{
			string name = AppResources.Name("Layout", layoutId);
			if (name == null) throw new Android.Content.Res.Resources.NotFoundException("layout 0x" + layoutId.ToString("x"));
			return Inflate(context, name);
		}

		static View Inflate(Context context, string name)
		{
			string dir = Path.Combine(Host.AppDir, "Resources", "layout");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) : null;
			if (file == null) throw new Android.Content.Res.Resources.NotFoundException("layout " + name);
			return Build(context, XElement.Load(file));
		}

		static View Build(Context context, XElement e)
		{
			string tag = e.Name.LocalName;
			if (tag == "include")
			{
				var inc = Inflate(context, ((string)e.Attribute("layout")).Replace("@layout/", ""));
				Apply(inc, e);
				return inc;
			}
			if (tag == "fragment") return Fragment(context, e);

			View view = Create(ViewType(tag, e.HasElements), context);
			Apply(view, e);
			var group = view as ViewGroup;
			if (group != null)
				foreach (var child in e.Elements())
					group.AddView(Build(context, child));
			return view;
		}

		static void Apply(View view, XElement e)
		{
			// Only id, visibility, enabled, focusable, text, hint, a textPassword inputType and
			// checked are read; sizes, colors, backgrounds and every other attribute are dropped,
			// unlike Android's inflater.
			string id = (string)e.Attribute(A + "id");
			if (id != null) view.Id = AppResources.Id("Id", id.Substring(id.IndexOf('/') + 1));
			switch ((string)e.Attribute(A + "visibility"))
			{
				case "invisible": view.Visibility = ViewStates.Invisible; break;
				case "gone": view.Visibility = ViewStates.Gone; break;
			}
			if ((string)e.Attribute(A + "enabled") == "false") view.Enabled = false;
			if ((string)e.Attribute(A + "focusable") != null) view.Focusable = (string)e.Attribute(A + "focusable") == "true";
			var text = view as Android.Widget.TextView;
			if (text != null)
			{
				string t = (string)e.Attribute(A + "text");
				if (t != null) text.Text = AppResources.Text(t);
				string h = (string)e.Attribute(A + "hint");
				if (h != null) text.Hint = AppResources.Text(h);
				if ((string)e.Attribute(A + "inputType") == "textPassword") text.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
			}
			var check = view as Android.Widget.CompoundButton;
			if (check != null && (string)e.Attribute(A + "checked") == "true") check.Checked = true;
		}

		/// <summary>A &lt;fragment&gt; element: the fragment is created and kept by the activity under its id.</summary>
		static View Fragment(Context context, XElement e)
		{
			var holder = new Android.Widget.FrameLayout(context);
			Apply(holder, e);
			string cls = (string)e.Attribute(A + "name") ?? (string)e.Attribute("class");
			var type = cls == null ? null : ViewType(cls, false, true);
			if (type == null) return holder;
			var fragment = Activator.CreateInstance(type);
			var activity = context as Activity;
			if (activity != null) activity.Fragments.Add(Tuple.Create(holder.Id, (string)e.Attribute(A + "tag"), fragment));
			var inflater = new LayoutInflater(context);
			View v = null;
			var f = fragment as Android.App.Fragment;
			// Only OnCreate and OnCreateView run here, with no saved state; Android would also
			// attach the fragment, carry it on through OnStart and its other lifecycle steps, and
			// set its Tag from the tag attribute.
			if (f != null) { f.Activity = activity; f.Id = holder.Id; f.OnCreate(null); v = f.OnCreateView(inflater, holder, null); f.View = v; }
			var f4 = fragment as Android.Support.V4.App.Fragment;
			if (f4 != null) { f4.Activity = activity; f4.Id = holder.Id; f4.OnCreate(null); v = f4.OnCreateView(inflater, holder, null); f4.View = v; }
			if (v != null) holder.AddView(v);
			return holder;
		}

		static View Create(Type type, Context context)
		{
			var c = type.GetConstructor(new[] { typeof(Context) });
			// The attribute set passed is null, where Android's inflater gives the element's XML
			// attributes.
			View v = c != null ? (View)c.Invoke(new object[] { context })
				: type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) }) != null ? (View)Activator.CreateInstance(type, context, null)
				: (View)Activator.CreateInstance(type);
			v.Context = context;
			return v;
		}

		/// <summary>
		/// Element name to class: short names are Android.Widget / Android.Views / Android.Webkit;
		/// full names match a loaded class case-insensitively (com.facebook. is Xamarin.Facebook.,
		/// com.google.android.gms. is Android.Gms.). Unknown elements become plain views.
		/// </summary>
		static Type ViewType(string name, bool hasChildren, bool any = false)
		{
			lock (types)
			{
				Type t;
				if (!types.TryGetValue(name, out t))
				{
					var candidates = new List<string>();
					if (!name.Contains('.'))
						candidates.AddRange(new[] { "Android.Widget." + name, "Android.Views." + name, "Android.Webkit." + name });
					else
					{
						candidates.Add(name);
						if (name.StartsWith("com.facebook.")) candidates.Add("Xamarin.Facebook." + name.Substring(13));
						if (name.StartsWith("com.google.android.gms.")) candidates.Add("Android.Gms." + name.Substring(23));
					}
					var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where(x => x != null).ToArray(); } });
					var list = all.Where(x => x.IsPublic || x.IsNestedPublic).ToList();
					t = candidates.Select(c => list.FirstOrDefault(x => string.Equals(x.FullName, c, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(x => x != null && (any || typeof(View).IsAssignableFrom(x)));
					types[name] = t;
				}
				// An element whose class is not found becomes a FrameLayout (when it has children)
				// or a plain View, unlike Android, whose inflater throws an InflateException.
				if (t == null && !any) return hasChildren ? typeof(Android.Widget.FrameLayout) : typeof(View);
				return t;
			}
		}
	}
}
