/*
 * Drives the ResClassify HTTP services against a LoopbackHttp server and checks both their parsed
 * results and the raw requests the server recorded. Hosts reach the services either through
 * ResClassifyConfig.ReadJsonData or through the ResInfoConfig setters; both are process-wide
 * singletons, so each test points the host it needs at its own server before creating its service.
 * Every service call is awaited through Timeout, and a failed call surfaces as a thrown
 * ErrorMsgInfo.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ResClassify.Scripts;
using ResClassify.Scripts.Bean;
using ResClassify.Scripts.Bean.Account;
using ResClassify.Scripts.Bean.Lobby;
using ResClassify.Scripts.HttpEngine;
using ResClassify.Scripts.Service;
using ResClassify.Scripts.Util;
using Tests.Support;
using UnityEngine;
using Xunit;

namespace Tests.ResClassify
{
    public class ServiceTests
    {
        /// <summary>
        /// Bounds each awaited call, so a request that never completes fails the test instead of
        /// hanging the run.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        /// <summary>A loopback server answering each path from the table; any other path gets a 404 error body.</summary>
        static LoopbackHttp Server(params (string path, string body)[] routes)
        {
            return new LoopbackHttp((r, resp) =>
            {
                // Uri.AbsolutePath is the escaped path without the query, so routes are keyed with
                // escapes such as %20 and query strings never affect matching.
                var route = routes.FirstOrDefault(x => x.path == r.Url.AbsolutePath);
                // With no match FirstOrDefault yields a default tuple whose path is null, which
                // selects the 404 reply.
                return route.path == null
                    ? LoopbackHttp.Write(resp, "{\"code\":\"NOT_FOUND\",\"message\":\"no such thing\"}", 404)
                    : LoopbackHttp.Write(resp, route.body);
            });
        }

        static T Service<T>() where T : Component
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        [Fact]
        public void ReadJsonData_FillsTheHostsAndAMissingFileOnlyLogs()
        {
            ResClassifyConfig.Instance.ReadJsonData(Path.Combine(Repo.Root, "004_ResClassifyScripts", "StreamingAssets", "ResClassify", "ResClassifyConfig.json"));

            Assert.Equal("local", ResInfoConfig.Instance.GetArea());
            Assert.Equal("http://127.0.0.1:8084", ResInfoConfig.Instance.GetServerHost());
            Assert.Equal("http://127.0.0.1:8082", ResInfoConfig.Instance.GetCsHost());
            Assert.Equal("http://127.0.0.1:8086", ResInfoConfig.Instance.GetLobbyHost());

            // A missing file leaves the hosts from the earlier read untouched, as the next
            // assertion shows.
            ResClassifyConfig.Instance.ReadJsonData(Path.Combine(Repo.Root, "missing.json"));
            Assert.Equal("http://127.0.0.1:8084", ResInfoConfig.Instance.GetServerHost());
        }

        [Fact]
        public async Task CopyMapService_SendsEachMethodWithPathQueryBodyAndHeaders()
        {
            using var server = Server(
                ("/v1.0/user_copymap_catalogs/c%201/copymaps", "{\"total_count\":1,\"item_count\":1,\"items\":[{\"id\":\"m1\",\"name\":\"Tree house\"}]}"),
                ("/v1.0/user_copymap_catalogs", "{\"catalog_id\":\"c9\",\"name\":\"New\"}"),
                ("/v1.0/user_copymap_catalogs/c9/name", "{\"total_count\":0}"),
                ("/v1.0/user_copymap_catalogs/c9", "{\"total_count\":0}"),
                ("/v1.0/online_opuses/hot_word/list", "[\"castle\"]"),
                ("/v1.0/online_opuses/hot_word/match", "[\"tree house\"]"));
            string config = Path.GetTempFileName();
            // CsHost keeps its trailing slash while BsHost drops it, and LobbyHost is empty. The
            // language set here is the one every request must carry, as the final assertion
            // checks.
            File.WriteAllText(config, $"{{\"Area\":\"\",\"Language\":\"en-US\",\"BsHost\":\"{server.Url.TrimEnd('/')}\",\"CsHost\":\"{server.Url}\",\"LobbyHost\":\"\"}}");
            ResClassifyConfig.Instance.ReadJsonData(config);
            var service = Service<CopyMapApiService>();

            // The catalog id c 1 checks path escaping, matched by the c%201 route, and the words
            // tree house check query escaping as %20.
            BaseEntry<CopyMapItemInfo> list = await service.GetCopyMapListByCatalog("c 1", "tree house", "1", "20", null).Timeout(Wait);
            CopyMapCategoryItem created = await service.CreateCopyMapCatalog(new CopyMapCatalogBody("New")).Timeout(Wait);
            await service.ModifyCopyMapCatalog("c9", new CopyMapCatalogBody("Renamed")).Timeout(Wait);
            await service.DelCopyMapCatalog("c9").Timeout(Wait);
            Assert.Equal("castle", (await service.GetHotSearchList("7", "5").Timeout(Wait)).Single());
            Assert.Equal("tree house", (await service.GetAssociateContent("tree", "5").Timeout(Wait)).Single());

            Assert.Equal("Tree house", list.items.Single().name);
            Assert.Equal("c9", created.categoryId);
            // Each call is awaited before the next starts, so the recorded order matches the call
            // order and entries 4 and 5 are the two hot-word requests.
            var requests = server.Requests.ToArray();
            Assert.Equal("?words=tree%20house&page=1&size=20", requests[0].Url.Query);
            Assert.Equal(new[] { "GET", "POST", "PUT", "DELETE", "GET", "GET" }, requests.Select(r => r.Method));
            Assert.Equal(("?days_before=7&max_return_number=5", "?keyword=tree&max_return_number=5"), (requests[4].Url.Query, requests[5].Url.Query));
            Assert.Equal("{\"name\":\"New\"}", requests[1].BodyText);
            Assert.Equal("{\"name\":\"Renamed\"}", requests[2].BodyText);
            Assert.All(requests, r => Assert.Equal(("en-US", "pc"), (r.Headers["language"], r.Headers["platform"])));
        }

        [Fact]
        public async Task CopyMapService_ErrorStatusReachesOnErrorWithCodeAndBody()
        {
            // No routes, so every path gets the 404 error body.
            using var server = Server();
            ResInfoConfig.Instance.SetServerHost(server.Url.TrimEnd('/'));
            var service = Service<CopyMapApiService>();

            // Awaiting the observable rethrows its error, which lets ThrowsAsync capture the
            // ErrorMsgInfo.
            var error = await Assert.ThrowsAsync<ErrorMsgInfo>(async () => await service.GetCopyMapInfo("gone").Timeout(Wait));

            // code holds the HTTP status as text, while responseErrorMsgInfo holds the parsed JSON
            // body.
            Assert.Equal("404", error.code);
            Assert.Equal("NOT_FOUND", error.responseErrorMsgInfo.code);
            Assert.Equal("no such thing", error.responseErrorMsgInfo.message);
            Assert.EndsWith("/v1.0/user_copymaps/gone", error.url);
        }

        [Fact]
        public async Task GameLobbyService_SendsIntQueriesAndBodiesToTheLobbyHost()
        {
            using var server = Server(
                ("/api/product/collectlist", "{\"total_count\":1,\"items\":[{\"productid\":\"p1\",\"score\":4.5}]}"),
                ("/api/product/collect", "ok"));
            ResInfoConfig.Instance.SetLobbyHost(server.Url.TrimEnd('/'));
            var service = Service<GameLobbyApiService>();

            BaseEntry<LobbyItem> list = await service.GetCollectList(7, 1, 10).Timeout(Wait);
            // The collect endpoint answers with plain text, which the service passes back as a
            // string rather than parsing it.
            string reply = await service.CollectById(new CollectBody().SetPlayerId(7)).Timeout(Wait);

            Assert.Equal(4.5, list.items.Single().score);
            Assert.Equal("ok", reply);
            var requests = server.Requests.ToArray();
            // The three int arguments become playerid, page and size, in that order.
            Assert.Equal("?playerid=7&page=1&size=10", requests[0].Url.Query);
            Assert.Equal("POST", requests[1].Method);
            // The player id is serialized as a JSON number, not a quoted string.
            Assert.Contains("\"playerid\":7", requests[1].BodyText);
        }

        [Fact]
        public async Task AccountService_CallsThroughTheAdapterAndTransfersFiles()
        {
            // The upload reply's uid of 5000000000 is above Int32.MaxValue, so the later check
            // needs the field to hold a 64-bit value.
            using var server = Server(
                ("/v1.0/tokens/tok", "bye"),
                ("/v1.0/users/avatar_session", "{\"session\":\"s1\",\"path\":\"/avatars/u1\"}"),
                ("/v0.1/upload", "{\"dentry_id\":\"d1\",\"name\":\"face.png\",\"uid\":5000000000}"),
                ("/files/face.png", "PNGDATA"));
            ResInfoConfig.Instance.SetServerHost(server.Url.TrimEnd('/'));
            // Both hosts point at the same server so one route table answers every call.
            ResInfoConfig.Instance.SetCsHost(server.Url.TrimEnd('/'));
            var service = Service<AccountApiService>();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllText(file, "face");

            Assert.Equal("bye", await service.Logout("tok").Timeout(Wait));
            SetAvatarSessionInfo session = await service.GetCommonSession().Timeout(Wait);
            // The session id and path from the previous reply feed the upload: the session goes
            // into the query and the path into the body.
            UpLoadResponseInfo uploaded = await service.UploadAvatar(new FileInfo(file), session.session, session.path).Timeout(Wait);
            string saved = file + ".copy";
            // DownloadFile takes an absolute URL instead of a host-relative path.
            bool downloaded = await service.DownloadFile(server.Url + "files/face.png", saved).Timeout(Wait);

            // Logout was the first call, and it uses DELETE on the token's path.
            Assert.Equal("DELETE", server.Requests.First().Method);
            Assert.Equal("d1", uploaded.dentryId);
            Assert.Equal(5000000000, uploaded.uid);
            var upload = server.Requests.Single(r => r.Url.AbsolutePath == "/v0.1/upload");
            Assert.Equal("?session=s1", upload.Url.Query);
            Assert.Contains("/avatars/u1", upload.BodyText);
            Assert.Contains("face", upload.BodyText);
            Assert.True(downloaded);
            Assert.Equal("PNGDATA", File.ReadAllText(saved));

            int before = server.Requests.Count;
            // An empty session makes UploadAvatar return null without sending anything, shown by
            // the unchanged request count.
            Assert.Null(await service.UploadAvatar(new FileInfo(file), "", "/avatars/u1").Timeout(Wait));
            Assert.Equal(before, server.Requests.Count);
        }
    }
}
