// Stand-in for Android.Locations (location service and Google's geocoder): the position is the
// one the device sets with `gps LAT LON`; the geocoder answers from the coordinates alone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Locations
{
	public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2 }
	public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }
	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
		public Power PowerRequirement { get; set; }
	}

	public class Location : Java.Lang.Object
	{
		public Location(string provider) { Provider = provider; }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public interface ILocationListener
	{
		void OnLocationChanged(Location location);
		void OnProviderDisabled(string provider);
		void OnProviderEnabled(string provider);
		void OnStatusChanged(string provider, Availability status, Bundle extras);
	}

	/// <summary>
	/// The device's location service, with one GPS provider. The device sets the position
	/// (Host.Gps, or SetDevicePosition) and turns GPS on or off (SetGpsEnabled); registered
	/// listeners hear of both on the UI loop.
	/// </summary>
	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";

		static readonly object gate = new object();
		static readonly List<ILocationListener> listeners = new List<ILocationListener>();
		static bool gpsEnabled = true;

		/// <summary>Made by GetSystemService(Context.LocationService); from then on `gps LAT LON` reaches it.</summary>
		internal LocationManager() { Host.OnGps = SetDevicePosition; }

		/// <summary>Device `gps LAT LON`: the new fix goes to every listener.</summary>
		public static void SetDevicePosition(double latitude, double longitude)
		{
			Host.Latitude = latitude;
			Host.Longitude = longitude;
			foreach (var l in Listeners()) Deliver(l);
		}

		/// <summary>Device `gps on|off`: listeners hear OnProviderEnabled (then the fix) / OnProviderDisabled.</summary>
		public static void SetGpsEnabled(bool enabled)
		{
			lock (gate) { if (gpsEnabled == enabled) return; gpsEnabled = enabled; }
			foreach (var l in Listeners())
			{
				Host.Post(() => { if (enabled) l.OnProviderEnabled(GpsProvider); else l.OnProviderDisabled(GpsProvider); });
				if (enabled) Deliver(l);
			}
		}

		public bool IsProviderEnabled(string provider)
		{
			lock (gate) return provider == GpsProvider && gpsEnabled;
		}

		public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
		{
			lock (gate) return !enabledOnly || gpsEnabled ? new List<string> { GpsProvider } : new List<string>();
		}

		/// <summary>A known position reaches a new listener at once, as the next fix would.</summary>
		public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
		{
			Host.OnGps = SetDevicePosition;
			lock (gate) if (!listeners.Contains(listener)) listeners.Add(listener);
			Deliver(listener);
		}

		public void RemoveUpdates(ILocationListener listener)
		{
			lock (gate) listeners.Remove(listener);
		}

		/// <summary>The listeners still registered; those of activities the host has dropped are forgotten.</summary>
		static ILocationListener[] Listeners()
		{
			lock (gate)
			{
				listeners.RemoveAll(l => l is Activity && !Host.Activities.Contains((Activity)l));
				return listeners.ToArray();
			}
		}

		/// <summary>Posts the current fix to the listener, if GPS is on and the device set a position.</summary>
		static void Deliver(ILocationListener listener)
		{
			if (!gpsEnabled || Host.Latitude == null || Host.Longitude == null) return;
			var fix = new Location(GpsProvider) { Latitude = Host.Latitude.Value, Longitude = Host.Longitude.Value };
			Host.Post(() => { lock (gate) if (!listeners.Contains(listener)) return; listener.OnLocationChanged(fix); });
		}
	}

	/// <summary>An address: its lines are what the geocoder wrote.</summary>
	public class Address : Java.Lang.Object
	{
		readonly List<string> lines = new List<string>();
		public Address(Java.Util.Locale locale) { }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public int MaxAddressLineIndex { get { return lines.Count - 1; } }
		public string GetAddressLine(int index) { return index >= 0 && index < lines.Count ? lines[index] : null; }
		internal void SetAddressLine(int index, string line)
		{
			while (lines.Count <= index) lines.Add(null);
			lines[index] = line;
		}
	}

	/// <summary>
	/// Google's reverse geocoder without the network: one address whose lines are the latitude
	/// and the longitude. With the network off it fails as the service does (IOException).
	/// </summary>
	public class Geocoder : Java.Lang.Object
	{
		public Geocoder(Android.Content.Context context) { }

		public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
		{
			var address = new Address(Java.Util.Locale.Default) { Latitude = latitude, Longitude = longitude };
			address.SetAddressLine(0, "Lat " + latitude.ToString("0.000000", CultureInfo.InvariantCulture));
			address.SetAddressLine(1, "Lng " + longitude.ToString("0.000000", CultureInfo.InvariantCulture));
			if (!Host.Connected) throw new Java.IO.IOException("Service not Available");
			return maxResults < 1 ? new List<Address>() : new List<Address> { address };
		}

		/// <summary>The same answer, off the UI loop.</summary>
		public System.Threading.Tasks.Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults)
		{
			return System.Threading.Tasks.Task.Run(() => GetFromLocation(latitude, longitude, maxResults));
		}
	}
}
