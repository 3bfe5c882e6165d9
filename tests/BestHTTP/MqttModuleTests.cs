/*
 * Exercises the MqttDelegator singleton against a loopback broker. A connected client, wrapped in
 * an MqttConnection and passed to consMgr twice, must stay connected until Application.Quit, which
 * must disconnect it. The second test checks that an action given to StartThread runs within five
 * seconds.
 */
using System.Threading;
using MqttModule;
using Tests.Support;
using uPLibrary.Networking.M2Mqtt;
using Xunit;

namespace Tests.BestHTTP
{
    public class MqttModuleTests
    {
        [Fact]
        public void MqttDelegator_ClosesKeptConnectionsWhenApplicationQuits()
        {
            using var broker = new LoopbackMqtt();
            var client = new MqttClient("127.0.0.1");
            client.Connect("delegator-test", null, null);
            var connection = new MqttConnection(client);
            MqttDelegator.Instance.consMgr(connection);
            MqttDelegator.Instance.consMgr(connection);
            Assert.True(client.IsConnected);

            UnityEngine.Application.Quit();

            Assert.False(client.IsConnected);
        }

        [Fact]
        public void MqttDelegator_StartThreadRunsTheThread()
        {
            var ran = new ManualResetEventSlim();
            MqttDelegator.Instance.StartThread(() => ran.Set());
            Assert.True(ran.Wait(5000));
        }
    }
}
