// Stand-in for the person holding the phone: the driving API the device (stubs/Device) and the
// tests use: start the app, find views by id name, tap, type, pick, back, home, push, gps,
// network, sign-in, JavaScript calls, and the screen as text. Each action runs on the UI loop and
// returns once the app is idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public static partial class Host
	{
		/// <summary>Loads the app and starts its launcher activity (or the named activity class).</summary>
		public static void Start(Assembly app, string activityClass = null)
		{
			AppAssembly = app;
			// The app's personal folder exists on a phone; on .NET it is $HOME/Documents.
			Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
			Gcm.Client.GcmClient.Restore();
			var type = activityClass == null ? MainLauncher() : app.GetTypes().FirstOrDefault(t => t.Name == activityClass || t.FullName == activityClass);
			if (type == null) throw new DeviceException(activityClass == null ? "no activity has MainLauncher = true" : "no activity " + activityClass);
			Run(() => Application.Context.StartActivity(new Intent(Application.Context, type)));
			WaitIdle();
		}

		/// <summary>Forgets the screens and records (for a fresh test); the app's own statics stay.</summary>
		public static void Reset()
		{
			WaitIdle(5000);
			Run(() =>
			{
				lock (Activities) Activities.Clear();
				Dialogs.Clear();
				OpenedOutside.Clear(); Notifications.Clear(); NotificationIntents.Clear(); Broadcasts.Clear(); Toasts.Clear();
				lock (Errors) Errors.Clear();
				JsInterfaces.Clear();
				OnPush = null; OnGps = null; OnSignIn = null;
				Connected = true; Latitude = null; Longitude = null;
				Android.Locations.LocationManager.SetGpsEnabled(true);
				seen.Clear();
			});
		}

		/// <summary>A command the device cannot carry out (no such view, nothing pending...).</summary>
		public class DeviceException : Exception { public DeviceException(string message) : base(message) { } }

		/// <summary>Runs a device action on the UI loop; what the app throws is a crash (Errors), as on a phone.</summary>
		static void Act(Action action)
		{
			Run(() =>
			{
				try { action(); }
				catch (DeviceException) { throw; }
				catch (Exception e) { lock (Errors) Errors.Add(e); Console.Error.WriteLine("E/AndroidRuntime: " + e); }
			});
			WaitIdle();
		}

		// ---- finding views ----

		/// <summary>What is on screen, top first: open dialogs (last shown first), then the top activity.</summary>
		static List<View> Roots()
		{
			var roots = Dialogs.AsEnumerable().Reverse().Select(d => d.ContentView).Where(v => v != null).ToList();
			var top = Top;
			if (top != null && top.ContentView != null) roots.Add(top.ContentView);
			return roots;
		}

		/// <summary>
		/// Visible views under a root, with depth; lists and pagers include their items, which
		/// they get from their adapters as showing the screen does.
		/// </summary>
		static IEnumerable<KeyValuePair<View, int>> Walk(View v, int depth)
		{
			if (v == null || v.Visibility != ViewStates.Visible) yield break;
			yield return new KeyValuePair<View, int>(v, depth);
			var children = new List<View>();
			var av = v as AdapterView;
			if (av != null) { av.LoadItems(); children.AddRange(av.ItemViews.Where(i => i != null)); }
			var pager = v as ViewPager;
			if (pager != null) { pager.LoadPages(); children.AddRange(pager.Pages.OfType<View>().Where(p => p.Parent != pager)); }
			var g = v as ViewGroup;
			if (g != null)
			{
				var drawers = g as DrawerLayout;
				children.InsertRange(0, g.Children.Where(c => drawers == null || c != drawers.Drawer || drawers.IsDrawerOpen(c)));
			}
			foreach (var c in children)
				foreach (var x in Walk(c, depth + 1)) yield return x;
		}

		static List<View> Visible() { return Roots().SelectMany(r => Walk(r, 0)).Select(p => p.Key).ToList(); }

		static string IdName(View v) { return v.Id == 0 ? null : AppResources.Name("Id", v.Id) ?? v.Id.ToString(); }

		/// <summary>The first visible view with that id name (Resource.Id.x), or null.</summary>
		public static View FindView(string idName)
		{
			return Run(() => Visible().FirstOrDefault(v => IdName(v) == idName));
		}

		// ---- actions ----

		/// <summary>
		/// Taps a view by id name; else a dialog button or a visible button/text with that text;
		/// else a posted notification ("notification ID"); else the other stand-ins' tap hooks (map markers). A disabled view ignores the tap.
		/// </summary>
		public static void Tap(string target)
		{
			Act(() =>
			{
				var views = Visible();
				var v = views.FirstOrDefault(x => IdName(x) == target);
				if (v == null)
				{
					foreach (var d in Dialogs.AsEnumerable().Reverse())
					{
						var b = d.Buttons.FirstOrDefault(x => string.Equals(x.Key, target, StringComparison.OrdinalIgnoreCase));
						if (b.Value != null) { b.Value(); return; }
					}
					v = views.OfType<Button>().FirstOrDefault(x => string.Equals(x.Text.Trim(), target, StringComparison.OrdinalIgnoreCase))
						?? views.OfType<TextView>().FirstOrDefault(x => string.Equals(x.Text.Trim(), target, StringComparison.OrdinalIgnoreCase));
				}
				Intent notified;
				if (v == null && NotificationIntents.TryGetValue(target, out notified))
				{
					NotificationIntents.Remove(target);
					Application.Context.StartActivity(notified);
					return;
				}
				if (v == null)
				{
					if (TapHooks.Any(h => h(target))) return;
					throw new DeviceException("nothing to tap named '" + target + "'");
				}
				Click(v);
			});
		}

		/// <summary>A list row holding a focusable view (a button, say): on a phone that view takes the row's focus, so tapping the row clicks no item.</summary>
		static bool TakesRowTap(View row) { return Walk(row, 0).Skip(1).Any(p => p.Key.Focusable); }

		static void Click(View v)
		{
			for (View p = v; p != null; p = p.Parent) if (!p.Enabled) return;
			if (v.HasClickHandler || v is CompoundButton) { v.PerformClick(); return; }
			for (View item = v; item != null; item = item.Parent)
			{
				var list = item.Parent as AdapterView;
				if (list != null && list.ItemViews.Contains(item) && !(list is Spinner))
				{
					if (TakesRowTap(item)) return;
					int pos = list.ItemViews.IndexOf(item);
					list.PerformItemClick(item, pos, list.RawAdapter.GetItemId(pos));
					return;
				}
				if (item.HasClickHandler) { item.PerformClick(); return; }
			}
			v.PerformClick();
		}

		/// <summary>Types text into a view (sets its Text); with no such view, sets an open date dialog (yyyy-MM-dd).</summary>
		public static void TypeText(string idName, string text)
		{
			Act(() =>
			{
				var v = Visible().FirstOrDefault(x => IdName(x) == idName) as TextView;
				if (v == null)
				{
					var picker = Dialogs.OfType<DatePickerDialog>().LastOrDefault();
					if (picker == null) throw new DeviceException("no visible text view '" + idName + "'");
					picker.DatePicker.DateTime = DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
					return;
				}
				if (!v.Enabled) throw new DeviceException("'" + idName + "' is disabled");
				v.Text = text;
			});
		}

		/// <summary>Picks position n: a spinner's item (ItemSelected), a list's item (ItemClick), a pager's page.</summary>
		public static void Pick(string idName, int n)
		{
			Act(() =>
			{
				var v = Visible().FirstOrDefault(x => IdName(x) == idName);
				if (v == null) throw new DeviceException("no visible view '" + idName + "'");
				if (!v.Enabled) throw new DeviceException("'" + idName + "' is disabled");
				var spinner = v as Spinner;
				var list = v as ListView;
				var pager = v as ViewPager;
				if (spinner != null)
				{
					if (n < 0 || n >= spinner.Count) throw new DeviceException(idName + " has " + spinner.Count + " items");
					spinner.SetSelection(n);
				}
				else if (list != null)
				{
					if (n < 0 || n >= list.ItemViews.Count) throw new DeviceException(idName + " has " + list.ItemViews.Count + " items");
					if (TakesRowTap(list.ItemViews[n])) throw new DeviceException("row " + n + " of " + idName + " holds a focusable view, which takes the row's tap");
					list.PerformItemClick(list.ItemViews[n], n, list.RawAdapter.GetItemId(n));
				}
				else if (pager != null) pager.SetCurrentItem(n, true);
				else throw new DeviceException(idName + " is a " + v.GetType().Name + ", not a list");
			});
		}

		/// <summary>The back key: cancels the top dialog if it allows it, closes an open drawer, or runs OnBackPressed.</summary>
		public static void Back()
		{
			Act(() =>
			{
				var d = Dialogs.LastOrDefault();
				if (d != null)
				{
					var f = d.Fragment as DialogFragment;
					var f4 = d.Fragment as Android.Support.V4.App.DialogFragment;
					bool cancelable = f != null ? f.Cancelable : f4 != null ? f4.Cancelable : d.Cancelable;
					if (cancelable) d.Cancel();
					return;
				}
				var top = Top;
				if (top == null) return;
				var drawer = Visible().OfType<DrawerLayout>().FirstOrDefault(x => x.Open.Count > 0);
				if (drawer != null) { drawer.CloseDrawer(drawer.Drawer); return; }
				top.OnBackPressed();
			});
		}

		/// <summary>The toolbar's up/drawer button: its navigation listener, else OnOptionsItemSelected(Android.Resource.Id.Home).</summary>
		public static void Home()
		{
			Act(() =>
			{
				var top = Top;
				if (top == null) return;
				var compat = top as Android.Support.V7.App.AppCompatActivity;
				var toolbar = compat != null ? compat.SupportToolbar : null;
				if (toolbar != null && toolbar.RaiseNavigationClick()) return;
				top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home));
			});
		}

		/// <summary>Calls a method of a registered JavaScript interface, as the page's script would.</summary>
		public static void Js(string name, string method, params string[] args)
		{
			Act(() =>
			{
				Java.Lang.Object target;
				if (!JsInterfaces.TryGetValue(name, out target)) throw new DeviceException("no JavaScript interface '" + name + "'");
				var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) throw new DeviceException(name + " has no method " + method + " with " + args.Length + " arguments");
				var values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
				m.Invoke(target, values);
			});
		}

		/// <summary>Delivers a push message with these extras (the app must have registered for push).</summary>
		public static void Push(IDictionary<string, string> extras)
		{
			Act(() =>
			{
				if (OnPush == null) throw new DeviceException("the app has not registered for push");
				OnPush(extras);
			});
		}

		/// <summary>Sets the device position and reports it to the location stand-in.</summary>
		public static void Gps(double latitude, double longitude)
		{
			Act(() =>
			{
				Latitude = latitude; Longitude = longitude;
				if (OnGps != null) OnGps(latitude, longitude);
			});
		}

		/// <summary>Turns the network on or off.</summary>
		public static void Net(bool on) { Connected = on; }

		/// <summary>Completes the pending sign-in as this account name, or cancels it (null).</summary>
		public static void SignIn(string name)
		{
			Act(() =>
			{
				if (OnSignIn == null) throw new DeviceException("no sign-in is pending");
				OnSignIn(name);
			});
		}

		// ---- the screen ----

		static readonly Dictionary<string, int> seen = new Dictionary<string, int>();

		static IEnumerable<string> Fresh(string key, IList<string> records)
		{
			int from;
			seen.TryGetValue(key, out from);
			var lines = records.Skip(from).ToList();
			seen[key] = records.Count;
			return lines;
		}

		static string Describe(View v)
		{
			var sb = new StringBuilder();
			sb.Append(IdName(v) ?? "-").Append(' ').Append(v.GetType().Name);
			var text = v as TextView;
			if (text != null)
			{
				sb.Append(" \"").Append(text.Text.Replace("\n", "\\n")).Append('"');
				if (text.Text.Length == 0 && !string.IsNullOrEmpty(text.Hint)) sb.Append(" hint \"").Append(text.Hint).Append('"');
			}
			var check = v as CompoundButton;
			if (check != null) sb.Append(check.Checked ? " [x]" : " [ ]");
			var spinner = v as Spinner;
			if (spinner != null) sb.Append(" selected ").Append(spinner.SelectedItemPosition);
			var pager = v as ViewPager;
			if (pager != null) sb.Append(" page ").Append(pager.CurrentItem);
			var image = v as ImageView;
			if (image != null && image.Drawable != null) sb.Append(" image ").Append(image.Drawable);
			var web = v as Android.Webkit.WebView;
			if (web != null) sb.Append(" url ").Append(web.Url);
			if (text != null && text.TransformationMethod is Android.Text.Method.PasswordTransformationMethod) sb.Append(" (masked)");
			if (!v.Enabled) sb.Append(" (disabled)");
			if (v.Selected) sb.Append(" [selected]");
			return sb.ToString();
		}

		static void Dump(StringBuilder sb, View root)
		{
			foreach (var p in Walk(root, 0))
			{
				var v = p.Key;
				bool item = v.Parent is AdapterView && ((AdapterView)v.Parent).ItemViews.Contains(v)
					|| v.Parent is ViewPager && ((ViewPager)v.Parent).Pages.Contains(v);
				bool show = IdName(v) != null || v is AdapterView || v is ViewPager || (v is TextView && ((TextView)v).Text.Length > 0);
				string indent = new string(' ', 2 * p.Value);
				if (item)
				{
					int i = v.Parent is AdapterView ? ((AdapterView)v.Parent).ItemViews.IndexOf(v) : ((ViewPager)v.Parent).Pages.IndexOf(v);
					sb.Append(indent).Append('[').Append(i).Append("] ").AppendLine(show ? Describe(v) : v.GetType().Name + (v.Selected ? " [selected]" : ""));
				}
				else if (show) sb.Append(indent).AppendLine(Describe(v));
			}
		}

		/// <summary>
		/// The screen as text: top activity, its visible views (id name, type, text, checked,
		/// disabled), list/spinner/pager items, open dialogs, the other stand-ins' lines (map
		/// markers), and what left the app, was notified, toasted or crashed since the last call.
		/// </summary>
		public static string Screen()
		{
			return Run(() =>
			{
				var sb = new StringBuilder();
				var top = Top;
				if (top == null) sb.AppendLine("(no activity: the app is closed)");
				else
				{
					sb.Append("activity ").AppendLine(top.GetType().Name);
					Dump(sb, top.ContentView);
				}
				foreach (var d in Dialogs.ToList())
				{
					sb.Append("dialog ").AppendLine((d.Fragment ?? d).GetType().Name);
					if (d.MessageText != null) sb.Append("  message \"").Append(d.MessageText).AppendLine("\"");
					var picker = d as DatePickerDialog;
					if (picker != null) sb.Append("  date ").AppendLine(picker.DatePicker.DateTime.ToString("yyyy-MM-dd"));
					if (d.Buttons.Count > 0) sb.Append("  buttons ").AppendLine(string.Join(" ", d.Buttons.Select(b => "[" + b.Key + "]")));
					if (d.ContentView != null) Dump(sb, d.ContentView);
				}
				foreach (var extra in ScreenExtras.ToList())
				{
					var s = extra();
					if (!string.IsNullOrEmpty(s)) sb.AppendLine(s.TrimEnd());
				}
				foreach (var s in Fresh("out", OpenedOutside)) sb.Append("opened outside: ").AppendLine(s);
				foreach (var s in Fresh("notif", Notifications)) sb.Append("notified: ").AppendLine(s);
				foreach (var s in Fresh("broadcast", Broadcasts)) sb.Append("broadcast: ").AppendLine(s);
				foreach (var s in Fresh("toast", Toasts)) sb.Append("toast: ").AppendLine(s);
				List<string> errors;
				lock (Errors) errors = Errors.Select(e => e.GetType().Name + ": " + e.Message).ToList();
				foreach (var s in Fresh("crash", errors)) sb.Append("crash: ").AppendLine(s);
				return sb.ToString();
			});
		}
	}
}
