// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res:
// contexts, intents, package info and the app's resources and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
	public abstract partial class Context
	{
		public const string ConnectivityService = "connectivity";
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";
		public const string TelephonyService = "phone";

		public virtual Res.AssetManager Assets { get { return Res.AssetManager.Instance; } }
		public virtual Res.Resources Resources { get { return Res.Resources.Instance; } }
		public virtual string PackageName { get { return PM.PackageManager.Instance.ManifestPackage; } }
		public virtual PM.PackageManager PackageManager { get { return PM.PackageManager.Instance; } }
		public virtual Context ApplicationContext { get { return Android.App.Application.Context; } }

		public string GetString(int resId) { return Resources.GetString(resId); }

		public virtual object GetSystemService(string name) { return Host.SystemService(this, name); }

		/// <summary>Explicit intents start an activity of the app; implicit ones leave it.</summary>
		public virtual void StartActivity(Intent intent) { Host.StartActivity(this, intent); }

		public virtual void SendBroadcast(Intent intent) { Host.Broadcasts.Add(intent.Describe()); }
	}

	public enum TrimMemory { Complete = 80 }

	public partial class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraIntent = "android.intent.extra.INTENT";

		/// <summary>The activity class of an explicit intent.</summary>
		public Type Component { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		Bundle extras;
		public Bundle Extras { get { return extras; } }

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context context, Type type) { Component = type; }

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Android.Net.Uri uri) { Data = uri; return this; }
		/// <summary>
		/// The category is dropped in this stub, unlike Android, which stores it on the intent.
		/// </summary>
		public Intent AddCategory(string category) { return this; }

		Bundle Bag { get { return extras ?? (extras = new Bundle()); } }
		public Intent PutExtra(string name, string value) { Bag.Put(name, value); return this; }
		public Intent PutExtra(string name, int value) { Bag.Put(name, value); return this; }
		public Intent PutExtra(string name, bool value) { Bag.Put(name, value); return this; }
		public Intent PutExtra(string name, Intent value) { Bag.Put(name, value); return this; }

		public string GetStringExtra(string name) { return extras == null ? null : extras.GetString(name); }
		public int GetIntExtra(string name, int defaultValue) { return extras == null ? defaultValue : extras.GetInt(name, defaultValue); }

		public static Intent CreateChooser(Intent target, string title)
		{
			// The title is dropped in this stub, unlike Android, which passes it as the chooser's
			// title extra.
			return new Intent(ActionChooser).PutExtra(ExtraIntent, target);
		}

		/// <summary>One line for the record of what left the app.</summary>
		public string Describe()
		{
			var target = Action == ActionChooser && extras != null ? extras.Get(ExtraIntent) as Intent : null;
			if (target != null) return "chooser: " + target.Describe();
			string s = Action ?? (Component != null ? Component.Name : "");
			if (Data != null) s += " " + Data;
			if (extras != null && extras.KeySet().Count > 0)
				s += " {" + string.Join(", ", extras.KeySet().Select(k => k + "=" + extras.Get(k))) + "}";
			return s;
		}
	}

	public abstract partial class BroadcastReceiver
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Permission { get; set; }
	}

	public class IntentSender : Java.Lang.Object
	{
		public class SendIntentException : Java.Lang.Throwable { }
	}

	public interface IDialogInterface
	{
		void Dismiss();
		void Cancel();
	}

	public interface IDialogInterfaceOnClickListener { }

	public interface IDialogInterfaceOnKeyListener
	{
		bool OnKey(IDialogInterface dialog, Android.Views.Keycode keyCode, Android.Views.KeyEvent e);
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1 }

	[Flags]
	public enum ConfigChanges { Orientation = 128 }

	[Flags]
	public enum PackageInfoFlags { Activities = 1 }

	public class PackageInfo : Java.Lang.Object
	{
		public string VersionName;
	}

	public class ApplicationInfo : Java.Lang.Object { public string PackageName; }
	public class ActivityInfo : Java.Lang.Object { public string Name; public ApplicationInfo ApplicationInfo; }
	public class ResolveInfo : Java.Lang.Object { public ActivityInfo ActivityInfo; }

	/// <summary>Answers from the app's Properties/AndroidManifest.xml copied beside its assembly.</summary>
	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		public class NameNotFoundException : Java.Lang.Throwable { public NameNotFoundException(string m) : base(m) { } }

		System.Xml.Linq.XElement Manifest
		{
			get
			{
				string path = Path.Combine(Host.AppDir, "Properties", "AndroidManifest.xml");
				return File.Exists(path) ? System.Xml.Linq.XElement.Load(path) : new System.Xml.Linq.XElement("manifest");
			}
		}
		static readonly System.Xml.Linq.XNamespace A = "http://schemas.android.com/apk/res/android";

		internal string ManifestPackage { get { return (string)Manifest.Attribute("package") ?? "privotec"; } }

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			// Only the app's own package is known in this stub. Android answers for any installed
			// package.
			if (packageName != ManifestPackage) throw new NameNotFoundException(packageName);
			return new PackageInfo { VersionName = (string)Manifest.Attribute(A + "versionName") };
		}

		/// <summary>The app's launcher activity (the one marked MainLauncher).</summary>
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			var list = new List<ResolveInfo>();
			var main = Host.MainLauncher();
			// Only the app's launcher activity for ActionMain is returned, and categories and
			// flags are ignored. Android resolves the intent against every installed app.
			if (main != null && intent.Action == Intent.ActionMain)
				list.Add(new ResolveInfo { ActivityInfo = new ActivityInfo { Name = main.FullName, ApplicationInfo = new ApplicationInfo { PackageName = ManifestPackage } } });
			return list;
		}
	}
}

namespace Android.Content.Res
{
	/// <summary>Reads the app's Assets folder copied beside its assembly.</summary>
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager();
		internal static string PathOf(string name) { return Path.Combine(Host.AppDir, "Assets", name); }
	}

	public class ColorStateList : Java.Lang.Object
	{
		public ColorStateList(int color) { DefaultColor = color; }
		public int DefaultColor { get; }
	}

	/// <summary>The app's values (strings, colors) and drawables by resource id.</summary>
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();

		public class NotFoundException : Java.Lang.Throwable { public NotFoundException(string m) : base(m) { } }

		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

		static string Named(string kind, int id)
		{
			string name = AppResources.Name(kind, id);
			if (name == null) throw new NotFoundException(kind + " resource 0x" + id.ToString("x"));
			return name;
		}

		public string GetString(int id)
		{
			string name = Named("String", id);
			string value;
			if (!AppResources.Values("string").TryGetValue(name, out value)) throw new NotFoundException("string " + name);
			return value;
		}

		public int GetColor(int id) { return AppResources.Color(Named("Color", id)); }
		public ColorStateList GetColorStateList(int id) { return new ColorStateList(GetColor(id)); }

		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			// The returned Drawable carries only the resource name, with no image data.
			return new Android.Graphics.Drawables.Drawable { Name = Named("Drawable", id) };
		}
	}
}
