using System.Collections;

namespace MqttModule
{
    /// <summary>
    /// Session state is a client ID plus in-flight messages, and Clear resets both together.
    /// </summary>
    public abstract class MqttSession
    {
        /// <summary>
        /// Unique ID representing the client related to the session
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// List of messages that can't be delivered during the session
        /// </summary>
        public Hashtable InflightMessages { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public MqttSession()
            : this(null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientId">Unique ID representing the client related to the session</param>
        public MqttSession(string clientId)
        {
            // InflightMessages is always allocated, even for a null clientId, so Clear finds a
            // table to empty.
            ClientId = clientId;
            InflightMessages = new Hashtable();
        }

        /// <summary>
        /// Clear the session state
        /// </summary>
        public virtual void Clear()
        {
            // ClientId is reset too, so a cleared session needs a new ID before reuse.
            ClientId = null;
            InflightMessages.Clear();
        }
    }
}
