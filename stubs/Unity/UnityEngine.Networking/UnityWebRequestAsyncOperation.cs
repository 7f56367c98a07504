// Stand-in for Unity: what SendWebRequest returns; done when the request has ended.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(() => request.isDone)
        {
        }
    }
}
