// Stand-in for the Xamarin Android Support libraries v4 and v7 (AppCompat): support fragments
// and dialog fragments, notifications, DrawerLayout, ViewPager/PagerAdapter, ContextCompat,
// AppCompatActivity with its action bar, ActionBarDrawerToggle and Toolbar.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	public partial class Fragment
	{
		public Android.App.Activity Activity { get; internal set; }
		public FragmentManager FragmentManager { get { var a = Activity as FragmentActivity; return a == null ? null : a.SupportFragmentManager; } }
		public Android.Views.View View { get; internal set; }
		public string Tag { get; internal set; }
		internal int Id;

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnStart() { }
		public virtual void OnDestroy() { }

		public void StartActivity(Intent intent) { Activity.StartActivity(intent); }
	}

	public partial class DialogFragment : IDialogInterfaceOnDismissListener
	{
		public const int StyleNoTitle = 1;
		public Dialog Dialog { get; internal set; }
		public bool Cancelable { get; set; } = true;
		internal int Theme;

		/// <summary>
		/// The style argument is ignored, so StyleNoTitle has no effect here, unlike Android, where
		/// it removes the dialog's title.
		/// </summary>
		public void SetStyle(int style, int theme) { Theme = theme; }
		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(Activity, Theme); }

		/// <summary>Creates the fragment's dialog on the UI loop: OnCreate, OnCreateDialog, OnCreateView, OnStart.</summary>
		public virtual void Show(FragmentManager manager, string tag)
		{
			Host.Post(() => Host.ShowDialogFragment(this, manager.activity, tag,
				() => OnCreate(null), () => OnCreateDialog(null),
				(inf) => OnCreateView(inf, null, null), (v) => { View = v; },
				OnStart, (a, d) => { Activity = a; Tag = tag; Dialog = d; if (d != null) d.Cancelable = Cancelable; }));
		}

		public virtual void Dismiss() { if (Dialog != null) Dialog.Dismiss(); }
		public virtual void OnDismiss(IDialogInterface dialog) { }
		void IDialogInterfaceOnDismissListener.OnDismiss(IDialogInterface dialog)
		{
			// OnDestroy runs before OnDismiss here; in Android the fragment's OnDismiss comes
			// first and OnDestroy follows once the fragment is removed.
			OnDestroy();
			OnDismiss(dialog);
		}
	}

	public partial class FragmentActivity
	{
		FragmentManager supportFragmentManager;
		public FragmentManager SupportFragmentManager { get { return supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this)); } }
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Android.App.Activity activity;
		internal FragmentManager(Android.App.Activity activity) { this.activity = activity; }
		public T FindFragmentById<T>(int id) where T : Java.Lang.Object { return Host.FindFragment(activity, id, null) as T; }
		public Fragment FindFragmentById(int id) { return Host.FindFragment(activity, id, null) as Fragment; }
		public Fragment FindFragmentByTag(string tag) { return Host.FindFragment(activity, 0, tag) as Fragment; }
	}

	public class NotificationCompat
	{
		/// <summary>The big-picture style: its title and summary show only when the notification is expanded.</summary>
		public class BigPictureStyle : Java.Lang.Object
		{
			public BigPictureStyle(Builder builder) { }
			public BigPictureStyle SetBigContentTitle(string title) { return this; }
			public BigPictureStyle SetSummaryText(string text) { return this; }
			public BigPictureStyle BigPicture(Android.Graphics.Bitmap b) { return this; }
		}

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification();
			public Builder(Context context) { }
			public Builder SetSmallIcon(int icon) { return this; }
			/// <summary>The collapsed notification's title and text: what the listing shows.</summary>
			public Builder SetContentTitle(string title) { n.Title = title; return this; }
			public Builder SetContentText(string text) { n.Text = text; return this; }
			public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetLights(Android.Graphics.Color argb, int onMs, int offMs) { return this; }
			public Builder SetVibrate(long[] pattern) { return this; }
			public Builder SetSound(Android.Net.Uri sound) { return this; }
			public Builder SetAutoCancel(bool autoCancel) { return this; }
			/// <summary>
			/// Each call returns the same Notification, and the icon, lights, vibration, sound and
			/// auto-cancel settings are dropped.
			/// </summary>
			public Notification Build() { return n; }
		}
	}

	public class NotificationManagerCompat : Java.Lang.Object
	{
		public static NotificationManagerCompat From(Context context) { return new NotificationManagerCompat(); }
		public void Notify(int id, Notification notification) { Host.Notify(id, notification); }
		/// <summary>
		/// Nothing is removed here, unlike Android, where Cancel takes the notification down.
		/// </summary>
		public void Cancel(int id) { }
	}
}

namespace Android.Support.V4.Content
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue);
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) { throw new NotSupportedException("InstantiateItem was not overridden"); }
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue) { DestroyItem((Android.Views.View)container, position, objectValue); }
		public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object objectValue) { }
		public virtual float GetPageWidth(int position) { return 1f; }
		public virtual int GetItemPosition(Java.Lang.Object objectValue) { return -1; }
		/// <summary>
		/// Empty here: pages already loaded are not rebuilt, unlike Android's pager, which asks the
		/// adapter again.
		/// </summary>
		public virtual void NotifyDataSetChanged() { }
	}

	/// <summary>A pager: its pages come from the adapter's InstantiateItem when it is shown.</summary>
	public class ViewPager : ViewGroup
	{
		public ViewPager(Context context) : base(context) { }

		PagerAdapter adapter;
		internal readonly List<Java.Lang.Object> Pages = new List<Java.Lang.Object>();
		bool pagesLoaded;

		public PagerAdapter Adapter { get { return adapter; } set { adapter = value; pagesLoaded = false; CurrentItem = 0; } }
		public int CurrentItem { get; private set; }

		/// <summary>
		/// An out-of-range item is ignored here, where Android's ViewPager clamps it to the first
		/// or last page.
		/// </summary>
		public void SetCurrentItem(int item, bool smoothScroll) { if (adapter != null && item >= 0 && item < adapter.Count) CurrentItem = item; }

		/// <summary>Instantiates every page once, as the pager does when it is laid out.</summary>
		internal void LoadPages()
		{
			if (pagesLoaded || adapter == null) return;
			pagesLoaded = true;
			Pages.Clear();
			// Every page is created at once, where Android's ViewPager keeps only the current page
			// and its neighbours within the offscreen limit.
			for (int i = 0; i < adapter.Count; i++) Pages.Add(adapter.InstantiateItem(this, i));
		}

		public override Android.Views.View FindViewById(int id)
		{
			var v = base.FindViewById(id);
			if (v != null) return v;
			foreach (var p in Pages.OfType<Android.Views.View>().Where(p => p.Parent != this)) { v = p.FindViewById(id); if (v != null) return v; }
			return null;
		}
	}
}

namespace Android.Support.V4.Widget
{
	/// <summary>A drawer layout: the last child is the drawer; opening and closing report to the listener.</summary>
	public class DrawerLayout : ViewGroup
	{
		public DrawerLayout(Context context) : base(context) { }

		public interface IDrawerListener
		{
			void OnDrawerClosed(Android.Views.View drawerView);
			void OnDrawerOpened(Android.Views.View drawerView);
			void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
		}

		IDrawerListener listener;
		internal readonly HashSet<Android.Views.View> Open = new HashSet<Android.Views.View>();
		/// <summary>
		/// The drawer is taken as the last child, while Android picks drawers by their layout
		/// gravity.
		/// </summary>
		internal Android.Views.View Drawer { get { return Children.Count > 1 ? Children[Children.Count - 1] : null; } }

		public void SetDrawerListener(IDrawerListener l) { listener = l; }

		internal void OpenDrawer(Android.Views.View drawerView)
		{
			if (drawerView == null || !Open.Add(drawerView)) return;
			// The listener hears at once, with no OnDrawerSlide calls, where Android animates and
			// reports the slide first.
			if (listener != null) listener.OnDrawerOpened(drawerView);
		}
		public void CloseDrawer(Android.Views.View drawerView)
		{
			if (drawerView == null || !Open.Remove(drawerView)) return;
			if (listener != null) listener.OnDrawerClosed(drawerView);
		}
		public bool IsDrawerOpen(Android.Views.View drawerView) { return Open.Contains(drawerView); }
	}
}

namespace Android.Support.V7.App
{
	public class ActionBar : Java.Lang.Object
	{
		public void SetHomeButtonEnabled(bool enabled) { }
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
		public void SetHomeAsUpIndicator(int resId) { }
		public void SetDisplayShowTitleEnabled(bool showTitle) { }
	}

	public partial class AppCompatActivity
	{
		public ActionBar SupportActionBar { get; private set; }
		internal Android.Support.V7.Widget.Toolbar SupportToolbar { get; private set; }
		public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) { SupportToolbar = toolbar; SupportActionBar = new ActionBar(); }
	}

	/// <summary>Opens or closes the drawer when the home item is selected (Android.Resource.Id.Home).</summary>
	public class ActionBarDrawerToggle : Java.Lang.Object, Android.Support.V4.Widget.DrawerLayout.IDrawerListener
	{
		readonly Android.Support.V4.Widget.DrawerLayout drawerLayout;

		public ActionBarDrawerToggle(Android.App.Activity activity, Android.Support.V4.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		{
			this.drawerLayout = drawerLayout;
		}

		public virtual void OnDrawerOpened(Android.Views.View drawerView) { }
		public virtual void OnDrawerClosed(Android.Views.View drawerView) { }
		public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) { }
		public void SyncState() { }

		public bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId != Android.Resource.Id.Home) return false;
			var drawer = drawerLayout.Drawer;
			if (drawerLayout.IsDrawerOpen(drawer)) drawerLayout.CloseDrawer(drawer); else drawerLayout.OpenDrawer(drawer);
			return true;
		}
	}
}

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup
	{
		public Toolbar(Context context) : base(context) { }

		Android.Views.View.IOnClickListener navigationListener;
		public void SetNavigationOnClickListener(Android.Views.View.IOnClickListener l) { navigationListener = l; }

		/// <summary>The navigation button's tap: true if a listener took it.</summary>
		internal bool RaiseNavigationClick()
		{
			if (navigationListener == null) return false;
			// A fresh ImageView is passed, not the toolbar's own navigation button as on Android.
			navigationListener.OnClick(new Android.Widget.ImageView(Context));
			return true;
		}
	}

	public class AppCompatRadioButton : Android.Widget.RadioButton
	{
		public AppCompatRadioButton(Context context) : base(context) { }
		public Android.Content.Res.ColorStateList SupportButtonTintList { get; set; }
	}
}

namespace Android.Support.V7.Content
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}
