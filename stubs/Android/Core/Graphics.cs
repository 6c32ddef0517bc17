// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: colors, typefaces
// (loaded from the app's assets), bitmaps and drawables as plain values; nothing draws.
using System;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;
		public Color(int argb) { this.argb = argb; }
		public int ToArgb() { return argb; }
		public static Color Rgb(int r, int g, int b) { return new Color(unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b); }
		public static implicit operator int(Color c) { return c.argb; }
		public override string ToString() { return "#" + ((uint)argb).ToString("X8"); }

		public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
		public static Color Transparent { get { return new Color(0); } }
		public static Color Orange { get { return new Color(unchecked((int)0xFFFFA500)); } }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	/// <summary>A font: CreateFromAsset needs the asset file to exist, as on Android.</summary>
	public class Typeface : Java.Lang.Object
	{
		public string Name { get; private set; }
		public TypefaceStyle Style { get; private set; }

		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			if (!File.Exists(Android.Content.Res.AssetManager.PathOf(path)))
				throw new Java.Lang.RuntimeException("Font asset not found " + path);
			return new Typeface { Name = path };
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		public byte[] Bytes { get; internal set; }
	}

	public static class BitmapFactory
	{
		/// <summary>
		/// Decoding is not done: the bytes are kept as given, so any data yields a Bitmap, unlike
		/// Android, whose BitmapFactory returns null when the data is not an image.
		/// </summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			var b = new byte[length];
			Array.Copy(data, offset, b, 0, length);
			return new Bitmap { Bytes = b };
		}

		public static Bitmap DecodeStream(Stream stream)
		{
			var ms = new MemoryStream();
			stream.CopyTo(ms);
			return new Bitmap { Bytes = ms.ToArray() };
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		/// <summary>Resource name (from Resources.GetDrawable) or id (from Set...Resource).</summary>
		internal string Name;
		internal int ResId;
		public override string ToString() { return Name ?? Android.App.AppResources.Name("Drawable", ResId) ?? ResId.ToString(); }
	}
}
