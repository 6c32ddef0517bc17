// Stand-in for Mono.Android's Android.OS (bundles, handlers, build info, count-down timers),
// Android.Net (URIs, connectivity the device can switch off) and the namespaces the app only
// imports or barely calls: Telephony, Provider, Media, Accounts, Preferences, Database.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.OS
{
	public partial class Bundle
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Bundle() { }
		internal void Put(string key, object value) { values[key] = value; }
		public object Get(string key) { object v; return values.TryGetValue(key, out v) ? v : null; }
		public ICollection<string> KeySet() { return values.Keys; }
		public bool ContainsKey(string key) { return values.ContainsKey(key); }
		public void PutString(string key, string value) { values[key] = value; }
		public string GetString(string key) { return Get(key) as string; }
		public int GetInt(string key, int defaultValue) { var v = Get(key); return v is int ? (int)v : defaultValue; }
	}

	public static class Build
	{
		public static string Manufacturer { get; set; } = "samsung";
		public static string Model { get; set; } = "PrivoTec device";
	}

	/// <summary>A real timer: OnTick every interval and OnFinish at the end, posted to the UI loop.</summary>
	public abstract class CountDownTimer : Java.Lang.Object
	{
		readonly long millisInFuture, countDownInterval;
		System.Threading.Timer timer;
		DateTime end;

		protected CountDownTimer(long millisInFuture, long countDownInterval)
		{
			this.millisInFuture = millisInFuture;
			this.countDownInterval = countDownInterval;
		}

		public abstract void OnTick(long millisUntilFinished);
		public abstract void OnFinish();

		public CountDownTimer Start()
		{
			Cancel();
			end = DateTime.UtcNow.AddMilliseconds(millisInFuture);
			var t = new System.Threading.Timer(_ => Host.Post(Tick));
			timer = t;
			t.Change(0, System.Threading.Timeout.Infinite);
			return this;
		}

		void Tick()
		{
			var t = timer;
			if (t == null) return;
			long left = (long)(end - DateTime.UtcNow).TotalMilliseconds;
			if (left <= 0) { timer = null; t.Dispose(); OnFinish(); return; }
			OnTick(left);
			if (timer == t) t.Change(Math.Min(left, Math.Max(1, countDownInterval)), System.Threading.Timeout.Infinite);
		}

		public void Cancel()
		{
			var t = timer;
			timer = null;
			if (t != null) t.Dispose();
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string uriString) { return new Uri(uriString); }
		public override string ToString() { return text; }
	}

	public enum ConnectivityType { Mobile = 0, Wifi = 1 }

	public class NetworkInfo : Java.Lang.Object
	{
		public ConnectivityType Type { get; set; } = ConnectivityType.Wifi;
		public bool IsConnectedOrConnecting { get { return true; } }
	}

	/// <summary>Online unless the device switched the network off (Host.Connected).</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo { get { return Android.App.Host.Connected ? new NetworkInfo() : null; } }
	}
}

namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
		public string DeviceId { get { return "000000000000000"; } }
		public string SimSerialNumber { get { return ""; } }
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
	}
}

namespace Android.Media
{
	public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }

	public static class RingtoneManager
	{
		public static Android.Net.Uri GetDefaultUri(RingtoneType type) { return Android.Net.Uri.Parse("content://settings/system/notification_sound"); }
	}
}

namespace Android.Accounts
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}

namespace Android.Preferences
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}

namespace Android.Database.Sqlite
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}
