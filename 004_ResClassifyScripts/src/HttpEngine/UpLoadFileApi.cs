using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using HTTPModule;

namespace ResClassify.Scripts
{
    /// <summary>
    /// Blocking file transfers over the HTTP module: uploads go to the CS host, downloads come from
    /// any url. Each call waits for its request to end, so call it off the main thread.
    /// </summary>
    public class UpLoadFileApi : ISingleton<UpLoadFileApi>
    {
        public delegate void UploadCallback(long uploaded, long total);

        /// <summary>
        /// Posts the file as multipart form data to the CS host under the session, with the fields
        /// filePath (distPath) and scope (1 public, 0 private) and any extraFields, and returns the
        /// reply's text; null when no reply came.
        /// </summary>
        public string UploadFile(FileInfo file, string distPath, string session, bool isPublic, UploadCallback callback, Dictionary<string, string> extraFields)
        {
            Hashtable fields = new Hashtable { { "filePath", distPath }, { "scope", isPublic ? "1" : "0" } };
            if (extraFields != null)
            {
                foreach (var field in extraFields)
                {
                    fields[field.Key] = field.Value;
                }
            }
            Uri url = new Uri(ResInfoConfig.Instance.GetCsHost() + "/v0.1/upload?session=" + Uri.EscapeDataString(session));
            string reply = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                NDHttpManager.Instance.Upload(url, fields, new FileData { Key = "file", FilePath = file.FullName }, HTTPMethods.Post, true, false,
                    (request, response) =>
                    {
                        reply = response?.response.DataAsText;
                        done.Set();
                    },
                    (request, uploaded, total) => callback?.Invoke(uploaded, total), null);
                done.Wait();
            }
            return reply;
        }

        /// <summary>
        /// Saves url's body at filePath; true when it answered with success.
        /// </summary>
        public bool DownloadFile(string url, string filePath)
        {
            byte[] data = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                NDHttpManager.Instance.SendRequest(new Uri(url), null, HTTPMethods.Get, true, false, (request, response) =>
                {
                    if (response != null && response.IsSuccess)
                    {
                        data = response.response.Data;
                    }
                    done.Set();
                }, null);
                done.Wait();
            }
            if (data == null)
            {
                return false;
            }
            string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(filePath, data);
            return true;
        }
    }
}
