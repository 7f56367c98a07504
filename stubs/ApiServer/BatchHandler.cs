// Stand-in for the game's remote API server: checks and answers one batch request.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

namespace ApiServer
{
    public class BatchHandler
    {
        private const int AuthError = 900;
        private const int DataError = 901;
        private const int SignatureError = 903;
        private const int InternalError = 500;

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly byte[] hmacKey;
        private readonly Dictionary<string, Profile> profiles = new Dictionary<string, Profile>();

        public BatchHandler(string hmacKey)
        {
            this.hmacKey = Encoding.UTF8.GetBytes(hmacKey);
        }

        public void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            JsonObject body;
            string detail;
            try
            {
                status = Process(request, out body, out detail);
            }
            catch (Exception ex)
            {
                status = InternalError;
                body = Failure(InternalError, "internal error");
                detail = ex.Message;
            }
            try
            {
                Send(context.Response, status, body);
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException)
            {
                detail += " (reply lost: " + ex.Message + ")";
            }
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {request.Url.AbsolutePath} {status} {detail}");
        }

        private int Process(HttpListenerRequest request, out JsonObject body, out string detail)
        {
            if (request.Url.AbsolutePath != "/api")
            {
                return Reject(404, "not found", out body, out detail);
            }
            if (request.HttpMethod != "POST")
            {
                return Reject(405, "only POST", out body, out detail);
            }
            if (request.ContentType == null || !request.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                return Reject(DataError, "not a url-encoded form", out body, out detail);
            }
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(text, Encoding.UTF8);
            var data = form["data"];
            if (!SignatureMatches(data ?? string.Empty, form["sig"]))
            {
                return Reject(SignatureError, form["sig"] == null ? "missing signature" : "wrong signature", out body, out detail);
            }
            JsonObject batch;
            string key;
            string sessionKey;
            string problem = ReadBatch(data, out batch, out key, out sessionKey);
            if (problem != null)
            {
                return Reject(DataError, problem, out body, out detail);
            }
            body = Answer(batch, key, sessionKey, out detail);
            return 200;
        }

        private bool SignatureMatches(string data, string sig)
        {
            if (sig == null)
            {
                return false;
            }
            byte[] given;
            try
            {
                given = Convert.FromBase64String(sig);
            }
            catch (FormatException)
            {
                return false;
            }
            var expected = HMACSHA1.HashData(hmacKey, Encoding.UTF8.GetBytes(data));
            return CryptographicOperations.FixedTimeEquals(given, expected);
        }

        private static string ReadBatch(string data, out JsonObject batch, out string key, out string sessionKey)
        {
            batch = null;
            key = null;
            sessionKey = null;
            if (data == null)
            {
                return "missing data";
            }
            try
            {
                batch = JsonNode.Parse(data) as JsonObject;
                if (batch == null)
                {
                    return "data is not a JSON object";
                }
                if (!TryGetString(batch, "key", out key) || !TryGetString(batch, "sessionKey", out sessionKey))
                {
                    return "key and sessionKey must be strings";
                }
                if (!(batch["actions"] is JsonArray actions))
                {
                    return "data has no actions array";
                }
                foreach (var action in actions)
                {
                    if (!(action is JsonObject entry) || !TryGetString(entry, "type", out _))
                    {
                        return "each action must be an object with a string type";
                    }
                }
                return null;
            }
            catch (Exception ex) when (ex is JsonException || ex is ArgumentException || ex is InvalidOperationException)
            {
                return "data is not valid JSON: " + ex.Message;
            }
        }

        private JsonObject Answer(JsonObject batch, string key, string sessionKey, out string detail)
        {
            Profile profile = null;
            if (key != null)
            {
                profiles.TryGetValue(key, out profile);
            }
            var signedIn = profile != null && sessionKey == profile.SessionKey;
            var answers = new JsonArray();
            var log = new List<string>();
            foreach (JsonObject action in (JsonArray)batch["actions"])
            {
                TryGetString(action, "type", out var type);
                var answer = new JsonObject
                {
                    ["id"] = action["id"]?.DeepClone(),
                    ["type"] = type
                };
                switch (type)
                {
                    case "refresh":
                        if (profile == null)
                        {
                            profile = new Profile { Key = NewKey() };
                            profiles[profile.Key] = profile;
                        }
                        profile.SessionKey = NewKey();
                        signedIn = true;
                        answer["key"] = profile.Key;
                        answer["sessionKey"] = profile.SessionKey;
                        break;
                    case "get_profile":
                        if (!signedIn)
                        {
                            Fail(answer, AuthError, "no session: unknown key or wrong sessionKey (send refresh first)");
                            break;
                        }
                        AddProfile(answer, profile);
                        break;
                    case "update_profile":
                        if (!signedIn)
                        {
                            Fail(answer, AuthError, "no session: unknown key or wrong sessionKey (send refresh first)");
                            break;
                        }
                        var dataNode = action["profileData"];
                        if (!TryGetString(action, "name", out var name) || (dataNode != null && !(dataNode is JsonObject)))
                        {
                            Fail(answer, DataError, "name must be a string and profileData an object");
                            break;
                        }
                        if (action.ContainsKey("name"))
                        {
                            profile.Name = name;
                        }
                        if (action.ContainsKey("profileData"))
                        {
                            profile.ProfileData = (JsonObject)dataNode?.DeepClone();
                        }
                        AddProfile(answer, profile);
                        break;
                    default:
                        Fail(answer, DataError, $"unknown action type '{type}'");
                        break;
                }
                log.Add(answer.ContainsKey("error") ? type + "!" : type);
                answers.Add(answer);
            }
            detail = $"key={key} -> {profile?.Key ?? "-"} actions=[{string.Join(",", log)}]";
            return new JsonObject
            {
                ["requestId"] = batch["requestId"]?.DeepClone(),
                ["actions"] = answers
            };
        }

        private static void AddProfile(JsonObject answer, Profile profile)
        {
            answer["name"] = profile.Name;
            answer["profileData"] = profile.ProfileData?.DeepClone();
        }

        private static void Fail(JsonObject answer, int code, string message)
        {
            answer["code"] = code;
            answer["error"] = message;
        }

        private static bool TryGetString(JsonObject obj, string name, out string value)
        {
            value = null;
            var node = obj[name];
            if (node == null)
            {
                return true;
            }
            return node is JsonValue v && v.TryGetValue(out value);
        }

        private static string NewKey()
        {
            return RandomNumberGenerator.GetHexString(32, true);
        }

        private static JsonObject Failure(int code, string message)
        {
            return new JsonObject { ["code"] = code, ["error"] = message };
        }

        private static int Reject(int code, string message, out JsonObject body, out string detail)
        {
            body = Failure(code, message);
            detail = message;
            return code;
        }

        private static void Send(HttpListenerResponse response, int status, JsonObject body)
        {
            var json = Encoding.UTF8.GetBytes(body.ToJsonString(JsonOptions));
            byte[] packed;
            using (var buffer = new MemoryStream())
            {
                using (var gzip = new GZipStream(buffer, CompressionLevel.Optimal))
                {
                    gzip.Write(json, 0, json.Length);
                }
                packed = buffer.ToArray();
            }
            response.StatusCode = status;
            if (status >= 900)
            {
                response.StatusDescription = status == SignatureError ? "Signature Error" : status == AuthError ? "Auth Error" : "Data Error";
            }
            response.ContentType = "application/json";
            response.ContentLength64 = packed.Length;
            response.OutputStream.Write(packed, 0, packed.Length);
            response.Close();
        }
    }
}
