// Stand-in for Microsoft.WindowsAzure.MobileServices (the mobile-app client): InvokeApiAsync makes
// a real HTTP call to {endpoint}/api/{api} on the backend replacement; a non-2xx answer throws
// MobileServiceInvalidOperationException; [Version] is the attribute the entities carry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.WindowsAzure.MobileServices
{
	public class MobileServiceClient
	{
		private static readonly HttpClient http = new HttpClient();

		private readonly string endpoint;

		public MobileServiceClient(string mobileAppUri)
		{
			endpoint = mobileAppUri.TrimEnd('/');
		}

		public async Task<HttpResponseMessage> InvokeApiAsync(string apiName, HttpContent content, HttpMethod method, IDictionary<string, string> requestHeaders, IDictionary<string, string> parameters)
		{
			if (!Android.App.Host.Connected)
				throw new HttpRequestException("No network");
			string url = endpoint + "/api/" + apiName;
			if (parameters != null && parameters.Any(p => p.Value != null))
				url += "?" + string.Join("&", parameters.Where(p => p.Value != null).Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));

			HttpRequestMessage request = new HttpRequestMessage(method, url) { Content = content };
			if (requestHeaders != null)
			{
				foreach (KeyValuePair<string, string> header in requestHeaders.Where(h => h.Value != null))
					request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}

			// Counted in flight for the host's idle wait; the count drops through the caller's loop,
			// so the caller's continuation is queued before the device can see the app idle.
			SynchronizationContext loop = SynchronizationContext.Current;
			Android.App.Host.BeginCall();
			try
			{
				HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false);
				await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
					throw new MobileServiceInvalidOperationException("The request could not be completed. (" + response.ReasonPhrase + ")", request, response);
				return response;
			}
			finally
			{
				if (loop != null)
					loop.Post(_ => Android.App.Host.EndCall(), null);
				else
					Android.App.Host.EndCall();
			}
		}
	}

	public class MobileServiceInvalidOperationException : InvalidOperationException
	{
		public MobileServiceInvalidOperationException(string message, HttpRequestMessage request, HttpResponseMessage response)
			: base(message)
		{
			Request = request;
			Response = response;
		}

		public HttpRequestMessage Request { get; private set; }

		public HttpResponseMessage Response { get; private set; }
	}

	/// <summary>Marks the row-version property of a table entity.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class VersionAttribute : Attribute
	{
	}
}
