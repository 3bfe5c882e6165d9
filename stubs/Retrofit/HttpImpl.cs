// Stand-in for the Retrofit REST library's HTTP hooks: what an adapter's HTTP implementation
// provides, plainly and for observables.
using System.Collections;
using UnityEngine;

namespace Retrofit.HttpImpl
{
    public interface HttpImplement
    {
        object BuildRequest(RestMethodInfo methodInfo, string url);

        IEnumerator SendRequest(MonoBehaviour owner, object request);

        bool IsRequestError(object result, out string errorMessage);

        string GetSuccessResponse(object result);

        void Cancel(object request);
    }

    public interface RxHttpImplement
    {
        object RxBuildRequest<T>(UniRx.IObserver<T> o, Converter.Converter convert, RestMethodInfo methodInfo, string url);

        void RxSendRequest<T>(UniRx.IObserver<T> o, Converter.Converter convert, object request);
    }
}
