// Stand-in for the Facebook SDK binding (Xamarin.Facebook, .Login, .Login.Widget, .Share.*):
// the login button waits for the device's sign-in (StandIn.SignIn); the Graph "me" request
// answers with the signed-in user's id and name.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Xamarin.Facebook
{
	public static class FacebookSdk
	{
		public static void SdkInitialize(Context applicationContext) { }
	}

	public class FacebookException : Java.Lang.RuntimeException
	{
		public FacebookException(string message) : base(message) { }
	}

	public interface IFacebookCallback
	{
		void OnCancel();
		void OnError(FacebookException error);
		void OnSuccess(Java.Lang.Object result);
	}

	public interface ICallbackManager
	{
		bool OnActivityResult(int requestCode, int resultCode, Intent data);
	}

	public static class CallbackManagerFactory
	{
		public static ICallbackManager Create() { return new CallbackManager(); }

		/// <summary>The login result comes from StandIn.SignIn, not through activity results.</summary>
		class CallbackManager : Java.Lang.Object, ICallbackManager
		{
			public bool OnActivityResult(int requestCode, int resultCode, Intent data) { return false; }
		}
	}

	public class AccessToken : Java.Lang.Object
	{
		internal AccessToken(string token, string userId, string name) { Token = token; UserId = userId; Name = name; }
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string Token { get; }
		public string UserId { get; }
		internal string Name { get; }
	}

	public class GraphResponse : Java.Lang.Object
	{
		internal GraphResponse(Org.Json.JSONObject json) { JSONObject = json; }
		public Org.Json.JSONObject JSONObject { get; }
	}

	public class GraphRequest : Java.Lang.Object
	{
		public interface IGraphJSONObjectCallback
		{
			void OnCompleted(Org.Json.JSONObject @object, GraphResponse response);
		}

		readonly AccessToken token;
		readonly IGraphJSONObjectCallback callback;

		GraphRequest(AccessToken token, IGraphJSONObjectCallback callback) { this.token = token; this.callback = callback; }

		public Bundle Parameters { get; set; }

		public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
		{
			return new GraphRequest(accessToken, callback);
		}

		/// <summary>Answers on the UI loop: the token's user (id, name), or null json without a token.</summary>
		public void ExecuteAsync()
		{
			Org.Json.JSONObject json = token == null ? null : new Org.Json.JSONObject().Put("id", token.UserId).Put("name", token.Name);
			Android.App.Host.Post(() => callback.OnCompleted(json, new GraphResponse(json)));
		}
	}
}

namespace Xamarin.Facebook.Login
{
	public class LoginResult : Java.Lang.Object
	{
		internal LoginResult(AccessToken accessToken) { AccessToken = accessToken; }
		public AccessToken AccessToken { get; }
	}

	public class LoginManager : Java.Lang.Object
	{
		public static LoginManager Instance { get; } = new LoginManager();

		public void LogOut() { AccessToken.CurrentAccessToken = null; }

		/// <summary>Waits for the device's sign-in; the callback hears success or cancel.</summary>
		internal void LogIn(IFacebookCallback callback)
		{
			StandIn.SignIn.Wait("Facebook", name =>
			{
				if (name == null) { callback.OnCancel(); return; }
				AccessToken.CurrentAccessToken = new AccessToken(StandIn.SignIn.NewId(), StandIn.SignIn.NewId().Substring(0, 15), name);
				callback.OnSuccess(new LoginResult(AccessToken.CurrentAccessToken));
			});
		}
	}
}

namespace Xamarin.Facebook.Login.Widget
{
	/// <summary>Facebook's login button: a click starts the login for the registered callback.</summary>
	public class LoginButton : Android.Widget.Button
	{
		IFacebookCallback callback;

		public LoginButton(Context context) : base(context)
		{
			Click += (s, e) => { if (callback != null) Login.LoginManager.Instance.LogIn(callback); };
		}

		public IList<string> ReadPermissions { get; private set; }

		public void SetReadPermissions(IList<string> permissions) { ReadPermissions = permissions; }

		public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) { this.callback = callback; }
	}
}

namespace Xamarin.Facebook.Share.Model
{
	/// <summary>MyCountDownTimer names this namespace in a using and calls nothing in it.</summary>
	internal static class NamespaceAnchor { }
}

namespace Xamarin.Facebook.Share.Widget
{
	/// <summary>MyCountDownTimer names this namespace in a using and calls nothing in it.</summary>
	internal static class NamespaceAnchor { }
}
