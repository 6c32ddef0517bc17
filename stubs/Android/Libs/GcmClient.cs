// Stand-in for Gcm.Client (Google Cloud Messaging client component): Register gives the app's
// GcmServiceBase subclass a generated registration id; the device delivers a message
// (`push key=value...`, Host.OnPush once registered) through GcmClient.Deliver to its OnMessage.
// All on the UI loop.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

namespace Gcm.Client
{
	public static class GcmClient
	{
		public const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";

		static GcmServiceBase service;

		/// <summary>The id Register gave (one per install), or null before.</summary>
		public static string RegistrationId { get; private set; }

		public static void CheckDevice(Context context) { }
		public static void CheckManifest(Context context) { }

		public static void Register(Context context, params string[] senderIds)
		{
			if (RegistrationId == null) RegistrationId = "gcm-" + StandIn.SignIn.NewId();
			string id = RegistrationId;
			Host.OnPush = Deliver;
			Host.Post(() => Service().Registered(id));
		}

		/// <summary>Device `push key=value...`: the app's service gets a message with these extras.</summary>
		public static void Deliver(IDictionary<string, string> extras)
		{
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
