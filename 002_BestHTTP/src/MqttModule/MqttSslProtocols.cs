/*
 * Secure transport choice for an MQTT connection: none, SSLv3 or TLS 1.0.
 */
namespace MqttModule
{
    public enum MqttSslProtocols
    {
        None,
        SSLv3,
        TLSv1_0
    }
}
