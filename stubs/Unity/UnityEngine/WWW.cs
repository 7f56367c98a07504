// Stand-in for Unity: the old download object, a yield instruction that waits for a GET to end.
using System;
using System.Net.Http;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly HttpTransfer transfer = new HttpTransfer();

        public WWW(string url)
        {
            transfer.Start(HttpMethod.Get, url, null);
        }

        public override bool keepWaiting
        {
            get { return !transfer.IsDone; }
        }

        public string text
        {
            get { return transfer.IsDone ? HttpTransfer.Text(transfer.Data) : ""; }
        }

        public string error
        {
            get { return transfer.IsDone ? transfer.Error : null; }
        }

        public void Dispose()
        {
            transfer.Abort();
        }
    }
}
