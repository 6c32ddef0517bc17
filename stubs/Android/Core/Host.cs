// Stand-in for the Android runtime around the app: the UI loop (one thread with a
// SynchronizationContext), the activity stack and its lifecycle, dialogs on screen, system
// services, and the records of what left the app (opened outside, notifications, broadcasts).
// The device (stubs/Device) and the tests drive the app through the methods in Driver.cs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public static partial class Host
	{
		// ---- the app ----

		/// <summary>The app's assembly (its Resource class, layouts and assets sit beside it).</summary>
		public static Assembly AppAssembly { get; set; }
		public static string AppDir { get { return AppAssembly != null ? Path.GetDirectoryName(AppAssembly.Location) : AppContext.BaseDirectory; } }

		// ---- what the app did outside its screens ----

		public static readonly List<Activity> Activities = new List<Activity>();
		public static readonly List<Dialog> Dialogs = new List<Dialog>();
		/// <summary>Implicit intents (browser, chooser, settings): the app left to another app.</summary>
		public static readonly List<string> OpenedOutside = new List<string>();
		public static readonly List<string> Notifications = new List<string>();
		public static readonly List<string> Broadcasts = new List<string>();
		public static readonly List<string> Toasts = new List<string>();
		/// <summary>Exceptions the app left unhandled on the UI loop (a crash on a phone).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>JavaScript interfaces registered by WebViews, by name.</summary>
		public static readonly Dictionary<string, Java.Lang.Object> JsInterfaces = new Dictionary<string, Java.Lang.Object>();

		/// <summary>Network on or off (ConnectivityManager.ActiveNetworkInfo is null when off).</summary>
		public static bool Connected = true;
		/// <summary>Last position the device set with "gps".</summary>
		public static double? Latitude, Longitude;

		// ---- hooks the other stand-ins register ----

		/// <summary>Delivers a push message (its extras) to the app; set by the push stand-in.</summary>
		public static Action<IDictionary<string, string>> OnPush;
		/// <summary>Delivers a new position; set by the location stand-in.</summary>
		public static Action<double, double> OnGps;
		/// <summary>Completes a pending sign-in with the account name, or cancels it (null).</summary>
		public static Action<string> OnSignIn;
		/// <summary>Called after a WebView page loaded (on the UI loop).</summary>
		public static Action<Android.Webkit.WebView, string> PageLoaded;
		/// <summary>Extra lines for the screen (e.g. map markers); each returns null or text.</summary>
		public static readonly List<Func<string>> ScreenExtras = new List<Func<string>>();
		/// <summary>Taps on things that are not views (e.g. a map marker by title); true if handled.</summary>
		public static readonly List<Func<string, bool>> TapHooks = new List<Func<string, bool>>();

		// ---- the UI loop ----

		sealed class LoopContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) { Host.Post(() => d(state)); }
			public override void Send(SendOrPostCallback d, object state) { Run(() => d(state)); }
			public override void OperationStarted() { Interlocked.Increment(ref asyncOps); }
			public override void OperationCompleted() { Interlocked.Decrement(ref asyncOps); }
			public override SynchronizationContext CreateCopy() { return this; }
		}

		static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		static Thread uiThread;
		static int pending, asyncOps;
		/// <summary>
		/// Calls in flight outside the loop (e.g. HTTP); the MobileServices stand-in wraps its calls
		/// in BeginCall/EndCall so WaitIdle waits for them.
		/// </summary>
		public static int InFlight;
		public static void BeginCall() { Interlocked.Increment(ref InFlight); }
		public static void EndCall() { Interlocked.Decrement(ref InFlight); }

		public static bool IsUiThread { get { return Thread.CurrentThread == uiThread; } }

		static void EnsureLoop()
		{
			if (uiThread != null) return;
			lock (queue)
			{
				if (uiThread != null) return;
				var t = new Thread(() =>
				{
					SynchronizationContext.SetSynchronizationContext(new LoopContext());
					foreach (var action in queue.GetConsumingEnumerable())
					{
						try { action(); }
						catch (Exception e) { lock (Errors) Errors.Add(e); Console.Error.WriteLine("E/AndroidRuntime: " + e); }
						finally { Interlocked.Decrement(ref pending); }
					}
				}) { IsBackground = true, Name = "main" };
				t.Start();
				uiThread = t;
			}
		}

		/// <summary>Queues work on the UI loop.</summary>
		public static void Post(Action action)
		{
			EnsureLoop();
			Interlocked.Increment(ref pending);
			queue.Add(action);
		}

		/// <summary>Queues work on the UI loop after a delay; WaitIdle waits for it.</summary>
		public static void PostDelayed(Action action, long delayMillis)
		{
			Interlocked.Increment(ref pending);
			Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis))).ContinueWith(_ => { Post(action); Interlocked.Decrement(ref pending); });
		}

		internal static void RunOnUiThread(Action action) { if (IsUiThread) action(); else Post(action); }

		/// <summary>Runs work on the UI loop and waits for it; its exception is rethrown.</summary>
		public static void Run(Action action)
		{
			if (IsUiThread) { action(); return; }
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
				done.Wait();
			}
			if (error != null) throw new TargetInvocationException(error.Message, error);
		}

		public static T Run<T>(Func<T> func) { T r = default(T); Run(() => { r = func(); }); return r; }

		/// <summary>
		/// Waits until the loop is idle: nothing queued, no async handler (async void) awaiting and
		/// no call in flight, for a short quiet spell. False if still busy at the timeout.
		/// </summary>
		public static bool WaitIdle(int timeoutMs = 20000)
		{
			var sw = Stopwatch.StartNew();
			int quiet = 0;
			while (sw.ElapsedMilliseconds < timeoutMs)
			{
				if (Volatile.Read(ref pending) == 0 && Volatile.Read(ref asyncOps) == 0 && Volatile.Read(ref InFlight) == 0)
				{
					if (++quiet >= 10) return true;
				}
				else quiet = 0;
				Thread.Sleep(10);
			}
			return false;
		}

		// ---- activities ----

		public static Activity Top { get { lock (Activities) return Activities.LastOrDefault(a => !a.IsFinishing) ?? Activities.LastOrDefault(); } }

		/// <summary>The app's activity marked [Activity(MainLauncher = true)].</summary>
		public static Type MainLauncher()
		{
			if (AppAssembly == null) return null;
			return AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
		}

		internal static void StartActivity(Context from, Intent intent)
		{
			if (intent.Component == null || !typeof(Activity).IsAssignableFrom(intent.Component))
			{
				lock (OpenedOutside) OpenedOutside.Add(intent.Describe());
				return;
			}
			Post(() => Launch(intent));
		}

		static void Launch(Intent intent)
		{
			if (AppAssembly == null) AppAssembly = intent.Component.Assembly;
			var prev = Activities.LastOrDefault(a => !a.IsFinishing);
			if (prev != null) prev.OnPause();
			var act = (Activity)Activator.CreateInstance(intent.Component);
			act.Intent = intent;
			lock (Activities) Activities.Add(act);
			act.OnCreate(null);
			if (!act.IsFinishing)
			{
				act.OnPostCreate(null);
				act.OnStart();
				act.OnResume();
			}
			if (prev != null)
			{
				prev.OnSaveInstanceState(new Android.OS.Bundle());
				prev.OnStop();
			}
		}

		internal static void Finish(Activity act)
		{
			if (act.IsFinishing) return;
			act.IsFinishing = true;
			Post(() => Teardown(act));
		}

		static void Teardown(Activity act)
		{
			if (act.IsDestroyed) return;
			bool wasTop = act == Activities.LastOrDefault();
			act.OnPause();
			lock (Activities) Activities.Remove(act);
			foreach (var d in Dialogs.Where(d => d.Context == act).ToList()) d.Dismiss();
			var next = Activities.LastOrDefault(a => !a.IsFinishing);
			if (wasTop && next != null)
			{
				next.OnRestart();
				next.OnStart();
				next.OnResume();
			}
			act.OnStop();
			act.OnDestroy();
			act.IsDestroyed = true;
		}

		internal static object SystemService(Context context, string name)
		{
			switch (name)
			{
				case Context.ConnectivityService: return new Android.Net.ConnectivityManager();
				case Context.LayoutInflaterService: return new LayoutInflater(context);
				case Context.TelephonyService: return new Android.Telephony.TelephonyManager();
				case Context.LocationService:
					var t = typeof(Host).Assembly.GetType("Android.Locations.LocationManager");
					return t == null ? null : Activator.CreateInstance(t, true);
			}
			return null;
		}

		// ---- fragments and dialogs ----

		internal static object FindFragment(Activity activity, int id, string tag)
		{
			if (activity == null) return null;
			var f = activity.Fragments.FirstOrDefault(x => id != 0 ? x.Item1 == id : x.Item2 == tag);
			if (f != null) return f.Item3;
			if (tag == null) return null;
			var d = Dialogs.FirstOrDefault(x => x.Context == activity && FragmentTag(x) == tag);
			return d == null ? null : d.Fragment;
		}

		static string FragmentTag(Dialog d)
		{
			var f = d.Fragment as Fragment;
			var f4 = d.Fragment as Android.Support.V4.App.Fragment;
			return f != null ? f.Tag : f4 != null ? f4.Tag : null;
		}

		/// <summary>Shows a dialog fragment: OnCreate, OnCreateDialog (none: nothing shows), OnCreateView, then OnStart/OnResume.</summary>
		internal static void ShowDialogFragment(object fragment, Activity activity, string tag, Action onCreate, Func<Dialog> onCreateDialog,
			Func<LayoutInflater, View> onCreateView, Action<View> viewCreated, Action start, Action<Activity, Dialog> attach)
		{
			attach(activity, null);
			onCreate();
			var dialog = onCreateDialog();
			if (dialog == null) return;
			attach(activity, dialog);
			var view = onCreateView(new LayoutInflater(activity));
			if (view != null) { dialog.SetContentView(view); viewCreated(view); }
			dialog.Fragment = fragment;
			dialog.DismissListener = fragment as IDialogInterfaceOnDismissListener;
			dialog.Show();
			start();
		}

		internal static void Notify(int id, Notification n)
		{
			string to = n.ContentIntent != null && n.ContentIntent.Intent.Component != null ? " -> " + n.ContentIntent.Intent.Component.Name : "";
			lock (Notifications) Notifications.Add("#" + id + " " + n.Title + ": " + n.Text + to);
			if (n.ContentIntent != null) NotificationIntents["notification " + id] = n.ContentIntent.Intent;
		}

		/// <summary>What tapping a posted notification ("notification ID") starts.</summary>
		internal static readonly Dictionary<string, Intent> NotificationIntents = new Dictionary<string, Intent>();
	}
}
