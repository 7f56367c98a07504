// Stand-in for Unity: the body a UnityWebRequest received, raw and as text.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        private readonly HttpTransfer transfer;

        internal DownloadHandler(HttpTransfer transfer)
        {
            this.transfer = transfer;
        }

        public byte[] data
        {
            get { return transfer.IsDone ? transfer.Data : null; }
        }

        public string text
        {
            get { return transfer.IsDone ? HttpTransfer.Text(transfer.Data) : null; }
        }
    }
}
