// Stand-in for Mono.Android's Android.Net.ConnectivityManager: the phone's network, Wi-Fi unless in airplane mode.
namespace Android.Net {
    public enum ConnectivityType {
        Mobile = 0,
        Wifi = 1,
        MobileMms = 2,
        MobileSupl = 3,
        MobileDun = 4,
        MobileHipri = 5,
        Wimax = 6
    }

    public class ConnectivityManager : Java.Lang.Object {
        internal static volatile bool AirplaneMode;

        public NetworkInfo ActiveNetworkInfo => AirplaneMode ? null : new NetworkInfo(ConnectivityType.Wifi);
    }

    public class NetworkInfo : Java.Lang.Object {
        internal NetworkInfo(ConnectivityType type) {
            Type = type;
        }

        /// <summary>
        /// IsConnected is always true here; Android reports the network's actual state.
        /// </summary>
        public bool IsConnected => true;
        public ConnectivityType Type { get; }
    }
}
