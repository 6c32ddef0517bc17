// Stand-in for the AppsFlyer SDK binding (Com.Appsflyer): records the calls, does nothing else.
using System.Collections.Generic;

namespace Com.Appsflyer
{
	public class AppsFlyerLib : Java.Lang.Object
	{
		public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();

		/// <summary>What the app asked of AppsFlyer, one line a call.</summary>
		public static List<string> Calls { get; } = new List<string>();

		public void StartTracking(Android.App.Application application, string key)
		{
			Calls.Add("StartTracking " + key);
		}
	}
}
