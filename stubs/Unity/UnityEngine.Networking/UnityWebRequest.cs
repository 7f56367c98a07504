// Stand-in for Unity: a real HTTP request that a coroutine can wait for.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private readonly HttpMethod method;
        private readonly WWWForm form;
        private readonly HttpTransfer transfer = new HttpTransfer();
        private readonly DownloadHandler handler;

        private UnityWebRequest(string url, HttpMethod method, WWWForm form)
        {
            this.url = url;
            this.method = method;
            this.form = form;
            handler = new DownloadHandler(transfer);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, HttpMethod.Get, null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, HttpMethod.Post, formData ?? new WWWForm());
        }

        public bool isDone
        {
            get { return transfer.IsDone; }
        }

        public bool isNetworkError
        {
            get { return transfer.IsDone && transfer.NetworkError; }
        }

        public bool isHttpError
        {
            get { return transfer.IsDone && !transfer.NetworkError && transfer.ResponseCode >= 400; }
        }

        public long responseCode
        {
            get { return transfer.IsDone ? transfer.ResponseCode : 0; }
        }

        public string error
        {
            get { return transfer.IsDone ? transfer.Error : null; }
        }

        public DownloadHandler downloadHandler
        {
            get { return handler; }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (transfer.Started)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }

            transfer.Start(method, url, form?.ToContent());
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
            transfer.Abort();
        }
    }
}
