// Stand-in for Xamarin.Insights: records the calls, sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin
{
	public static class Insights
	{
		public enum Severity { Warning, Error, Critical }

		/// <summary>What the app reported, one line a call.</summary>
		public static List<string> Calls { get; } = new List<string>();

		public static void Initialize(string apiKey, Android.Content.Context context, bool startCrashReporting)
		{
			Calls.Add("Initialize " + apiKey);
		}

		public static void Report(Exception exception, IDictionary<string, string> extraData, Severity warningLevel)
		{
			string data = extraData == null ? "" : string.Join(", ", extraData.Select(p => p.Key + "=" + p.Value));
			Calls.Add(warningLevel + " " + exception.GetType().Name + ": " + exception.Message + " {" + data + "}");
		}
	}
}
