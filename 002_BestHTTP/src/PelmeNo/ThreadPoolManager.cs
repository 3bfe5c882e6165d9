/*
 * Wraps the .NET ThreadPool. Constructing the static Instance sets the pool to 4–50 worker and I/O
 * threads, and Create queues a callback with its argument.
 */
using System.Collections.Generic;
using System.Threading;

namespace PelmeNo
{
    public class ThreadPoolManager
    {
        public static ThreadPoolManager Instance = new ThreadPoolManager();
        public ThreadPoolManager()
        {
            ThreadPool.SetMinThreads(4, 4);
            ThreadPool.SetMaxThreads(50, 50);
        }
        public static object Locker = new object();
        public static List<long> TimeStampList = new List<long>();
        public void Create(WaitCallback callback,object param)
        {
            ThreadPool.QueueUserWorkItem(callback, param);
        }
    }

}
