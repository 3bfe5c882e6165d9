// Stand-in for the BestHTTP library's cookie type: a name and value with path and domain,
// sent by the HTTPRequest stand-in as a Cookie header.
namespace BestHTTP.Cookies
{
    public sealed class Cookie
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
