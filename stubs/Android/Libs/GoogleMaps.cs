// Stand-in for Google Play services Maps (Android.Gms.Maps, Android.Gms.Maps.Model): a map
// records its markers, camera and info window adapter; nothing is drawn. The screen lists the
// top activity's map (camera, numbered markers); `tap TITLE` or `tap marker N` taps a marker,
// and the info window the app's adapter gives shows inside the map fragment's view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
	public interface IOnMapReadyCallback
	{
		void OnMapReady(GoogleMap googleMap);
	}

	/// <summary>The map fragment the layouts declare (com.google.android.gms.maps.MapFragment).</summary>
	public class MapFragment : Android.App.Fragment
	{
		GoogleMap map;

		/// <summary>Where the info window of a tapped marker is shown.</summary>
		internal Android.Widget.FrameLayout InfoWindowHolder;

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			return InfoWindowHolder = new Android.Widget.FrameLayout(Activity);
		}

		/// <summary>OnMapReady runs on the UI loop after the caller returns.</summary>
		public void GetMapAsync(IOnMapReadyCallback callback)
		{
			if (map == null) map = new GoogleMap(this);
			Host.Post(() => callback.OnMapReady(map));
		}
	}

	public class GoogleMap : Java.Lang.Object
	{
		public interface IInfoWindowAdapter
		{
			Android.Views.View GetInfoContents(Marker marker);
			Android.Views.View GetInfoWindow(Marker marker);
		}

		public class MarkerDragEndEventArgs : EventArgs
		{
			public Marker Marker { get; set; }
		}

		static readonly List<GoogleMap> live = new List<GoogleMap>();

		/// <summary>The maps alive, oldest first (a map leaves the list when disposed).</summary>
		public static IList<GoogleMap> Live { get { lock (live) return live.ToList(); } }

		readonly List<Marker> markers = new List<Marker>();
		IInfoWindowAdapter adapter;

		static GoogleMap()
		{
			Host.ScreenExtras.Add(() => { var m = OnTop(); return m == null ? null : string.Join("\n", m.Describe()); });
			Host.TapHooks.Add(target => { var m = OnTop(); return m != null && m.Tap(target); });
		}

		/// <summary>The live map of the top activity, or null.</summary>
		public static GoogleMap OnTop()
		{
			var top = Host.Top;
			return Live.LastOrDefault(m => m.Fragment.Activity != null && m.Fragment.Activity == top);
		}

		internal GoogleMap(MapFragment fragment)
		{
			Fragment = fragment;
			lock (live) live.Add(this);
		}

		/// <summary>The fragment that holds the map.</summary>
		public MapFragment Fragment { get; }
		public IList<Marker> Markers { get { return markers.ToList(); } }
		public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);

		/// <summary>The view the adapter gave for the last tapped marker, and that marker.</summary>
		public Android.Views.View InfoWindow { get; private set; }
		public Marker InfoWindowMarker { get; private set; }

		public Marker AddMarker(MarkerOptions options)
		{
			var marker = new Marker("m" + markers.Count, options.Position, options.Title, options.Snippet);
			markers.Add(marker);
			return marker;
		}

		public void Clear()
		{
			markers.Clear();
			ShowInfoWindow(null, null);
		}

		public void SetInfoWindowAdapter(IInfoWindowAdapter infoWindowAdapter) { adapter = infoWindowAdapter; }

		public void MoveCamera(CameraUpdate update) { CameraPosition = update.Apply(CameraPosition); }
		public void AnimateCamera(CameraUpdate update) { CameraPosition = update.Apply(CameraPosition); }

		public override void Dispose()
		{
			lock (live) live.Remove(this);
		}

		/// <summary>
		/// Taps a marker named by its number ("marker N", as Describe lists them), its title, or
		/// the part of its title after '|'. False if no marker matches.
		/// </summary>
		public bool Tap(string target)
		{
			int n;
			Marker marker = target.StartsWith("marker ") && int.TryParse(target.Substring(7), out n) && n >= 0 && n < markers.Count ? markers[n]
				: markers.FirstOrDefault(m => m.Title == target || (m.Title != null && m.Title.Substring(m.Title.IndexOf('|') + 1) == target));
			if (marker == null) return false;
			TapMarker(markers.IndexOf(marker));
			return true;
		}

		/// <summary>
		/// Taps marker number <paramref name="index"/> on the UI loop: the adapter's
		/// GetInfoWindow, or else GetInfoContents, gives the info window shown in the map's view.
		/// </summary>
		public void TapMarker(int index)
		{
			Marker marker = markers[index];
			Host.Run(() => ShowInfoWindow(marker, adapter == null ? null : adapter.GetInfoWindow(marker) ?? adapter.GetInfoContents(marker)));
		}

		void ShowInfoWindow(Marker marker, Android.Views.View view)
		{
			InfoWindowMarker = marker;
			InfoWindow = view;
			var holder = Fragment.InfoWindowHolder;
			if (holder == null) return;
			holder.RemoveAllViews();
			if (view != null) holder.AddView(view);
		}

		/// <summary>Lines for the screen: the camera, then each marker with its number.</summary>
		public IList<string> Describe()
		{
			var lines = new List<string> { "map camera " + CameraPosition.Target + " zoom " + CameraPosition.Zoom.ToString(CultureInfo.InvariantCulture) };
			for (int i = 0; i < markers.Count; i++)
				lines.Add("  marker " + i + ": " + markers[i].Title + " | " + (markers[i].Snippet ?? "").Replace("\n", "\\n") + " @ " + markers[i].Position);
			return lines;
		}
	}

	public class CameraUpdate : Java.Lang.Object
	{
		readonly LatLng target;
		readonly float? zoom;
		internal CameraUpdate(LatLng target, float? zoom) { this.target = target; this.zoom = zoom; }
		internal CameraPosition Apply(CameraPosition from) { return new CameraPosition(target ?? from.Target, zoom ?? from.Zoom); }
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewLatLng(LatLng latLng) { return new CameraUpdate(latLng, null); }
		public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) { return new CameraUpdate(latLng, zoom); }
		public static CameraUpdate ZoomTo(float zoom) { return new CameraUpdate(null, zoom); }
	}
}

namespace Android.Gms.Maps.Model
{
	public class LatLng : Java.Lang.Object
	{
		public readonly double Latitude;
		public readonly double Longitude;
		public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public override string ToString()
		{
			return Latitude.ToString("0.000000", CultureInfo.InvariantCulture) + "," + Longitude.ToString("0.000000", CultureInfo.InvariantCulture);
		}
	}

	public class CameraPosition : Java.Lang.Object
	{
		public readonly LatLng Target;
		public readonly float Zoom;
		public CameraPosition(LatLng target, float zoom) { Target = target; Zoom = zoom; }
	}

	public class BitmapDescriptor : Java.Lang.Object { }

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) { return new BitmapDescriptor(); }
		public static BitmapDescriptor FromResource(int resourceId) { return new BitmapDescriptor(); }
	}

	public class MarkerOptions : Java.Lang.Object
	{
		public LatLng Position { get; private set; }
		public string Title { get; private set; }
		public string Snippet { get; private set; }
		public BitmapDescriptor Icon { get; private set; }

		public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
		public MarkerOptions SetTitle(string title) { Title = title; return this; }
		public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
		public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
	}

	public class Marker : Java.Lang.Object
	{
		internal Marker(string id, LatLng position, string title, string snippet)
		{
			Id = id; Position = position; Title = title; Snippet = snippet;
		}
		public string Id { get; }
		public LatLng Position { get; set; }
		public string Title { get; }
		public string Snippet { get; }
	}
}
