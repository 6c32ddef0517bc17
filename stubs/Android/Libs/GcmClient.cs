// Stand-in for Gcm.Client (Google Cloud Messaging client component): Register gives the app's
// GcmServiceBase subclass a generated registration id, kept in the app's data across starts; the
// device delivers a message (`push linea=... key=value...`, Host.OnPush once registered) through
// GcmClient.Deliver to its OnMessage, as the hub (the backend replacement) sends it. All on the UI loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Android.App;
using Android.Content;

namespace Gcm.Client
{
	public static class GcmClient
	{
		public const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";

		static GcmServiceBase service;

		static string Archivo { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".gcm-registration"); } }

		/// <summary>The id Register gave (one per install, kept in the app's data), or null before.</summary>
		public static string RegistrationId { get { return File.Exists(Archivo) ? File.ReadAllText(Archivo) : null; } }

		/// <summary>At a start: an app that registered before still receives push, as Android keeps its registration.</summary>
		internal static void Restore() { if (RegistrationId != null) Host.OnPush = Deliver; }

		public static void CheckDevice(Context context) { }
		public static void CheckManifest(Context context) { }

		public static void Register(Context context, params string[] senderIds)
		{
			string id = RegistrationId;
			if (id == null) File.WriteAllText(Archivo, id = "gcm-" + StandIn.SignIn.NewId());
			Host.OnPush = Deliver;
			Host.Post(() => Service().Registered(id));
		}

		/// <summary>
		/// Device `push linea=... key=value...`: the hub sends to this device only a line among the tags it
		/// holds for this device's registration (asked of the backend replacement at PRIVOTEC_ENDPOINT);
		/// the app's service gets a message with these extras.
		/// </summary>
		public static void Deliver(IDictionary<string, string> extras)
		{
			string linea = extras.ContainsKey("linea") ? extras["linea"].Replace("-", string.Empty) : string.Empty;
			string hub = (Environment.GetEnvironmentVariable("PRIVOTEC_ENDPOINT") ?? "http://127.0.0.1:5080/") + "hub/Tags?handle=" + Uri.EscapeDataString(RegistrationId);
			if (!JsonSerializer.Deserialize<string[]>(new HttpClient().GetStringAsync(hub).Result).Contains(linea))
				throw new Host.DeviceException("the hub holds no tag '" + linea + "' for this device's registration");
			var intent = new Intent(ActionReceive);
			foreach (var p in extras) intent.PutExtra(p.Key, p.Value);
			Handle(intent);
		}

		internal static void Handle(Intent intent)
		{
			Host.Post(() => Service().Message(intent));
		}

		/// <summary>The app's one service deriving from GcmServiceBase, created on first use.</summary>
		static GcmServiceBase Service()
		{
			if (service != null) return service;
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => !a.IsDynamic)
				.SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => !t.IsAbstract && typeof(GcmServiceBase).IsAssignableFrom(t));
			if (type == null) throw new InvalidOperationException("The app has no GcmServiceBase service");
			service = (GcmServiceBase)Activator.CreateInstance(type);
			service.OnCreate();
			return service;
		}
	}

	public abstract class GcmServiceBase : IntentService
	{
		protected GcmServiceBase(params string[] senderIds) { SenderIds = senderIds; }

		public string[] SenderIds { get; }

		protected abstract void OnMessage(Context context, Intent intent);
		protected abstract void OnError(Context context, string errorId);
		protected abstract void OnRegistered(Context context, string registrationId);
		protected abstract void OnUnRegistered(Context context, string registrationId);
		protected virtual bool OnRecoverableError(Context context, string errorId) { return true; }

		internal void Registered(string registrationId) { OnRegistered(this, registrationId); }
		internal void Message(Intent intent) { OnMessage(this, intent); }
	}

	/// <summary>The app's receiver for GCM intents: a message goes to the service.</summary>
	public abstract class GcmBroadcastReceiverBase<T> : BroadcastReceiver where T : IntentService
	{
		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action == GcmClient.ActionReceive) GcmClient.Handle(intent);
		}
	}
}
