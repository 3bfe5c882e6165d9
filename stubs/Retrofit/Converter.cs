// Stand-in for the Retrofit REST library's converters: JSON bodies over Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace Retrofit.Converter
{
    public interface Converter
    {
        T FromBody<T>(string body);

        string ToBody(object value);
    }

    public class ConversionException : Exception
    {
        public ConversionException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class DefalutConvert : Converter
    {
        public T FromBody<T>(string body)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(body);
            }
            catch (JsonException e)
            {
                throw new ConversionException(e.Message, e);
            }
        }

        public string ToBody(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
