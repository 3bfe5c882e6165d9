/*
 * Translates the MQTT module's SSL/TLS choice into the matching .NET SslProtocols value.
 */
using System;
using System.Security.Authentication;

namespace MqttModule
{
    public static class MqttSslUtility
    {
        public static SslProtocols ToSslPlatformEnum(MqttSslProtocols mqttSslProtocol)
        {
            switch (mqttSslProtocol)
            {
                case MqttSslProtocols.None:
                    return SslProtocols.None;
                case MqttSslProtocols.SSLv3:
                    return SslProtocols.Ssl3;
                case MqttSslProtocols.TLSv1_0:
                    return SslProtocols.Tls;
                // Only None, SSLv3 and TLSv1_0 are mapped; any other value makes this throw
                // ArgumentException rather than fall back to a default.
                default:
                    throw new ArgumentException("SSL/TLS protocol version not supported");
            }
        }
    }
}
