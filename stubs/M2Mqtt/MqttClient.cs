// Stand-in for the M2Mqtt client library (uPLibrary.Networking.M2Mqtt): the members the project
// calls, doing the real MQTT work over the MQTTnet package.
using System;
using System.Buffers;
using System.Threading;
using MQTTnet;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public class MqttClient
    {
        public const int MQTT_BROKER_DEFAULT_PORT = 1883;

        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);

        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        readonly string brokerHostName;
        readonly MqttClientFactory factory = new MqttClientFactory();
        readonly IMqttClient client;

        public MqttClient(string brokerHostName)
        {
            this.brokerHostName = brokerHostName;
            client = factory.CreateMqttClient();
            client.ApplicationMessageReceivedAsync += e =>
            {
                MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(e.ApplicationMessage.Topic, e.ApplicationMessage.Payload.ToArray()));
                return System.Threading.Tasks.Task.CompletedTask;
            };
        }

        public bool IsConnected => client.IsConnected;

        public byte Connect(string clientId, string username, string password)
        {
            MqttClientOptions options = factory.CreateClientOptionsBuilder()
                .WithTcpServer(brokerHostName, MQTT_BROKER_DEFAULT_PORT)
                .WithClientId(clientId)
                .WithCredentials(username, password)
                .Build();
            MqttClientConnectResult result = client.ConnectAsync(options, CancellationToken.None).GetAwaiter().GetResult();
            return (byte)result.ResultCode;
        }

        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            MqttClientSubscribeOptionsBuilder builder = factory.CreateSubscribeOptionsBuilder();
            // Pairs topics[i] with qosLevels[i]. Extra QoS levels are ignored, and too few throw
            // IndexOutOfRangeException, whereas M2Mqtt rejects arrays of unequal length with its
            // own client exception.
            for (int i = 0; i < topics.Length; i++)
            {
                builder.WithTopicFilter(topics[i], (MqttQualityOfServiceLevel)qosLevels[i]);
            }
            return client.SubscribeAsync(builder.Build(), CancellationToken.None).GetAwaiter().GetResult().PacketIdentifier;
        }

        public ushort Unsubscribe(string[] topics)
        {
            MqttClientUnsubscribeOptionsBuilder builder = factory.CreateUnsubscribeOptionsBuilder();
            foreach (string topic in topics)
            {
                builder.WithTopicFilter(topic);
            }
            return client.UnsubscribeAsync(builder.Build(), CancellationToken.None).GetAwaiter().GetResult().PacketIdentifier;
        }

        public void Disconnect()
        {
            client.DisconnectAsync(factory.CreateClientDisconnectOptionsBuilder().Build(), CancellationToken.None).GetAwaiter().GetResult();
        }
    }
}
