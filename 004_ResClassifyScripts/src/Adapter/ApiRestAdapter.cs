using ResClassify.Scripts.HttpEngine;
using Retrofit;

namespace ResClassify.Scripts.Adapter
{
    /// <summary>
    /// The REST adapter for the resource servers: requests go through BusinessServiceHttpImpl.
    /// </summary>
    public abstract class ApiRestAdapter : RestAdapter
    {
        protected ApiRestAdapter()
        {
            httpImplement = new BusinessServiceHttpImpl();
        }
    }
}
