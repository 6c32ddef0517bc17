// Stand-in for Xamarin.Auth: GetUI gives an intent for the provider's sign-in page (the host
// records it as opened outside the app); the device's sign-in (StandIn.SignIn) completes it
// with an account for the typed name and a generated token, or cancels it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Xamarin.Auth
{
	public class Account
	{
		public Account() { }
		public Account(string username, IDictionary<string, string> properties)
		{
			Username = username;
			Properties = new Dictionary<string, string>(properties);
		}
		public string Username { get; set; }
		public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
	}

	public class AuthenticatorCompletedEventArgs : EventArgs
	{
		public AuthenticatorCompletedEventArgs(Account account) { Account = account; }
		public Account Account { get; }
		public bool IsAuthenticated { get { return Account != null; } }
	}

	public class AuthenticatorErrorEventArgs : EventArgs
	{
		public AuthenticatorErrorEventArgs(string message) { Message = message; }
		public string Message { get; }
	}

	public abstract class Authenticator
	{
		public string Title { get; set; }
		public bool AllowCancel { get; set; } = true;

		public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
		public event EventHandler<AuthenticatorErrorEventArgs> Error;

		/// <summary>The sign-in page's URL.</summary>
		protected abstract Uri PageUrl { get; }

		/// <summary>The properties (tokens) of a new account for the name.</summary>
		protected abstract Dictionary<string, string> Tokens(string name);

		/// <summary>
		/// An intent to the sign-in page; from now on the device's `signin NAME` raises Completed
		/// with the account, `signin cancel` raises Completed unauthenticated.
		/// </summary>
		public Intent GetUI(Context context)
		{
			StandIn.SignIn.Wait(Title ?? GetType().Name, name =>
			{
				var completed = Completed;
				if (completed != null)
					completed(this, new AuthenticatorCompletedEventArgs(name == null ? null : new Account(name, Tokens(name))));
			});
			return new Intent(Intent.ActionView, Android.Net.Uri.Parse(PageUrl.ToString()));
		}
	}

	public class OAuth1Authenticator : Authenticator
	{
		readonly Uri authorizeUrl;

		public OAuth1Authenticator(string consumerKey, string consumerSecret, Uri requestTokenUrl, Uri authorizeUrl, Uri accessTokenUrl, Uri callbackUrl)
		{
			this.authorizeUrl = authorizeUrl;
		}

		protected override Uri PageUrl { get { return authorizeUrl; } }

		protected override Dictionary<string, string> Tokens(string name)
		{
			return new Dictionary<string, string>
			{
				{ "oauth_token", StandIn.SignIn.NewId() },
				{ "oauth_token_secret", StandIn.SignIn.NewId() },
				{ "screen_name", name }
			};
		}
	}

	public class OAuth2Authenticator : Authenticator
	{
		readonly Uri authorizeUrl;

		public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl)
		{
			this.authorizeUrl = authorizeUrl;
		}

		protected override Uri PageUrl { get { return authorizeUrl; } }

		protected override Dictionary<string, string> Tokens(string name)
		{
			return new Dictionary<string, string> { { "access_token", StandIn.SignIn.NewId() } };
		}
	}

	/// <summary>Accounts kept in memory per service.</summary>
	public class AccountStore
	{
		static readonly Dictionary<string, List<Account>> saved = new Dictionary<string, List<Account>>();

		public static AccountStore Create(Context context) { return new AccountStore(); }

		public IEnumerable<Account> FindAccountsForService(string serviceId)
		{
			lock (saved) return saved.ContainsKey(serviceId) ? saved[serviceId].ToList() : new List<Account>();
		}

		public void Delete(Account account, string serviceId)
		{
			lock (saved) if (saved.ContainsKey(serviceId)) saved[serviceId].Remove(account);
		}
	}
}
