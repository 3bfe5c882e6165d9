// Stand-in for Unity's MonoBehaviour and its player loop: Awake on AddComponent, Start before the
// first Update, Update each frame, coroutines and Invoke by method name. Exceptions from these
// callbacks are logged, as the engine does, not thrown. The host (not a Unity API) drives frames
// through Engine.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        internal float? until;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<(string method, float at, float rate)> invokes = new List<(string, float, float)>();

        internal void WakeUp()
        {
            if (awoken)
            {
                return;
            }
            awoken = true;
            CallMessage("Awake");
            CallMessage("OnEnable");
        }

        internal void CallMessage(string method)
        {
            MethodInfo m = FindMethod(GetType(), method);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMethod(Type type, string method)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.stack.Push(routine);
            coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add((methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }

        internal void RunInvokes()
        {
            foreach (var item in invokes.ToList())
            {
                if (item.at > Time.time || !invokes.Contains(item))
                {
                    continue;
                }
                invokes.Remove(item);
                if (item.rate >= 0)
                {
                    invokes.Add((item.method, item.at + Math.Max(item.rate, 0.0001f), item.rate));
                }
                CallMessage(item.method);
            }
        }
    }

    /// <summary>
    /// The host's part of the engine (not a Unity API): the example start and the tests run frames
    /// through RunFrame; Application.Quit sends OnApplicationQuit through it.
    /// </summary>
    public static class Engine
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly object NextFrame = new object();

        internal static void Register(MonoBehaviour mb)
        {
            lock (behaviours)
            {
                behaviours.Add(mb);
            }
        }

        internal static void Unregister(MonoBehaviour mb)
        {
            lock (behaviours)
            {
                behaviours.Remove(mb);
            }
        }

        static List<MonoBehaviour> Live()
        {
            lock (behaviours)
            {
                return behaviours.Where(b => !b.destroyed && b.isActiveAndEnabled).ToList();
            }
        }

        /// <summary>Runs one frame of the player loop with the given delta time, in seconds.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live.Where(b => !b.started))
            {
                mb.started = true;
                mb.CallMessage("Start");
            }
            // Only Start and Update are sent, whereas Unity also sends FixedUpdate and LateUpdate
            // each frame.
            foreach (MonoBehaviour mb in live)
            {
                mb.CallMessage("Update");
            }
            // Coroutines and invokes run only for behaviours that were active and enabled when the
            // frame began. A coroutine of a disabled behaviour therefore pauses here, whereas
            // Unity keeps it running until the GameObject is deactivated or the behaviour is
            // destroyed.
            foreach (MonoBehaviour mb in live)
            {
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    Step(c);
                }
                mb.coroutines.RemoveAll(c => c.done);
                mb.RunInvokes();
            }
        }

        internal static void SendQuit()
        {
            foreach (MonoBehaviour mb in Live())
            {
                mb.CallMessage("OnApplicationQuit");
            }
        }

        /// <summary>Advances a coroutine until it yields something that is not yet done.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (!Ready(c.waitingFor))
                {
                    return;
                }
                c.waitingFor = null;
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w)
                {
                    w.until = Time.time + w.seconds;
                }
                c.waitingFor = current ?? NextFrame;
                return;
            }
        }

        static bool Ready(object waitingFor)
        {
            switch (waitingFor)
            {
                case null:
                    return true;
                case Coroutine other:
                    return other.done;
                case WaitForSeconds w:
                    return Time.time >= w.until;
                // Any other yielded object, such as an AsyncOperation, resumes on the next frame,
                // whereas Unity waits for an AsyncOperation to finish and for a
                // CustomYieldInstruction's keepWaiting to turn false.
                default:
                    return true;
            }
        }
    }
}
