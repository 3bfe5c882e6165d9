/*
 * Runs an MQTTnet broker on loopback port 1883, started synchronously in the constructor and
 * stopped then disposed in Dispose; the fixed port allows one instance at a time. Publish injects
 * a message as from client test, so subscribed clients receive it without a publishing client.
 */
using System;
using MQTTnet;
using MQTTnet.Server;

namespace Tests.Support
{
    /// <summary>An MQTT broker on 127.0.0.1:1883, in process, for one test.</summary>
    public sealed class LoopbackMqtt : IDisposable
    {
        public readonly MqttServer Server;

        public LoopbackMqtt()
        {
            var factory = new MqttServerFactory();
            Server = factory.CreateMqttServer(factory.CreateServerOptionsBuilder().WithDefaultEndpoint().WithDefaultEndpointBoundIPAddress(System.Net.IPAddress.Loopback).WithDefaultEndpointPort(1883).Build());
            Server.StartAsync().GetAwaiter().GetResult();
        }

        public void Publish(string topic, string payload)
        {
            var message = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).Build();
            // Blocks until the broker has taken the injected message.
            Server.InjectApplicationMessage(new InjectedMqttApplicationMessage(message) { SenderClientId = "test" }, default).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Server.StopAsync(new MqttServerStopOptions()).GetAwaiter().GetResult();
            Server.Dispose();
        }
    }
}
