/*
 * Fetches a JSON document from a URL, falls back to a copy on disk, and deserializes the result.
 * Load runs the web request first and writes a successful non-empty body to the local path. When
 * the web gives nothing, it reads the local file instead. It then calls either onFinished with the
 * object and the raw text, or onError. Every download URL gets a random query value from
 * URLAntiCacheRandomizer.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Net;
using UnityEngine.Networking;

namespace Idle
{
    public class Loader : CmObject, ILoader
    {
        private readonly string Url;
        private readonly string LocalPath;

        public Loader(string localPath, string url)
        {
            Url = url;
            LocalPath = localPath;
        }

        public IEnumerator Load<T>(Action<T, string> onFinished, Action<long, string> onError)
        {
            string jsonText = null;
            // Stays -1 with an empty message if the web call succeeded but returned empty text. If
            // no local file exists either, onError receives these defaults.
            long responseCode = -1;
            string errorMessage = string.Empty;
            yield return StartCoroutine(DownloadViaWebRequest(Url,
                (result) => { jsonText = result; },
                (code, message) =>
                {
                    responseCode = code;
                    errorMessage = message;
                }));

            if (string.IsNullOrEmpty(jsonText))
            {
                yield return StartCoroutine(LoadFromLocal(LocalPath, result => { jsonText = result; }));
            }
            else
            {
                //Save online data locally for later use
                try
                {
                    // An IOException while writing is ignored, so the downloaded data is still
                    // delivered.
                    File.WriteAllText(LocalPath, jsonText);
                } 
                catch (IOException){}
            }

            // Null only when the web gave nothing and no local file exists. An empty local file
            // goes on to deserialization.
            if (jsonText == null)
            {
                onError(responseCode, errorMessage);
            }
            else
            {
                onFinished(Utils.DefaultJsonSerializer.FromJson<T>(jsonText), jsonText);
            }
        }

        private IEnumerator LoadFromLocal(string localPath, Action<string> result)
        {
            string json = null;
            if (File.Exists(localPath))
            {
                json = File.ReadAllText(localPath);
            }

            result(json);
            yield break;
        }

        IEnumerator Download(string url, Action<string> result)
        {
            url = URLAntiCacheRandomizer(url);
            WWW www = new WWW(url);
            yield return www;
            // Passes the text on without checking for errors, unlike DownloadViaWebRequest.
            result(www.text);
        }

        private IEnumerator DownloadViaWebRequest(string url, Action<string> onFinish, Action<long, string> onError)
        {
            url = URLAntiCacheRandomizer(url);
            // The request is disposed on leaving this block, so the body is read inside it, before
            // the callbacks return.
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                yield return www.SendWebRequest();

                if (www.isNetworkError || www.isHttpError)
                {
                    onError(www.responseCode, www.error);
                }
                else
                {
                    onFinish(www.downloadHandler.text);
                }
            }
        }

        public static string URLAntiCacheRandomizer(string url)
        {
            string aRandom = string.Empty;
            // With int arguments Range excludes the upper bound, so each part is a seven-digit
            // number. For example, 1234567 and 7654321 give "?p=12345677654321", so caches see a
            // new URL on each call.
            aRandom += UnityEngine.Random.Range(1000000, 8000000).ToString();
            aRandom += UnityEngine.Random.Range(1000000, 8000000).ToString();

            string urlWithRandom = url + "?p=" + aRandom;
            return urlWithRandom;
        }
    }
}
