/*
 * Posts signed request batches to a server over HTTP and logs what comes back. Initialize stores
 * the URL, and SendRequestBatch passes it with the serialized batch to Send. Send builds a form
 * that carries the data and its HMAC-SHA1 signature, waits for the request, then sends a transport
 * failure, an HTTP error status or a successful body to logging.
 */
using System.Collections;
using Brivabex;
using Net.Actions;
using Net.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Net
{
    public class ServerConnection : MonoGod
    {
        private const string HmacKey = "hmac key";
        private string url;

        /// <summary>
        /// This must run before SendRequestBatch; until then url is null.
        /// </summary>
        public void Initialize(string url)
        {
            this.url = url;
        }

        public IEnumerator SendRequestBatch(ServerBatchRequest serverBatchRequest)
        {
	        // Yielding the nested coroutine makes the caller wait until the response has been
	        // handled.
	        yield return StartCoroutine(Send(url, serverBatchRequest.Serialize()));
        }

		/// <summary>
		/// These numeric codes are compared against the HTTP response status in HandleHttpError.
		/// </summary>
		public static class ErrorCodes
		{
			public const int NO_NETWORK = 1;
			public const int FAILED_TO_PARSE = 2;

			/// <summary>
			/// Bad username or password
			/// </summary>
			public const int AUTH_ERR = 900;
			/// <summary>
			/// Wrong parameters
			/// </summary>
			public const int DATA_ERR = 901;
			/// <summary>
			/// Internal db error
			/// </summary>
			public const int PROCESSING_ERR = 902;
			/// <summary>
			/// Hash doesn't match
			/// </summary>
			public const int SIGNATURE_ERR = 903;
			/// <summary>
			/// Game version is wrong
			/// </summary>
			public const int VERSION_ERR = 904;

			/// <summary>
			/// Internal auth server error
			/// </summary>
			public const int INTERNAL_ERR = 500;
			public const int WRONG_RESPONSE = 501;
			public const int WORLD_DOWNLOAD_ERR = 502;
		}
		
		private static UnityWebRequest CreateWWWRequest(string url, string data)
		{
			var form = new WWWForm();
			form.AddField("data", data);
			// sig is the HMAC-SHA1 token of the exact data string, keyed with HmacKey.
			form.AddField("sig", HmacSHA1.CreateToken(data, ServerConnection.HmacKey));
			form.AddField("bundle_code", 0);
			return WwwRequests.CreateServerPostRequest(url, form);
		}

		private IEnumerator Send(string url, string data)
		{
			// The using block disposes the request on every exit, including the early break on a
			// network error.
			using (var www = CreateWWWRequest(url, data)) {
				yield return www.SendWebRequest();

				if (www.isNetworkError) {
					//If response code == 0 than there is internet connection problem
					Debug.LogError($"ServerConnection.Send: Net layer error: {www.error}");
					yield break;
				}
				// A reply with a status of 400 or above goes to HandleHttpError; anything else is
				// treated as a body to parse.
				if (www.isHttpError) {
					HandleHttpError(www);
				} else {
					HandleServerResponse(www);
				}
			}
		}

		private void HandleServerResponse(UnityWebRequest www)
		{
			var result = WwwRequests.GetResponse(www);
			try {
				var j = JObject.Parse(result);
				Debug.Log($"Server response: {j}");
			}
			catch (JsonReaderException ex) {
				Debug.LogWarning($"can't parse: {ex}");
			}
		}

		private void HandleHttpError(UnityWebRequest www)
		{
			var errorCode = (int)www.responseCode;
			switch (errorCode) {
				// 903 and 904 both log the same signature message; any unlisted code, for example
				// 404, reaches default and logs its number.
				case ErrorCodes.SIGNATURE_ERR:
				case ErrorCodes.VERSION_ERR:
					Debug.LogWarning("signature error");
					break;
				case ErrorCodes.AUTH_ERR:
					Debug.LogWarning("auth error");
					break;
				case ErrorCodes.INTERNAL_ERR:
					Debug.LogWarning("internal error");
					break;
				case ErrorCodes.PROCESSING_ERR:
					Debug.LogWarning("processing error");
					break;
				case ErrorCodes.DATA_ERR:
					Debug.LogWarning("data error");
					break;
				case ErrorCodes.WRONG_RESPONSE:
					Debug.LogWarning("wrong response");
					break;
				case ErrorCodes.WORLD_DOWNLOAD_ERR:
					Debug.LogWarning("world download error");
					break;
				default:
					Debug.LogWarning($"other error: {errorCode}");
					break;
			}
		}
    }
}
