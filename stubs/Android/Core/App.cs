// Stand-in for Mono.Android's Android.App: activities (lifecycle driven by Host), the manifest
// attributes, fragments and dialog fragments, dialogs, notifications and pending intents.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	public partial class Activity
	{
		public Intent Intent { get; set; }
		public bool IsFinishing { get; internal set; }
		internal bool IsDestroyed;
		internal View ContentView;
		internal readonly List<Tuple<int, string, object>> Fragments = new List<Tuple<int, string, object>>();

		FragmentManager fragmentManager;
		public FragmentManager FragmentManager { get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); } }
		public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }
		public Window Window { get; } = new Window();
		public string Title { get; set; }
		public Application Application { get { return Application.Current; } }
		public override Context ApplicationContext { get { return Application.Current; } }

		protected internal virtual void OnCreate(Bundle savedInstanceState) { }
		protected internal virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected internal virtual void OnStart() { }
		protected internal virtual void OnRestart() { }
		protected internal virtual void OnResume() { }
		protected internal virtual void OnPause() { }
		protected internal virtual void OnStop() { }
		protected internal virtual void OnDestroy() { }
		protected internal virtual void OnSaveInstanceState(Bundle outState) { }
		protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() { Finish(); }
		public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
		public virtual void OnLowMemory() { }
		public virtual void OnTrimMemory(TrimMemory level) { }

		public virtual void SetContentView(int layoutResID) { SetContentView(LayoutInflater.Inflate(layoutResID, null)); }
		public virtual void SetContentView(View view) { ContentView = view; }

		public View FindViewById(int id) { return ContentView == null ? null : ContentView.FindViewById(id); }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

		public virtual void Finish() { Host.Finish(this); }
		public void FinishAffinity() { foreach (var a in Host.Activities.ToList()) a.Finish(); }

		public void RunOnUiThread(Action action) { Host.RunOnUiThread(action); }
		public void RunOnUiThread(Java.Lang.IRunnable runnable) { Host.RunOnUiThread(runnable.Run); }
		/// <summary>
		/// Does nothing in this stub, unlike Android, which updates the title-bar progress.
		/// </summary>
		public void SetProgress(int progress) { }
		/// <summary>Another app's screen (e.g. a sign-in resolution): recorded as opened outside.</summary>
		public void StartIntentSenderForResult(IntentSender intent, int requestCode, Intent fillInIntent, int flagsMask, int flagsValues, int extraFlags)
		{
			// Only recorded in this stub. Nothing ever comes back to OnActivityResult, unlike
			// Android, which delivers the other screen's result there.
			lock (Host.OpenedOutside) Host.OpenedOutside.Add("intent sender: " + intent);
		}
	}

	public partial class Application
	{
		static Application current;
		internal static Application Current { get { return current ?? (current = new Application()); } set { current = value; } }
		/// <summary>The application context.</summary>
		public static Context Context { get { return Current; } }
		public virtual void OnCreate() { }
	}

	public abstract partial class Service
	{
		public virtual void OnCreate() { }
	}

	// ---- manifest attributes ----

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Label { get; set; }
		public string Theme { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
	}

	// ---- fragments (framework) ----

	public partial class Fragment : Java.Lang.Object
	{
		public Activity Activity { get; internal set; }
		public FragmentManager FragmentManager { get { return Activity == null ? null : Activity.FragmentManager; } }
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		internal int Id;
		public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnStart() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnDestroy() { }

		public void StartActivity(Intent intent) { Activity.StartActivity(intent); }
	}

	public enum DialogFragmentStyle { NoTitle = 1 }

	public partial class DialogFragment : Fragment, IDialogInterfaceOnDismissListener
	{
		public const int StyleNoTitle = 1;
		public Dialog Dialog { get; internal set; }
		public bool Cancelable { get; set; } = true;
		/// <summary>False (set once OnCreate has run, as on Android) leaves the fragment without a dialog: nothing shows.</summary>
		public bool ShowsDialog { get; set; } = true;
		internal int Theme;

		/// <summary>
		/// The style is ignored in this stub, unlike Android, where NoTitle removes the dialog's
		/// title area.
		/// </summary>
		public void SetStyle(DialogFragmentStyle style, int theme) { Theme = theme; }
		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity, Theme); }

		/// <summary>Creates the fragment's dialog on the UI loop: OnCreate, OnCreateDialog, OnCreateView, OnStart.</summary>
		public virtual void Show(FragmentManager manager, string tag)
		{
			Host.Post(() => Host.ShowDialogFragment(this, manager.activity, tag,
				() => OnCreate(null), () => ShowsDialog ? OnCreateDialog(null) : null,
				(inf) => OnCreateView(inf, null, null), (v) => { View = v; },
				OnStart, (a, d) => { Activity = a; Tag = tag; Dialog = d; if (d != null) d.Cancelable = Cancelable; }));
		}

		public virtual void Dismiss() { if (Dialog != null) Dialog.Dismiss(); }
		public virtual void OnDismiss(IDialogInterface dialog) { }
		public virtual void OnCancel(IDialogInterface dialog) { }
		void IDialogInterfaceOnDismissListener.OnDismiss(IDialogInterface dialog)
		{
			OnDestroy();
			OnDismiss(dialog);
		}
	}

	public interface IDialogInterfaceOnDismissListener
	{
		void OnDismiss(IDialogInterface dialog);
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Activity activity;
		internal FragmentManager(Activity activity) { this.activity = activity; }

		public T FindFragmentById<T>(int id) where T : Java.Lang.Object { return Host.FindFragment(activity, id, null) as T; }
		public Fragment FindFragmentById(int id) { return Host.FindFragment(activity, id, null) as Fragment; }
		public Fragment FindFragmentByTag(string tag) { return Host.FindFragment(activity, 0, tag) as Fragment; }
	}

	// ---- dialogs ----

	/// <summary>A dialog: holds its message, content view and buttons; Host lists the open ones.</summary>
	public partial class Dialog : IDialogInterface
	{
		public Context Context { get; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; set; } = true;
		public View ContentView { get; private set; }
		public string MessageText { get; protected set; }
		internal readonly List<KeyValuePair<string, Action>> Buttons = new List<KeyValuePair<string, Action>>();
		internal object Fragment;
		internal IDialogInterfaceOnDismissListener DismissListener;

		public Dialog(Context context) { Context = context; }
		/// <summary>
		/// The theme is ignored in this stub, unlike Android, which styles the dialog with it.
		/// </summary>
		public Dialog(Context context, int theme) { Context = context; }

		public virtual void SetContentView(View view) { ContentView = view; }
		public void SetCancelable(bool cancelable) { Cancelable = cancelable; }

		public virtual void Show()
		{
			if (IsShowing) return;
			IsShowing = true;
			Host.Dialogs.Add(this);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Host.Dialogs.Remove(this);
			if (DismissListener != null) DismissListener.OnDismiss(this);
		}

		public virtual void Cancel() { Dismiss(); }
	}

	public class AlertDialog : Dialog
	{
		public AlertDialog(Context context) : base(context) { }

		public class Builder : Java.Lang.Object
		{
			/// <summary>
			/// The context is ignored, and this Builder has none of Android's setters or Create.
			/// </summary>
			public Builder(Context context) { }
		}
	}

	public enum ProgressDialogStyle { Spinner = 0 }

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
		public bool Indeterminate { get; set; }
		public void SetMessage(string message) { MessageText = message; }
		/// <summary>
		/// Ignored in this stub, unlike Android, which switches between spinner and bar.
		/// </summary>
		public void SetProgressStyle(ProgressDialogStyle style) { }
	}

	/// <summary>A date dialog: its "OK" button raises DateSet with the picker's date (the device may set it).</summary>
	public class DatePickerDialog : AlertDialog
	{
		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs(DateTime date) { Date = date; }
			public DateTime Date { get; }
		}

		public Android.Widget.DatePicker DatePicker { get; }
		event EventHandler<DateSetEventArgs> DateSet;

		/// <param name="monthOfYear">Month counted from 0, as Android does.</param>
		public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
		{
			DatePicker = new Android.Widget.DatePicker(context);
			DatePicker.DateTime = new DateTime(year, monthOfYear + 1, dayOfMonth);
			DateSet = callBack;
			Buttons.Add(new KeyValuePair<string, Action>("OK", () => { Dismiss(); if (DateSet != null) DateSet(this, new DateSetEventArgs(DatePicker.DateTime)); }));
			Buttons.Add(new KeyValuePair<string, Action>("Cancel", Cancel));
		}
	}

	// ---- notifications ----

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;
		internal PendingIntent ContentIntent;
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x8000000 }

	public class PendingIntent : Java.Lang.Object
	{
		internal Intent Intent { get; private set; }
		public IntentSender IntentSender { get { return new IntentSender(); } }
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			// Every call returns a new PendingIntent that ignores requestCode and flags. Android
			// instead matches an existing one and, with UpdateCurrent, replaces its extras.
			return new PendingIntent { Intent = intent };
		}
	}
}
