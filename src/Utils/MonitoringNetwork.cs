/*
 * Reports the device's current connection type by querying Android's ConnectivityManager each time
 * State is read.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;

namespace PrivoTec.Utils
{
	public class NetworkStatus
    {
        private NetworkState _state;

        public NetworkStatus()
        {
        }

        public NetworkState State
        {
            get
            {
                GetNetworkStatus();
                return _state;
            }
        }

		public bool existeConexionInternet(Context context)
		{
			// The context argument is not used. Unknown, set when a network exists but is neither
			// connected nor connecting, also counts as a connection here.
			return State != NetworkState.Disconnected;
		}

		public void GetNetworkStatus ()
		{
			_state = NetworkState.Unknown;
			var network = (ConnectivityManager)Application.Context.GetSystemService (Context.ConnectivityService);
			var info = network.ActiveNetworkInfo;
			
			if (info == null) {
				_state = NetworkState.Disconnected;
			}
			else if(info.IsConnectedOrConnecting)
			{
				_state = info.Type== ConnectivityType.Wifi ? NetworkState.ConnectedWifi : NetworkState.ConnectedData;
			}
		}

    }
}
