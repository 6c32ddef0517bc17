/*
 * Four connection states; Unknown is 0, so it is the default value.
 */
using System.Runtime;
using Android.Net;

namespace PrivoTec.Utils
{
	public enum NetworkState
	{
		Unknown = 0,
		ConnectedWifi = 1,
		ConnectedData = 2,
		Disconnected = 3
	}
}
