/*
 * Static tracing hub for the MQTT module: messages go to whatever WriteTrace delegate is set in
 * TraceListener, filtered by the TraceLevel flags; with no listener every call does nothing.
 */
using System.Diagnostics;

namespace MqttModule
{
    public static class Trace
    {
        /// <summary>
        /// Define the trace levels
        /// </summary>
        public static TraceLevel TraceLevel;

        /// <summary>
        /// Define the delegate for the actual trace implementation
        /// </summary>
        public static WriteTrace TraceListener;

        /// <summary>
        /// Conditional on DEBUG, so calls to this method are dropped from builds without that
        /// symbol; it ignores TraceLevel and forwards whenever a listener is set.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Debug(string format, params object[] args)
        {
            if (TraceListener != null)
                TraceListener(format, args);
        }

        /// <summary>
        /// Write a trace message
        /// </summary>
        /// <param name="format">Message to be traced</param>
        public static void WriteLine(TraceLevel level, string format)
        {
            // A message passes only if level shares at least one bit with the configured
            // TraceLevel; when TraceLevel has no bits set, nothing is written.
            if (TraceListener != null && (level & TraceLevel) > 0)
                TraceListener(format);
        }

        public static void WriteLine(TraceLevel level, string format, object arg1)
        {
            if (TraceListener != null && (level & TraceLevel) > 0)
                TraceListener(format, arg1);
        }

        public static void WriteLine(TraceLevel level, string format, object arg1, object arg2)
        {
            if (TraceListener != null && (level & TraceLevel) > 0)
                TraceListener(format, arg1, arg2);
        }

        public static void WriteLine(TraceLevel level, string format, object arg1, object arg2, object arg3)
        {
            if (TraceListener != null && (level & TraceLevel) > 0)
                TraceListener(format, arg1, arg2, arg3);
        }
    }
}
