using uPLibrary.Networking.M2Mqtt;

namespace MqttModule
{
    /// <summary>
    /// A connection that MqttDelegator closes when the application quits.
    /// </summary>
    public class MqttConnection
    {
        public MqttConnection(MqttClient client)
        {
            Client = client;
        }

        public MqttClient Client { get; }

        public void OnConnectionClosing()
        {
            if (Client.IsConnected)
            {
                Client.Disconnect();
            }
        }
    }
}
