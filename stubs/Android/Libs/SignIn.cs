// Not a library: the sign-in screen that Xamarin.Auth, the Facebook SDK and Google Play
// services would show. While one waits, Host.OnSignIn completes it: the device's `signin NAME`
// signs in as NAME, `signin cancel` cancels (Host.SignIn(name or null)).
using System;
using Android.App;

namespace StandIn
{
	internal static class SignIn
	{
		static string pending;

		static SignIn()
		{
			Host.ScreenExtras.Add(() => Host.OnSignIn != null && pending != null ? "sign-in pending: " + pending : null);
		}

		/// <summary>A sign-in waits (replacing an older one); done runs on the UI loop with the name, or null if cancelled.</summary>
		internal static void Wait(string who, Action<string> done)
		{
			pending = who;
			Action<string> hook = null;
			hook = name =>
			{
				if (Host.OnSignIn != hook) return;
				Host.OnSignIn = null;
				pending = null;
				Host.RunOnUiThread(() => done(name));
			};
			Host.OnSignIn = hook;
		}

		/// <summary>A generated token or id.</summary>
		internal static string NewId() { return Guid.NewGuid().ToString("N"); }
	}
}
