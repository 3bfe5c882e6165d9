/*
 * Trace callback taking a format string and its arguments.
 */
namespace MqttModule
{
    public delegate void WriteTrace(string format, params object[] args);
}
