// Stand-in for Mono.Android's Android.Util (display metrics, units, sparse arrays) and
// Android.Runtime (the binding attribute the app uses).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Util
{
	public enum DisplayMetricsDensity { Low = 120, Medium = 160, Default = 160, Tv = 213, High = 240, Xhigh = 320, Xxhigh = 480, Xxxhigh = 640 }

	/// <summary>
	/// Only px, dip, sp and pt exist in this stub; Android also defines inches (4) and millimetres
	/// (5).
	/// </summary>
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

	public interface IAttributeSet { }

	/// <summary>A phone screen: density 2 (xhdpi), 720 x 1280.</summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 2f;
		public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xhigh;
	}

	public class SparseArray<E> : Java.Lang.Object
	{
		readonly SortedDictionary<int, E> items = new SortedDictionary<int, E>();
		public void Put(int key, E value) { items[key] = value; }
		public E Get(int key) { E v; return items.TryGetValue(key, out v) ? v : default(E); }
		public void Remove(int key) { items.Remove(key); }
		public int Size() { return items.Count; }
		public int KeyAt(int index) { return items.Keys.ElementAt(index); }
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }
}
