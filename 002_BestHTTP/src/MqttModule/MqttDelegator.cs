/*
 * Unity component, created once on demand, that starts background threads for MQTT work and tells
 * every registered connection it is closing when the application quits.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace MqttModule
{
    public class MqttDelegator : MonoBehaviour
    {
        private List<Thread> threads = new List<Thread>();

        private List<MqttConnection> conns = new List<MqttConnection>();

        public static MqttDelegator m_instance;
        /// <summary>
        /// Lazily builds a hidden GameObject kept across scene loads and attaches the single
        /// instance; later calls return the same component.
        /// </summary>
        public static MqttDelegator Instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject gameObject = new GameObject("MQTT Delegator");
                    gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
                    DontDestroyOnLoad(gameObject);
                    m_instance = gameObject.AddComponent<MqttDelegator>();
                }
                return m_instance;
            }
        }
        void OnApplicationQuit()
        {
            int connCount = conns.Count;
            for (int i = 0; i < connCount; i++)
            {
                conns[i].OnConnectionClosing();
            }
        }

        /// <summary>
        /// Registers a connection for the quit notification; a connection already in the list is
        /// not added twice.
        /// </summary>
        public void consMgr(MqttConnection con)
        {
            if (!conns.Contains(con))
            {
                conns.Add(con);
            }
        }
        public void StartThread(ThreadStart threadStart)
        {
            // The thread is recorded in threads before it starts.
            Thread thread = new Thread(threadStart);
            threads.Add(thread);
            thread.Start();
        }

        public void SleepThread(int millisecondsTimeout)
        {
            Thread.Sleep(millisecondsTimeout);
        }
    }
}
