// Stand-in for the LitJson members the project calls that the LitJson 0.19.0 package lacks,
// as C# 14 extension members over the package's JsonData.
using System.IO;

namespace LitJson
{
    public static class JsonDataExtensions
    {
        extension(JsonData)
        {
            public static JsonData CreateEmptyObj()
            {
                JsonData data = new JsonData();
                data.SetJsonType(JsonType.Object);
                return data;
            }

            public static JsonData ReadFromFile(string path)
            {
                return JsonMapper.ToObject(File.ReadAllText(path));
            }
        }

        extension(JsonData data)
        {
            public void Add(string key, object value)
            {
                data[key] = value as JsonData ?? new JsonData(value);
            }

            public string AsString => data.IsString ? (string)data : data.ToJson();
        }
    }
}
