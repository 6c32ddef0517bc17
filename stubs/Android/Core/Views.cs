// Stand-in for Mono.Android's Android.Views: plain views that hold what the code sets, view
// groups, the layout inflater, menu items, keys and the window.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { Left = 3, CenterVertical = 16, CenterHorizontal = 1, Center = 17 }

	[Flags]
	public enum SoftInput { StateAlwaysHidden = 3 }

	public enum TextAlignment { Center = 4 }

	public enum Keycode { Back = 4 }

	public class KeyEvent : Java.Lang.Object { }

	public partial class View
	{
		public interface IOnClickListener { void OnClick(View v); }

		public View(Context context) { Context = context; }

		public Context Context { get; internal set; }
		public ViewGroup Parent { get; internal set; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; }
		/// <summary>Takes focus (buttons and text fields do): inside a list row it takes the row's tap.</summary>
		public bool Focusable { get; set; }
		public bool Selected { get; set; }
		public float ScaleY { get; set; } = 1;
		readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();
		public void SetTag(int key, Java.Lang.Object tag) { keyedTags[key] = tag; }
		public Java.Lang.Object GetTag(int key) { Java.Lang.Object t; return keyedTags.TryGetValue(key, out t) ? t : null; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public Android.Graphics.Drawables.Drawable Background { get; private set; }
		public int BackgroundColor { get; private set; }
		public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }

		public event EventHandler Click;
		internal bool HasClickHandler { get { return Click != null; } }

		/// <summary>Raises Click as a tap does.</summary>
		public virtual bool PerformClick()
		{
			if (Click == null) return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		public virtual View FindViewById(int id) { return Id == id ? this : null; }
		public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

		/// <summary>
		/// Only the color is kept; Background is left as it was, where Android replaces the
		/// background with a color drawable.
		/// </summary>
		public void SetBackgroundColor(Color color) { BackgroundColor = color.ToArgb(); }
		public void SetBackgroundResource(int resid) { Background = new Android.Graphics.Drawables.Drawable { ResId = resid }; }
		public void SetPadding(int left, int top, int right, int bottom) { }
		/// <summary>
		/// Focus is not moved; true comes back whatever the view.
		/// </summary>
		public bool RequestFocus() { return true; }
	}

	public partial class ViewGroup
	{
		public ViewGroup(Context context) : base(context) { }

		internal readonly List<View> Children = new List<View>();

		public virtual void AddView(View child) { AddView(child, Children.Count); }
		public virtual void AddView(View child, int index)
		{
			// A child that already has a parent is moved here, where Android throws an
			// IllegalStateException.
			if (child.Parent != null) child.Parent.RemoveView(child);
			child.Parent = this;
			// The index is clamped, so -1 puts the child first, where Android appends it, and a
			// too-large index appends, where Android throws.
			Children.Insert(Math.Min(Math.Max(index, 0), Children.Count), child);
		}
		public virtual void RemoveView(View child) { if (Children.Remove(child)) child.Parent = null; }
		public void RemoveAllViews() { foreach (var c in Children.ToList()) RemoveView(c); }

		public override View FindViewById(int id)
		{
			if (Id == id) return this;
			foreach (var c in Children)
			{
				var v = c.FindViewById(id);
				if (v != null) return v;
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;
		public LayoutInflater(Context context) { this.context = context; }
		public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

		public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }
		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = Layouts.Inflate(context, resource);
			if (root != null && attachToRoot) { root.AddView(view); return root; }
			return view;
		}
	}

	public interface IMenuItem
	{
		int ItemId { get; }
	}

	/// <summary>A menu item the device raises (the toolbar's home button).</summary>
	class MenuItem : Java.Lang.Object, IMenuItem
	{
		public MenuItem(int id) { ItemId = id; }
		public int ItemId { get; }
	}

	public class Window : Java.Lang.Object
	{
		public string Title { get; private set; }
		public void SetTitle(string title) { Title = title; }
	}
}

namespace Android.Views.InputMethods
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}
