/*
 * Mirrors the shape of System.Threading.Thread, but nothing in it runs: every constructor and
 * method throws NotSupportedException. IsBackground always reads true, and setting it throws.
 */
using System;
using System.Threading;

namespace LegacySystem {
    public class Thread {
        public bool IsBackground {
            get { return true; }
            set { throw new NotImplementedException("currently always on background"); }
        }

        public Thread(ThreadStart start) {
            throw new NotSupportedException();
        }
        public Thread(ParameterizedThreadStart start) {
            throw new NotSupportedException();
        }

        public void Abort() {
            throw new NotSupportedException();
        }

        public bool Join(int ms) {
            throw new NotSupportedException();
        }

        public void Start() {
            throw new NotSupportedException();
        }
        public void Start(object param) {
            throw new NotSupportedException();
        }

        public static void Sleep(int ms) {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Carries no message or data; it has only the parameterless constructor.
    /// </summary>
    public class ThreadAbortException : System.Exception {
        public ThreadAbortException() { }
    }
}
