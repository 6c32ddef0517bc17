// Stand-in for Mono.Android's Android.Webkit: a WebView that records its URL, settings, client
// and JavaScript interfaces and runs the client's page callbacks; it renders nothing.
using System;
using System.Collections.Generic;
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
			Host.Post(() =>
			{
				if (client != null) client.OnPageStarted(this, url, null);
				if (client != null) client.OnPageFinished(this, url);
				if (Host.PageLoaded != null) Host.PageLoaded(this, url);
			});
		}
	}
}
