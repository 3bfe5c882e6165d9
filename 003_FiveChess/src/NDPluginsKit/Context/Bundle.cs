using System.Collections.Generic;

namespace NDPluginsKit.Context
{
    /// <summary>
    /// Named values; a key never put gives null.
    /// </summary>
    public class Bundle
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void PutValue(string key, object value)
        {
            _values[key] = value;
        }

        public object GetValue(string key)
        {
            return _values.TryGetValue(key, out object value) ? value : null;
        }
    }
}
