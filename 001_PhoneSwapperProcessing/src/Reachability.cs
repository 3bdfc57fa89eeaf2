/*
 * Maps the active Android network to a NetworkStatus. Wi-Fi and WiMAX count as Wi-Fi, and the
 * mobile connection types count as carrier data. No active network, a network that is not
 * connected, or any other type counts as not reachable.
 */
using System;
using Android.Content;
using Android.Net;

namespace PhoneSwapper.Processing
{
	public class Reachability
	{
		public static NetworkStatus InternetConnectionStatus(Context context)
		{ 
			var connectivityManager = (ConnectivityManager) context.GetSystemService (Context.ConnectivityService);
			var activeConnection = connectivityManager.ActiveNetworkInfo;
			// ActiveNetworkInfo is null when there is no default network, and IsConnected rules
			// out a network that is still connecting.
			if ((activeConnection != null) && activeConnection.IsConnected) {
				switch (activeConnection.Type) {
				    case ConnectivityType.Wifi:
				    case ConnectivityType.Wimax:
				        return NetworkStatus.ReachableViaWiFiNetwork;
				    case ConnectivityType.Mobile:
				    case ConnectivityType.MobileDun:
				    case ConnectivityType.MobileHipri:
				    case ConnectivityType.MobileMms:
				    case ConnectivityType.MobileSupl:
				        return NetworkStatus.ReachableViaCarrierDataNetwork;
				    // Any type not listed, such as Ethernet or Bluetooth, reports NotReachable
				    // even while connected.
				    default:
				        return NetworkStatus.NotReachable;
				}
			}

			return NetworkStatus.NotReachable;
		}
	}

}
