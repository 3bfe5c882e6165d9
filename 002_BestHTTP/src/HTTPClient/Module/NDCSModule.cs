/*
 * Queues HTTP downloads and uploads built through NDHttpManager and NDHttpRequest, and sends them
 * from Unity's Update while capping how many are in flight in each direction. Each public call
 * wraps the request in an NDCsHttpRequest, wires an abort hook and wrapped finish and progress
 * callbacks, and enqueues it. Update later dequeues the request, sends it and takes a slot by
 * raising a counter; the wrapped finish callback or the abort hook gives the slot back. Uploads
 * smaller than smallSize go as one form post. Larger files are split into chunks, each posted from
 * the previous chunk's finish callback, and the whole upload holds one slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using HTTPModule;
using PelmeNo;

namespace HTTPClient.Module
{
    /// <summary>
    /// As a MonoBehaviour it gets Update calls each frame only while attached to a live GameObject,
    /// which Instance provides.
    /// </summary>
    public class NDCSModule : MonoBehaviour
    {
        /// <summary>
        /// Holds requests that are built but not yet sent. The abort hooks check membership here to
        /// tell whether Update already sent a request and took a slot for it.
        /// </summary>
        private Queue<NDCsHttpRequest> WaitUploadQueue = new Queue<NDCsHttpRequest>();
        private Queue<NDCsHttpRequest> WaitDownloadQueue = new Queue<NDCsHttpRequest>();

        /// <summary>
        /// Counts requests sent by Update and not yet released by a finish callback or abort hook.
        /// Update compares these against uploadthreadMax and downloadthreadMax.
        /// </summary>
        private int uploadingcount = 0;
        private int downloadcount = 0;

        /// <summary>
        /// These limits bound the counters checked in Update. The constructor sets each to 50, and
        /// the setters change them.
        /// </summary>
        private int downloadthreadMax;
        private int uploadthreadMax;

        /// <summary>
        /// Sends at most one upload and one download per frame, so N queued requests need at least
        /// N frames to go out. An entry aborted while it waited is dropped here without taking a
        /// slot, because its abort hook saw it still queued and released nothing.
        /// </summary>
        void Update()
        {
            if (WaitUploadQueue.Count != 0 && uploadingcount < uploadthreadMax)
            {
                NDCsHttpRequest nd = WaitUploadQueue.Dequeue();
                if (nd != null && !nd.isAbort)
                {
                    nd.request.Send();
                    uploadingcount++;
                }
            }
            if (WaitDownloadQueue.Count != 0 && downloadcount < downloadthreadMax)
            {
                NDCsHttpRequest nd = WaitDownloadQueue.Dequeue();
                if (nd != null && !nd.isAbort)
                {
                    nd.request.Send();
                    downloadcount++;
                }
            }
        }

        private static NDCSModule m_instance;

        private HTTPModule.NDHttpManager ndhttpManager;

        /// <summary>
        /// Lazily creates one GameObject carrying the component. HideAndDontSave keeps it out of
        /// the hierarchy and scene saves, and DontDestroyOnLoad keeps it, with its queues and
        /// counters, across scene loads.
        /// </summary>
        public static NDCSModule Instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject container = new GameObject("CS HTTP Delegator");
                    container.hideFlags = HideFlags.HideAndDontSave;
                    DontDestroyOnLoad(container);
                    m_instance = container.AddComponent<NDCSModule>();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Unity runs this constructor when AddComponent creates the component, so the manager and
        /// default limits exist before the first Update.
        /// </summary>
        public NDCSModule()
        {
            this.ndhttpManager = new NDHttpManager();
            this.downloadthreadMax = 50;
            this.uploadthreadMax = 50;
        }

        /// <summary>
        /// Lowering the limit below the current count cancels nothing; Update just stops sending
        /// until the count falls under the new value.
        /// </summary>
        public void SetDownloadThreadMax(int value)
        {
            if (value <= 0)
                throw new ArgumentOutOfRangeException("downloadthreadMax must be greater than 0!");
            this.downloadthreadMax = value;
        }

        public void SetUploadThreadMax(int value)
        {
            if (value <= 0)
                throw new ArgumentOutOfRangeException("uploadthreadMax must be greater than 0!");
            this.uploadthreadMax = value;
        }

        /// <summary>
        /// Download without an abort hook. Abort frees the slot of a sent request, and the finish
        /// callback then leaves the count alone; callback and progress are called without a null
        /// check, so both must be given.
        /// </summary>
        public NDCsHttpRequest Download(Uri url, OnNDRequestFinishedDelegate callback, OnNDDownloadProgressDelegate progress, bool isContinue = false, string savepath = "NDHttpTemp\\")
        {
            NDCsHttpRequest csrequest = new NDCsHttpRequest();
            // If the request is no longer in the waiting queue, Update has sent it and taken a
            // slot, so the slot is released here. A request still in the queue is instead skipped
            // by Update when it is dequeued.
            csrequest.abort = (request) =>
            {
                if (!this.WaitDownloadQueue.Contains(csrequest))
                    this.downloadcount -= 1;
            };
            // Unlike the overload that takes an abort delegate, this one still passes the response
            // to the caller's callback after an abort.
            OnNDRequestFinishedDelegate realcallback = (req, rep) =>
            {
                if (!csrequest.isAbort)
                    this.downloadcount -= 1;

                callback(req, rep);
            };
            OnNDDownloadProgressDelegate realprogress = (req, downloaded, download) =>
            {
                progress(req, downloaded, download);
            };

            // csrequest.request must be set before the request is enqueued, because Update calls
            // Send on it.
            csrequest.request = this.ndhttpManager.inlineDownLoad(url, null, HTTPMethods.Get, false, false, realcallback, realprogress, null, isContinue, savepath, true);
            this.WaitDownloadQueue.Enqueue(csrequest);

            return csrequest;
        }

        /// <summary>
        /// Opens filePath right away, so a missing or unreadable file throws here before anything
        /// is queued. The file length, compared with smallSize (20971520 bytes by default), picks a
        /// single post or a chunked upload.
        /// </summary>
        public NDCsHttpRequest Upload(Uri url, string filePath, string dstPath, string scope, OnNDRequestFinishedDelegate callback, OnNDUploadProgressDelegate progress, OnNDRequestFinishedDelegate smallTrunkCallback = null, int smallSize = 20971520)
        {
            NDCsHttpRequest csrequest = new NDCsHttpRequest();
            // Uses the same slot rule as the download abort hook.
            csrequest.abort = (request) =>
            {
                if (!this.WaitUploadQueue.Contains(csrequest))
                    this.uploadingcount -= 1;
            };

            int chunk = 0;
            string fileName = Path.GetFileName(filePath);
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            long fileLength = fs.Length;
            //小文件分片
            if (fileLength < smallSize)
            {
                // A null response releases the slot unless abort already did. A failure or a
                // success releases it with no abort check. smallTrunkCallback fires only on
                // success, before callback.
                OnNDRequestFinishedDelegate realcallback = (req, rep) =>
                { 
                    if (rep == null)
                    {
                        if (!csrequest.isAbort)
                            this.uploadingcount -= 1;
                        callback?.Invoke(req, rep);
                    }
                    else if (!rep.IsSuccess)
                    {
                        callback?.Invoke(req, rep);
                        this.uploadingcount -= 1;
                    }
                    else
                    {
                        this.uploadingcount -= 1;

                        smallTrunkCallback?.Invoke(req, rep);
                        callback?.Invoke(req, rep);
                    }
                };
                // Subtracts the amount by which the reported total exceeds the file length from
                // the sent count, and reports the file length as the total. For example, with
                // fileLength 1000 and a total of 1300, once 1300 bytes are sent, progress gets
                // 1000 of 1000.
                OnNDUploadProgressDelegate realprogress = (req, uploaded, upload) =>
                {
                    //当前分块大小
                    long currentSegmentSize = upload - fileLength;
                    progress?.Invoke(req, uploaded - currentSegmentSize, fileLength);
                };

                // Builds the request without sending it (isThreadMode true), so it goes out
                // through WaitUploadQueue and Update.
                smallUpload(csrequest, url, fs, fileName, dstPath, scope, realcallback, realprogress, true);
            }
            else
            {
                long chunkSize = 0;
                // For example, a 3,000,000,000-byte file with the default 20971520 needs 144
                // pieces, which is over 100, so GetChunkSize doubles the size to 41943040 and
                // count becomes 72.
                long separateSize = GetChunkSize(fs.Length, smallSize);
                int count = (int)Math.Ceiling((double)fs.Length / separateSize);
                long prevUploaded = 0;
                int chunkCopy = 0;
                // chunkSize is the local that chunkUpload fills through its out parameter, so this
                // closure sees the size of the chunk now in flight. A drop in the sent count marks
                // a new chunk's request. chunkCopy then counts the finished chunks, and chunkCopy
                // * separateSize adds their bytes to the reported progress.
                OnNDUploadProgressDelegate inlineprogress = (req, uploaded, upload) =>
                {
                    if (uploaded < prevUploaded)
                    {
                        chunkCopy += 1;
                    }
                    prevUploaded = uploaded;

                    //当前分块大小
                    long currentSegmentSize = upload - chunkSize;
                    progress?.Invoke(req, uploaded - currentSegmentSize + chunkCopy * separateSize, fileLength);
                };

                // Declared before it is assigned so the lambda can pass itself to chunkUpload for
                // the next chunk.
                OnNDRequestFinishedDelegate inlinecallback = null;
                inlinecallback = (req, rep) =>
                {
                    if (rep == null)
                    {
                        if (!csrequest.isAbort)
                            this.uploadingcount -= 1;
                        fs.Close();
                        callback?.Invoke(req, rep);
                    }
                    else if (!rep.IsSuccess)
                    {
                        fs.Close();
                        callback?.Invoke(req, rep);
                        this.uploadingcount -= 1;
                    }
                    else
                    {
                        // The counter stays taken across all chunks and is released only after the
                        // last one or on failure; the stream is closed after the last one or on
                        // failure.
                        chunk += 1;
                        if (chunk < count)
                        {
                            smallTrunkCallback?.Invoke(req, rep);
                            // Later chunks are sent directly from here, not through
                            // WaitUploadQueue or Update.
                            chunkUpload(csrequest, url, chunk, separateSize, count, fs, fileName, dstPath, scope, inlinecallback, inlineprogress, out chunkSize);
                        }
                        else
                        {
                            this.uploadingcount -= 1;

                            fs.Close();
                            smallTrunkCallback?.Invoke(req, rep);
                            callback?.Invoke(req, rep);
                        }
                    }
                };

                // Only this first chunk, with chunk 0, is built unsent and goes through the queue.
                chunkUpload(csrequest, url, chunk, separateSize, count, fs, fileName, dstPath, scope, inlinecallback, inlineprogress, out chunkSize, true);
            }
            this.WaitUploadQueue.Enqueue(csrequest);
            return csrequest;
        }

        //下载 完全体
        /// <summary>
        /// 绘制下载
        /// </summary>
        /// <param name="url">下载url</param>
        /// <param name="callback">下载回调，回调函数包含请求和返回结果两个参数</param>
        /// <param name="progress">下载进度，回调函数包含请求,已上传大小,未上传大小三个参数</param>
        /// <param name="abort">中断下载回调</param>
        /// <param name="isContinue">是否断点续传，默认否</param>
        /// <param name="savepath">临时保存路径，若不为空，则以此路径为根路径临时保存下载文件</param>
        /// <returns></returns>
        public NDCsHttpRequest Download(Uri url, OnNDRequestFinishedDelegate callback, OnNDDownloadProgressDelegate progress, OnNDAbortDelegate abort, bool isContinue = false, string savepath = "NDHttpTemp\\")
        {
            NDCsHttpRequest csrequest = new NDCsHttpRequest();
            csrequest.abort = (request) =>
            {
                if (!this.WaitDownloadQueue.Contains(csrequest))
                    this.downloadcount -= 1;
                abort?.Invoke(request);
            };
            OnNDRequestFinishedDelegate realcallback = (req, rep) =>
            {
                if (csrequest.isAbort)
                {
                    return;
                }
                this.downloadcount -= 1;
                callback(req, rep);
            };
            OnNDDownloadProgressDelegate realprogress = (req, downloaded, download) =>
            {
                if (csrequest.isAbort)
                {
                    return;
                }
                progress(req, downloaded, download);
            };

            csrequest.request = this.ndhttpManager.inlineDownLoad(url, null, HTTPMethods.Get, false, false, realcallback, realprogress, null, isContinue, savepath, true);

            this.WaitDownloadQueue.Enqueue(csrequest);

            return csrequest;
        }
        /// <summary>
        /// 上传下载
        /// </summary>
        /// <param name="url">上传服务器URL</param>
        /// <param name="filePath">上传路径</param>
        /// <param name="dstPath">服务器存储路径</param>
        /// <param name="scope">空间</param>
        /// <param name="callback">回调方法，总</param>
        /// <param name="progress">当前上传进度回调</param>
        /// <param name="smallTrunkCallback">小块上传完成时回调，可以为空</param>
        /// <param name="smallSize">小文件定义，可以为空</param>
        /// <returns></returns>
        public NDCsHttpRequest Upload(Uri url, string filePath, string dstPath, string scope, OnNDRequestFinishedDelegate callback, OnNDUploadProgressDelegate progress, OnNDRequestFinishedDelegate smallTrunkCallback, OnNDAbortDelegate abort, int smallSize = 20971520)
        {
            NDCsHttpRequest csrequest = new NDCsHttpRequest();
            csrequest.abort = (request) => {
                if (!this.WaitUploadQueue.Contains(csrequest))
                    this.uploadingcount -= 1;
                abort?.Invoke(request);
            };

            int chunk = 0;
            string fileName = Path.GetFileName(filePath);
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            long fileLength = fs.Length;
            //小文件分片
            if (fileLength < smallSize)
            {
                OnNDRequestFinishedDelegate realcallback = (req, rep) =>
                {
                    if (csrequest.isAbort)
                    {
                        return;
                    }
                    if (rep == null)
                    {
                        this.uploadingcount -= 1;
                        callback?.Invoke(req, rep);
                    }
                    else if (!rep.IsSuccess)
                    {
                        callback?.Invoke(req, rep);
                        this.uploadingcount -= 1;
                    }
                    else
                    {
                        this.uploadingcount -= 1;

                        smallTrunkCallback?.Invoke(req, rep);
                        callback?.Invoke(req, rep);
                    }
                };
                OnNDUploadProgressDelegate realprogress = (req, uploaded, upload) =>
                {
                    if (csrequest.isAbort)
                    {
                        return;
                    }
                    //当前分块大小
                    long currentSegmentSize = upload - fileLength;
                    progress?.Invoke(req, uploaded - currentSegmentSize, fileLength);
                };

                smallUpload(csrequest, url, fs, fileName, dstPath, scope, realcallback, realprogress, true);
            }
            else
            {
                long chunkSize = 0;
                long separateSize = GetChunkSize(fs.Length, smallSize);
                int count = (int)Math.Ceiling((double)fs.Length / separateSize);
                long prevUploaded = 0;
                int chunkCopy = 0;
                OnNDUploadProgressDelegate inlineprogress = (req, uploaded, upload) =>
                {
                    if (csrequest.isAbort)
                    {
                        return;
                    }
                    if (uploaded < prevUploaded)
                    {
                        chunkCopy += 1;
                    }
                    prevUploaded = uploaded;

                    //当前分块大小
                    long currentSegmentSize = upload - chunkSize;
                    progress?.Invoke(req, uploaded - currentSegmentSize + chunkCopy * separateSize, fileLength);
                };

                OnNDRequestFinishedDelegate inlinecallback = null;
                inlinecallback = (req, rep) =>
                {
                    if (csrequest.isAbort)
                    {
                        return;
                    }
                    if (rep == null)
                    {
                        this.uploadingcount -= 1;
                        fs.Close();
                        callback?.Invoke(req, rep);
                    }
                    else if (!rep.IsSuccess)
                    {
                        fs.Close();
                        callback?.Invoke(req, rep);
                        this.uploadingcount -= 1;
                    }
                    else
                    {
                        chunk += 1;
                        if (chunk < count)
                        {
                            smallTrunkCallback?.Invoke(req, rep);
                            chunkUpload(csrequest, url, chunk, separateSize, count, fs, fileName, dstPath, scope, inlinecallback, inlineprogress, out chunkSize);
                        }
                        else
                        {
                            this.uploadingcount -= 1;

                            fs.Close();
                            smallTrunkCallback?.Invoke(req, rep);
                            callback?.Invoke(req, rep);
                        }
                    }
                };

                chunkUpload(csrequest, url, chunk, separateSize, count, fs, fileName, dstPath, scope, inlinecallback, inlineprogress, out chunkSize, true);
            }
            this.WaitUploadQueue.Enqueue(csrequest);
            return csrequest;
        }

        /// <summary>
        /// Builds the POST for one chunk and stores it in csrequest.request, so the abort hook and
        /// Update act on the current chunk. It reads from the stream's current position without
        /// seeking, so chunks must go strictly in order, each read leaving the stream at the next
        /// chunk's start. If the upload was aborted it returns early with chunksize 0.
        /// </summary>
        private void chunkUpload(NDCsHttpRequest csrequest, Uri url, int chunk, long separateSize, int count, FileStream fs, string fileName, string dstPath, string scope, OnNDRequestFinishedDelegate callback, OnNDUploadProgressDelegate progress, out long chunksize, bool isThreadMode = false)
        {
            if (csrequest.isAbort)
            {
                chunksize = 0;
                return;
            }
            NDHttpRequest request = new NDHttpRequest(url, HTTPMethods.Post, false, false, callback, progress);
            csrequest.request = request;
            long startReadPos = separateSize * chunk;
            long next = separateSize * (chunk + 1);
            // The buffer is separateSize long except for the last chunk. In the 3,000,000,000-byte
            // example, chunk 71 starts at 2977955840 and next (3019898880) is past the end, so the
            // buffer holds 22044160 bytes.
            byte[] buffer = new byte[(fs.Length >= next ? next : fs.Length) - startReadPos];
            request.downloadCacheFile = fs;
            chunksize = buffer.Length;
            fs.Read(buffer, 0, buffer.Length);
            request.TimeOut = TimeSpan.MaxValue;
            request.AddField("filePath", dstPath);
            request.AddField("scope", scope);
            // size is the whole file length, pos the chunk's byte offset, chunk its zero-based
            // index and chunks the total count.
            request.AddField("size", fs.Length.ToString());
            request.AddBinaryData("file", buffer, fileName);
            request.AddField("pos", startReadPos.ToString());
            request.AddField("chunk", chunk.ToString());
            request.AddField("chunkSize", chunksize.ToString());
            request.AddField("chunks", count.ToString());

            // With isThreadMode true the request is left unsent for Update to send from the queue.
            if (!isThreadMode)
            {
                request.Send();
            }
            //请求 完结
        }

        /// <summary>
        /// Reads the whole file into one buffer and closes the stream as soon as it is read, before
        /// the request is sent.
        /// </summary>
        private void smallUpload(NDCsHttpRequest csrequest, Uri url, FileStream fs, string fileName, string dstPath, string scope, OnNDRequestFinishedDelegate callback, OnNDUploadProgressDelegate progress, bool isThreadMode = false)
        {
            if (csrequest.isAbort)
            {
                return;
            }
            NDHttpRequest request = new NDHttpRequest(url, HTTPMethods.Post, false, false, callback, progress);
            csrequest.request = request;
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            request.AddField("scope", scope);
            request.AddField("filePath", dstPath);
            request.TimeOut = TimeSpan.MaxValue;
            request.AddBinaryData("file", buffer, fileName);
            if (!isThreadMode)
            {
                request.Send();
            }
        }

        /// <summary>
        /// 获取chunkSize
        /// </summary>
        /// <param name="length">文件总长</param>
        /// <param name="chunkSize">已查到chunksize</param>
        /// <returns>chunkSize</returns>
        private long GetChunkSize(long length, long chunkSize)
        {
            if (Math.Ceiling((double)length / chunkSize) > 100)
            {
                chunkSize *= 2;
                return GetChunkSize(length, chunkSize);
            }
            else
            {
                return chunkSize;
            }
        }
    }
}
