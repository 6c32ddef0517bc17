// Stand-in for Mono.Android's Android.Widget: text views, buttons, layouts, lists, spinners,
// adapters and toasts. Views hold what the code sets; lists take their items from the adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }

	public class TextView : View
	{
		public enum BufferType { Normal, Spannable, Editable }

		public TextView(Context context) : base(context) { }

		string text = "";
		public string Text { get { return text; } set { text = value ?? ""; } }
		public ISpanned TextFormatted { get { return new SpannedString(Text); } set { Text = value == null ? "" : value.ToString(); } }
		public string Hint { get; set; }
		public int CurrentTextColor { get; private set; }
		public float TextSize { get; set; }
		public Typeface Typeface { get; private set; }
		public GravityFlags Gravity { get; set; }
		public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
		public TextAlignment TextAlignment { get; set; }

		public void SetText(string text, BufferType type) { Text = text; }
		public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); }
		public void SetTextColor(Android.Content.Res.ColorStateList colors) { CurrentTextColor = colors.DefaultColor; }
		/// <summary>
		/// The unit is ignored and the size is kept as given, unlike Android, which converts it to
		/// pixels before storing TextSize.
		/// </summary>
		public void SetTextSize(Android.Util.ComplexUnitType unit, float size) { TextSize = size; }
		/// <summary>
		/// The style argument is dropped here, while Android applies it and fakes bold or italic
		/// when the typeface lacks them.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = tf; }
		public void SetGravity(GravityFlags gravity) { Gravity = gravity; }
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Focusable = true; }
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context) : base(context) { }
		public bool Checked { get; set; }

		/// <summary>A tap toggles (a radio button only turns on) and then raises Click.</summary>
		public override bool PerformClick()
		{
			Checked = this is RadioButton || !Checked;
			base.PerformClick();
			return true;
		}
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
	}

	public class ImageView : View
	{
		public enum ScaleType { Center, CenterCrop, CenterInside, FitCenter, FitXy }

		public ImageView(Context context) : base(context) { }
		public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
		public void SetImageResource(int resId) { Drawable = new Android.Graphics.Drawables.Drawable { ResId = resId }; }
		public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; }
		/// <summary>
		/// Scale type and color filter are ignored in this stub, while Android uses both when
		/// drawing the image.
		/// </summary>
		public void SetScaleType(ScaleType type) { }
		public void SetColorFilter(Color color) { }
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker(Context context) : base(context) { }
		public DateTime DateTime { get; set; } = DateTime.Today;
		public long MinDate { get; set; }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public Orientation Orientation { get; set; }
		public void SetGravity(GravityFlags gravity) { }
		public void SetHorizontalGravity(GravityFlags gravity) { }
		public void SetVerticalGravity(GravityFlags gravity) { }

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public float Weight { get; set; }
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
	}

	// ---- adapters ----

	public interface IAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) { return GetView(position, convertView, parent); }
		/// <summary>
		/// Does nothing in this stub, whereas Android notifies the adapter's observers so attached
		/// lists refresh. Here item views are rebuilt only when LoadItems runs again.
		/// </summary>
		public virtual void NotifyDataSetChanged() { }
	}

	public abstract class AdapterView : ViewGroup
	{
		public AdapterView(Context context) : base(context) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		internal abstract IAdapter RawAdapter { get; }
		internal readonly List<View> ItemViews = new List<View>();

		/// <summary>Asks the adapter for every item view, as the list would when shown.</summary>
		internal void LoadItems()
		{
			ItemViews.Clear();
			var a = RawAdapter;
			if (a != null)
				for (int i = 0; i < a.Count; i++)
				{
					var v = a.GetView(i, null, this);
					if (v != null) v.Parent = this;
					ItemViews.Add(v);
				}
		}

		public override View FindViewById(int id)
		{
			var v = base.FindViewById(id);
			if (v != null) return v;
			foreach (var item in ItemViews) { v = item == null ? null : item.FindViewById(id); if (v != null) return v; }
			return null;
		}

		public void PerformItemClick(View view, int position, long id)
		{
			if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, view, position, id));
		}

		internal void RaiseItemSelected(int position)
		{
			if (position < 0) return;
			View view = position < ItemViews.Count ? ItemViews[position] : null;
			long id = RawAdapter == null ? position : RawAdapter.GetItemId(position);
			if (ItemSelected != null) ItemSelected(this, new ItemSelectedEventArgs(this, view, position, id));
		}

		public int SelectedItemPosition { get; protected set; } = -1;
		public int Count { get { return RawAdapter == null ? 0 : RawAdapter.Count; } }
	}

	public class ListView : AdapterView
	{
		public ListView(Context context) : base(context) { }
		IListAdapter adapter;
		public IListAdapter Adapter { get { return adapter; } set { adapter = value; ItemViews.Clear(); } }
		internal override IAdapter RawAdapter { get { return adapter; } }
	}

	/// <summary>
	/// A spinner: setting the adapter selects item 0; the selection is reported through
	/// ItemSelected on the UI loop when it differs from the last one reported, as Android does.
	/// </summary>
	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { }
		ISpinnerAdapter adapter;
		int reported = -1;
		bool pending;

		public ISpinnerAdapter Adapter
		{
			get { return adapter; }
			set
			{
				adapter = value;
				ItemViews.Clear();
				reported = -1; // a new adapter reports its selection again, as on Android
				Select(value != null && value.Count > 0 ? 0 : -1);
			}
		}
		internal override IAdapter RawAdapter { get { return adapter; } }

		public void SetSelection(int position) { Select(position); }
		public void SetSelection(int position, bool animate) { Select(position); }

		void Select(int position)
		{
			SelectedItemPosition = position;
			if (pending) return;
			pending = true;
			Host.Post(() =>
			{
				pending = false;
				if (SelectedItemPosition == reported) return;
				reported = SelectedItemPosition;
				if (ItemViews.Count == 0) LoadItems();
				RaiseItemSelected(reported);
			});
		}
	}

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast(string text) { this.text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }
		public static Toast MakeText(Context context, int resId, ToastLength duration) { return new Toast(context.GetString(resId)); }
		/// <summary>
		/// Nothing is shown on screen: the text is appended to Host.Toasts and the duration is
		/// ignored.
		/// </summary>
		public void Show() { Host.Toasts.Add(text); }
	}
}
