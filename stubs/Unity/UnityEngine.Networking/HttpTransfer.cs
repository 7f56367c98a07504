// Stand-in for Unity: one real HTTP exchange on a background task, as UnityWebRequest and WWW need it.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpTransfer
    {
        /// <summary>
        /// Fixed limits: headers must arrive within 5 seconds and the body within 60, whereas
        /// UnityWebRequest's timeout defaults to none.
        /// </summary>
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan BodyTimeout = TimeSpan.FromSeconds(60);
        private static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
        {
            ConnectTimeout = ConnectTimeout,
            AutomaticDecompression = DecompressionMethods.None,
            UseCookies = false
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Task task;

        internal long ResponseCode { get; private set; }

        internal string Error { get; private set; }

        internal bool NetworkError { get; private set; }

        internal byte[] Data { get; private set; }

        internal bool Started
        {
            get { return task != null; }
        }

        internal bool IsDone
        {
            get { return task != null && task.IsCompleted; }
        }

        internal void Start(HttpMethod method, string url, HttpContent content)
        {
            task = Task.Run(() => Run(method, url, content));
        }

        internal void Abort()
        {
            try
            {
                cancel.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        internal static string Text(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, start, data.Length - start);
        }

        private async Task Run(HttpMethod method, string url, HttpContent content)
        {
            try
            {
                using (var request = new HttpRequestMessage(method, url) { Content = content })
                using (var headers = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token))
                {
                    headers.CancelAfter(ConnectTimeout);
                    using (var response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, headers.Token).ConfigureAwait(false))
                    using (var body = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token))
                    {
                        body.CancelAfter(BodyTimeout);
                        var data = await response.Content.ReadAsByteArrayAsync(body.Token).ConfigureAwait(false);
                        ResponseCode = (long)response.StatusCode;
                        Data = data;
                        if (ResponseCode >= 400)
                        {
                            Error = "HTTP/1.1 " + ResponseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Fail(cancel.IsCancellationRequested ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException exception)
            {
                Fail(Describe(exception));
            }
            catch (Exception exception)
            {
                Fail(exception.Message);
            }
        }

        private void Fail(string error)
        {
            NetworkError = true;
            ResponseCode = 0;
            Error = error;
            Data = new byte[0];
        }

        private static string Describe(HttpRequestException exception)
        {
            switch (exception.HttpRequestError)
            {
                case HttpRequestError.NameResolutionError:
                    return "Cannot resolve destination host";
                case HttpRequestError.ConnectionError:
                    return "Cannot connect to destination host";
                default:
                    return exception.Message;
            }
        }
    }
}
