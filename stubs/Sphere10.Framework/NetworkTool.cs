// Stand-in for Sphere10.Framework's NetworkTool: this machine's IPv4 address and MAC, read from its network interfaces.
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Tools {
    public static class NetworkTool {
        public static IPAddress GetNetworkAddress() {
            var networkInterface = FindInterface();
            return networkInterface == null ? null : IPv4Addresses(networkInterface).First();
        }

        public static string GetMacAddress() {
            var networkInterface = FindInterface();
            return networkInterface == null ? string.Empty : networkInterface.GetPhysicalAddress().ToString();
        }

        // The first interface that is up and holds a non-loopback IPv4 address.
        static NetworkInterface FindInterface() {
            return NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && IPv4Addresses(n).Any());
        }

        static IPAddress[] IPv4Addresses(NetworkInterface networkInterface) {
            return networkInterface.GetIPProperties().UnicastAddresses
                .Select(a => a.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))
                .ToArray();
        }
    }
}
