using System;
using ResClassify.Scripts.Adapter;

namespace ResClassify.Scripts.Service
{
    /// <summary>
    /// A service for the API interface T, sent to the server host that ResInfoConfig holds when the
    /// service wakes.
    /// </summary>
    public abstract class ResClassifyBaseService<T> : ApiRestAdapter
    {
        protected override Type GetInterfaceType()
        {
            return typeof(T);
        }

        protected override void SetBaseUrl()
        {
            baseUrl = ResInfoConfig.Instance.GetServerHost();
        }
    }
}
