// Stand-in for Google Play services Base, Plus and Auth (Android.Gms.Common, .Common.Apis,
// .Plus, .Plus.Model.People, .Auth.Api.SignIn): GoogleApiClient.Connect waits for the device's
// sign-in (StandIn.SignIn), which connects it as the person the user typed, or fails it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Plus.Model.People;

namespace Android.Gms.Common
{
	/// <summary>
	/// Imitates Google Play services sign-in. The Builder collects listeners into one client, and
	/// Connect waits on StandIn.SignIn. A name connects the client as a new person and calls
	/// OnConnected; a cancel calls OnConnectionFailed with Canceled.
	/// </summary>
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Canceled = 13;
		internal ConnectionResult(int errorCode) { ErrorCode = errorCode; }
		public int ErrorCode { get; }
		/// <summary>
		/// Resolution is never set, so HasResolution is always false here, while the library's
		/// results can carry an intent that resolves the error.
		/// </summary>
		public bool HasResolution { get { return Resolution != null; } }
		public Android.App.PendingIntent Resolution { get; }
	}

	/// <summary>Google's sign-in button (a plain view).</summary>
	public class SignInButton : Android.Widget.FrameLayout
	{
		public SignInButton(Context context) : base(context) { }
	}
}

namespace Android.Gms.Common.Apis
{
	public class Api : Java.Lang.Object { }

	public class Scope : Java.Lang.Object
	{
		internal Scope(string uri) { Uri = uri; }
		public string Uri { get; }
	}

	public class GoogleApiClient : Java.Lang.Object
	{
		public interface IConnectionCallbacks
		{
			void OnConnected(Android.OS.Bundle connectionHint);
			void OnConnectionSuspended(int cause);
		}

		public interface IOnConnectionFailedListener
		{
			void OnConnectionFailed(ConnectionResult result);
		}

		public class Builder : Java.Lang.Object
		{
			readonly GoogleApiClient client = new GoogleApiClient();
			public Builder(Context context) { }
			public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { client.callbacks.Add(listener); return this; }
			public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) { client.failed.Add(listener); return this; }
			public Builder AddApi(Api api) { return this; }
			public Builder AddScope(Scope scope) { return this; }
			public GoogleApiClient Build() { return client; }
		}

		readonly List<IConnectionCallbacks> callbacks = new List<IConnectionCallbacks>();
		readonly List<IOnConnectionFailedListener> failed = new List<IOnConnectionFailedListener>();

		public bool IsConnected { get; private set; }
		public bool IsConnecting { get; private set; }

		/// <summary>The signed-in person and account name (null until connected).</summary>
		internal IPerson Person;
		internal string AccountName;

		/// <summary>Waits for the device's `signin NAME` (connects) or `signin cancel` (fails).</summary>
		public void Connect()
		{
			if (IsConnected || IsConnecting) return;
			IsConnecting = true;
			StandIn.SignIn.Wait("Google", name =>
			{
				IsConnecting = false;
				if (name == null)
				{
					foreach (var l in failed.ToArray()) l.OnConnectionFailed(new ConnectionResult(ConnectionResult.Canceled));
					return;
				}
				Person = new Android.Gms.Plus.PersonStandIn(StandIn.SignIn.NewId(), name);
				AccountName = name;
				IsConnected = true;
				foreach (var c in callbacks.ToArray()) c.OnConnected(null);
			});
		}

		internal void Disconnect()
		{
			IsConnected = false;
			Person = null;
			AccountName = null;
		}
	}
}

namespace Android.Gms.Plus
{
	public interface IAccount
	{
		string GetAccountName(GoogleApiClient client);
		Task RevokeAccessAndDisconnectAsync(GoogleApiClient client);
	}

	public interface IPeople
	{
		IPerson GetCurrentPerson(GoogleApiClient client);
	}

	public static class PlusClass
	{
		public static readonly Api API = new Api();
		public static readonly Scope ScopePlusLogin = new Scope("https://www.googleapis.com/auth/plus.login");
		public static readonly Scope ScopePlusProfile = new Scope("https://www.googleapis.com/auth/plus.me");
		public static readonly IAccount AccountApi = new Plus();
		public static readonly IPeople PeopleApi = new Plus();

		/// <summary>Answers from what the client's sign-in gave.</summary>
		class Plus : IAccount, IPeople
		{
			public string GetAccountName(GoogleApiClient client) { return client.AccountName; }
			public IPerson GetCurrentPerson(GoogleApiClient client) { return client.Person; }
			public Task RevokeAccessAndDisconnectAsync(GoogleApiClient client)
			{
				client.Disconnect();
				return Task.CompletedTask;
			}
		}
	}

	class PersonStandIn : Java.Lang.Object, IPerson
	{
		public PersonStandIn(string id, string displayName) { Id = id; DisplayName = displayName; }
		public string Id { get; }
		public string DisplayName { get; }
	}
}

namespace Android.Gms.Plus.Model.People
{
	public interface IPerson
	{
		string Id { get; }
		string DisplayName { get; }
	}
}

namespace Android.Gms.Auth.Api.SignIn
{
	/// <summary>MyCountDownTimer names this namespace in a using and calls nothing in it.</summary>
	internal static class NamespaceAnchor { }
}
