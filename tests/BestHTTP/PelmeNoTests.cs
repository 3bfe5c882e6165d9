/*
 * Checks that UriTool.GetQueryString decodes both UTF-8 and GB2312 percent escapes to the same
 * text and keeps its parsing rules, and that ThreadPoolManager.Create hands its parameter to the
 * callback.
 */
using System;
using System.Threading.Tasks;
using PelmeNo;
using Xunit;

namespace Tests.BestHTTP
{
    public class PelmeNoTests
    {
        [Fact]
        public void GetQueryString_DecodesUtf8AndGb2312AndKeepsItsRules()
        {
            // The asserts expect these rules: a value is split only at its first '=', a pair with
            // an empty key is dropped, and keys differing only in case share one entry with the
            // later value winning, which leaves four entries.
            var query = UriTool.GetQueryString("?name=%E4%BD%A0%E5%A5%BD&gb=%C4%E3%BA%C3&expr=a=b&=skip&k=1&K=2");

            Assert.Equal("你好", query["name"]);
            Assert.Equal("你好", query["gb"]);
            Assert.Equal("a=b", query["expr"]);
            Assert.Equal("2", query["k"]);
            Assert.Equal(4, query.Count);

            // Lower-case escapes of UTF-8 text, and a trailing '&' that takes nothing from the last pair.
            query = UriTool.GetQueryString("name=%e4%bd%a0%e5%a5%bd&k=1&");
            Assert.Equal("你好", query["name"]);
            Assert.Equal("1", query["k"]);
            Assert.Equal(2, query.Count);
        }

        [Fact]
        public async Task ThreadPoolManager_RunsCallbackWithParameter()
        {
            var got = new TaskCompletionSource<object>();
            ThreadPoolManager.Instance.Create(p => got.SetResult(p), "param");
            Assert.Equal("param", await got.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }
    }
}
