namespace MqttModule
{
    /// <summary>
    /// Adds nothing to MqttSession; it only gives sessions a concrete, instantiable type.
    /// </summary>
    public class MqttClientSession : MqttSession
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientId">Unique ID representing the client related to the session</param>
        public MqttClientSession(string clientId)
            : base(clientId)
        {
        }
    }
}
