/*
 * Builds Unity GET and POST web requests and reads a finished response body as text, inflating it
 * first when the bytes carry a gzip header.
 */
using System.Text;
using Ionic.Zlib;
using UnityEngine;
using UnityEngine.Networking;

namespace Net
{
    public static class WwwRequests
    {
        public static UnityWebRequest CreateServerPostRequest(string url, WWWForm form)
        {
            var request = UnityWebRequest.Post(url, form);

            return request;
        }

        public static UnityWebRequest CreateServerGetRequest(string url)
        {
            var request = UnityWebRequest.Get(url);

            return request;
        }

        public static string GetResponse(UnityWebRequest response)
        {
            string result;
            var data = response.downloadHandler.data;
            // 0x1F 0x8B are the two gzip magic bytes; bodies of two bytes or fewer go to the plain
            // text path.
            if (data.Length > 2 && data[0] == 0x1F && data[1] == 0x8B)
            {
                var buffer = GZipStream.UncompressBuffer(data);
                result = Encoding.UTF8.GetString(buffer);
            }
            else
            {
                result = response.downloadHandler.text;
            }

            return result;
        }
    }
}
