/*
 * Returns the first Queue item, front to back, that the predicate accepts, or null if none does;
 * nothing is dequeued.
 */
using System.Collections;

namespace MqttModule
{
    static class QueueExtension
    {
        internal delegate bool QueuePredicate(object item);

        internal static object Get(this Queue queue, QueuePredicate predicate)
        {
            foreach (object o in queue)
            {
                if (predicate(o))
                {
                    return o;
                }
            }

            return null;
        }
    }
}
