// Stand-in for the Azure Notification Hubs binding (WindowsAzure.Messaging): records the calls.
using System.Collections.Generic;

namespace WindowsAzure.Messaging
{
	public class NotificationHub : Java.Lang.Object
	{
		/// <summary>What the app asked of the hub, one line a call.</summary>
		public static List<string> Calls { get; } = new List<string>();

		readonly string name;

		public NotificationHub(string notificationHubPath, string connectionString, Android.Content.Context context)
		{
			name = notificationHubPath;
		}

		public void Unregister() { Calls.Add(name + " Unregister"); }

		public void UnregisterAll(string registrationId) { Calls.Add(name + " UnregisterAll " + registrationId); }
	}
}
