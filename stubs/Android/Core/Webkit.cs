// Stand-in for Mono.Android's Android.Webkit: a WebView that records its URL, settings, client
// and JavaScript interfaces and runs the client's page callbacks; it renders nothing. An OAuth
// authorization page (redirect_uri and response_type=code in its URL) is the device's pending
// sign-in: `signin NAME` gets a code from the OAuth stand-in at PRIVOTEC_GOOGLE_TOKEN (beside the
// backend replacement) and navigates to the redirect_uri with it; `signin cancel` leaves the page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class JavascriptInterfaceAttribute : Attribute { }

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public string UserAgentString { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool LoadWithOverviewMode { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
		public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
		public virtual void OnPageFinished(WebView view, string url) { }
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual void OnProgressChanged(WebView view, int newProgress) { }
	}

	/// <summary>
	/// LoadUrl records the URL and, on the UI loop, runs the client's OnPageStarted and
	/// OnPageFinished. Host.Js calls a registered JavaScript interface as the page's script would.
	/// </summary>
	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		WebViewClient client;

		public void SetWebViewClient(WebViewClient client) { this.client = client; }
		public void AddJavascriptInterface(Java.Lang.Object obj, string name) { Host.JsInterfaces[name] = obj; }

		public void LoadUrl(string url)
		{
			Url = url;
			var query = url.Split('?').Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('=', 2))
				.ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""));
			if (query.ContainsKey("redirect_uri") && query.GetValueOrDefault("response_type") == "code")
				StandIn.SignIn.Wait(new Uri(url).Host, name =>
				{
					if (name == null || Url != url) return;
					string issuer = Environment.GetEnvironmentVariable("PRIVOTEC_GOOGLE_TOKEN") ?? throw new Host.DeviceException("no OAuth stand-in is set (PRIVOTEC_GOOGLE_TOKEN)");
					var form = new FormUrlEncodedContent(query.Where(p => p.Key != "state").Append(KeyValuePair.Create("login_hint", name)));
					string answer = new HttpClient().PostAsync(issuer, form).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
					string code = System.Text.Json.JsonDocument.Parse(answer).RootElement.GetProperty("code").GetString();
					string redirect = query["redirect_uri"] + "?code=" + Uri.EscapeDataString(code) + "&state=" + Uri.EscapeDataString(query.GetValueOrDefault("state", ""));
					if (client == null || !client.ShouldOverrideUrlLoading(this, redirect)) LoadUrl(redirect);
				});
			Host.Post(() =>
			{
				if (client != null) client.OnPageStarted(this, url, null);
				if (client != null) client.OnPageFinished(this, url);
				if (Host.PageLoaded != null) Host.PageLoaded(this, url);
			});
		}
	}
}
