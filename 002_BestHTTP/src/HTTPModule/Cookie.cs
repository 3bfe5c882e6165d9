/*
 * Holds one cookie's name, value, path and domain as settable properties, all set once by the
 * constructor.
 */
namespace HTTPModule
{
    public class Cookie
    {
        public Cookie(string name, string value, string path, string domain)
        {
            Name = name;
            Value = value;
            Path = path;
            Domain = domain;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public string Path { get; set; }
        public string Domain { get; set; }
    }
}
