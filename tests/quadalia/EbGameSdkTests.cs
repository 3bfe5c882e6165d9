/*
 * Tests the quadalia SDK against loopback servers. The fixture writes a host config naming its
 * HTTP server, encodes launch arguments with EncodeEbArgs into a temp file, and calls Init once.
 * The tests then check the parsed arguments, the online heartbeat posted to that server, offline
 * notices pushed through an in-process MQTT broker, and ServerApi used on its own.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Lannerex.Args;
using Newtonsoft.Json.Linq;
using quadalia.HttpClicent;
using quadalia.Log;
using quadalia.Main;
using quadalia.Util;
using Tests.Support;
using Xunit;

namespace Tests.quadalia
{
    /// <summary>
    /// The SDK parses the launch argument once per process: these tests share one Init, made by the
    /// fixture, and run in the order of their names (the heartbeat test ends with Close).
    /// </summary>
    [TestCaseOrderer("Tests.Support.ByName", "Tests")]
    public class EbGameSdkTests : IClassFixture<EbGameSdkTests.LaunchedSdk>
    {
        public sealed class LaunchedSdk : IDisposable
        {
            /// <summary>
            /// Answers every request with {} and status 200; heartbeats are counted in its Requests
            /// queue.
            /// </summary>
            public readonly LoopbackHttp Mmo = new LoopbackHttp((r, resp) => LoopbackHttp.Write(resp, "{}"));
            public readonly string TempPath = Path.GetTempFileName();
            public readonly string Encoded;

            public LaunchedSdk()
            {
                string hostConfig = Path.GetTempFileName();
                // The port goes both into MmoServer as host:port and into MmoPort on its own.
                File.WriteAllText(hostConfig, "{\"CsHost\":\"http://cs.local\",\"MmoServer\":\"127.0.0.1:" + Mmo.Port + "\",\"MmoPort\":\"" + Mmo.Port + "\"}");
                var args = new EbArgs { EbUserId = "3001", UserName = "Ann", GameId = "77", AccessToken = "tok", TimeStamp = 1500, Access = 2, ConfigFilePath = hostConfig };
                Encoded = EbGameSdk.Instance.EncodeEbArgs(args);
                File.WriteAllText(TempPath, Encoded);
                EbGameSdk.Instance.Init(true, TempPath, -1);
            }

            public void Dispose()
            {
                Mmo.Dispose();
            }
        }

        readonly LaunchedSdk sdk;

        public EbGameSdkTests(LaunchedSdk sdk)
        {
            this.sdk = sdk;
        }

        [Fact]
        public void A_LaunchArguments_AreReadFromTheEditorTempFile()
        {
            Assert.StartsWith("LannerexArgs:", sdk.Encoded);
            // The encoded form is the prefix plus Base64 JSON, and GetOriArgs returns that JSON
            // exactly.
            string json = Base64.Decode(sdk.Encoded.Substring("LannerexArgs:".Length));
            Assert.Equal(json, EbGameSdk.Instance.GetOriArgs());
            Assert.Equal("Ann", (string)JObject.Parse(json)["UserName"]);

            EbArgs args = EbGameSdk.Instance.GetEbArgs();
            Assert.Equal("3001", args.EbUserId);
            Assert.Equal("77", args.GameId);
            Assert.Equal(1500, args.TimeStamp);
            Assert.Equal(2, args.Access);

            HostConfig host = EbGameSdk.Instance.GetHostConfig();
            Assert.Equal("http://cs.local", host.CsHost);
            Assert.Equal("127.0.0.1:" + sdk.Mmo.Port, host.MmoServer);
            // LobbyLanguage is absent from the host config and reads back as an empty string, not
            // null.
            Assert.Equal("", host.LobbyLanguage);
        }

        [Fact]
        public void B_OnlineHeartbeat_PostsOnTheTimerUntilClose()
        {
            // The fixture's Init turned the beat off (-1): the first tick, about 10 s on, sends none.
            Thread.Sleep(11_000);
            Assert.Empty(sdk.Mmo.Requests);

            EbGameSdk.Instance.Init(true, sdk.TempPath, 60);
            // After re-Init with 60 the first beat must arrive within 15 s; a count of exactly 1
            // also shows none came earlier.
            Assert.True(SpinWait.SpinUntil(() => sdk.Mmo.Requests.Count == 1, 15_000));
            var beat = sdk.Mmo.Requests.Single();
            Assert.Equal("POST", beat.Method);
            Assert.Equal("/api/product/stat/actions/online", beat.Url.AbsolutePath);
            Assert.Equal("application/json", beat.Headers["Content-Type"]);
            // playerid is the user id 3001 as a JSON number; productid is the game id as a string.
            Assert.Equal("{\"playerid\":3001,\"productid\":\"77\"}", beat.BodyText);

            EbGameSdk.Instance.Close();
            // A beat was already recorded, so a still-single queue 11 s later shows that Close
            // stopped the beat and this Init did not start a new one.
            EbGameSdk.Instance.Init(true, sdk.TempPath, 60);
            Thread.Sleep(11_000);
            Assert.Single(sdk.Mmo.Requests);
        }

        [Fact]
        public void C_MqttOfflineNotice_ReachesTheHandlerForProductStatusZero()
        {
            using var broker = new LoopbackMqtt();
            var logs = new ConcurrentQueue<string>();
            var notices = new ConcurrentQueue<string>();
            // Log lines go into logs until the handler is cleared at the end.
            LogMgr.Instance.SetLogAction(logs.Enqueue, null);
            EbGameSdk.Instance.RegisterOfflineEvent(notices.Enqueue);

            Assert.True(EbGameSdk.Instance.ConnectToMqtt("127.0.0.1", "user", "pass"));
            // The topic ends with the game id 77; status 1 should only be logged, while status 0
            // should reach the offline handler with its content.
            broker.Publish("pushMessageToProduct@77", "{\"productStatus\":1,\"content\":\"still here\"}");
            broker.Publish("pushMessageToProduct@77", "{\"productStatus\":0,\"content\":\"bye\"}");
            // Waits for the notice and for at least two log lines, so the status 1 message has had
            // time to be logged.
            Assert.True(SpinWait.SpinUntil(() => notices.Count > 0 && logs.Count >= 2, 5000));
            Assert.Equal(new[] { "bye" }, notices);
            Assert.Contains(logs, l => l.Contains("still here"));

            EbGameSdk.Instance.Close();
            // The broker drops the client once it has seen the disconnect.
            Assert.True(SpinWait.SpinUntil(() => broker.Server.GetClientsAsync().GetAwaiter().GetResult().Count == 0, 5000));
            LogMgr.Instance.SetLogAction(null, null);
        }

        [Fact]
        public void ServerApi_SendOnlineBeatBeforeInitOrToAFailingServerAnswersFalse()
        {
            bool? ok = null;
            string message = null;
            new ServerApi().SendOnlineBeat(1, "p", (b, s) => { ok = b; message = s; });
            // Before Init the callback runs during the call with false and a message, so no wait
            // is needed.
            Assert.False(ok);
            Assert.False(string.IsNullOrEmpty(message));

            // A bare host with its port given apart; the server fails with an empty body.
            using var mmo = new LoopbackHttp((r, resp) => LoopbackHttp.Write(resp, "", 500));
            var api = new ServerApi();
            // Here the host and port are passed separately, unlike the host:port form in the
            // fixture's config.
            api.Init("127.0.0.1", mmo.Port);
            ok = null;
            api.SendOnlineBeat(1, "p", (b, s) => { message = s; ok = b; });
            Assert.True(SpinWait.SpinUntil(() => ok != null, 10_000));
            Assert.Single(mmo.Requests);
            Assert.False(ok);
            // The failure message includes the status code.
            Assert.Contains("500", message);
        }
    }
}
