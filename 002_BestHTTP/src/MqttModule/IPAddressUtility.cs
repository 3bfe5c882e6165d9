/*
 * Extension method that exposes an IPAddress's AddressFamily, such as InterNetwork or
 * InterNetworkV6, through a call.
 */
using System.Net.Sockets;

namespace MqttModule
{
    public static class IPAddressUtility
    {
        public static AddressFamily GetAddressFamily(this System.Net.IPAddress ipAddress)
        {
            return ipAddress.AddressFamily;
        }
    }
}
