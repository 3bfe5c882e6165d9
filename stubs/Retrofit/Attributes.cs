// Stand-in for the Retrofit REST library's attributes: the HTTP method with its path on an
// interface method, and Path, Query and Body on its parameters.
using System;

namespace Retrofit.Methods
{
    [AttributeUsage(AttributeTargets.Method)]
    public abstract class MethodAttribute : Attribute
    {
        protected MethodAttribute(Method method, string path)
        {
            Method = method;
            Path = path;
        }

        public Method Method { get; }

        public string Path { get; }
    }

    public class GetAttribute : MethodAttribute
    {
        public GetAttribute(string path) : base(Method.Get, path)
        {
        }
    }

    public class PostAttribute : MethodAttribute
    {
        public PostAttribute(string path) : base(Method.Post, path)
        {
        }
    }

    public class PutAttribute : MethodAttribute
    {
        public PutAttribute(string path) : base(Method.Put, path)
        {
        }
    }

    public class DeleteAttribute : MethodAttribute
    {
        public DeleteAttribute(string path) : base(Method.Delete, path)
        {
        }
    }
}

namespace Retrofit.Parameters
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathAttribute : Attribute
    {
        public PathAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class QueryAttribute : Attribute
    {
        public QueryAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class BodyAttribute : Attribute
    {
    }
}
