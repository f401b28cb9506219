using System;
using System.Collections;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Content.Scripts.System.ServerProvider.ServerRequest
{
    /// <summary>
    /// Posts JSON to the game server's routes. The address comes from Resources/ServerSettings,
    /// or from the GAME_SERVER_URL environment variable when that is set.
    /// </summary>
    public class ServerConnection
    {
        private const string ServerSettingsPath = "ServerSettings";
        private const string ServerUrlVariable = "GAME_SERVER_URL";

        private readonly string _baseUrl;

        public ServerConnection()
        {
            _baseUrl = ReadBaseUrl();
        }

        /// <summary>
        /// The server's address, ending in "/". The network stand-in reads it here too.
        /// </summary>
        public static string ReadBaseUrl()
        {
            var url = Environment.GetEnvironmentVariable(ServerUrlVariable);
            if (string.IsNullOrEmpty(url))
            {
                url = Resources.Load<TextAsset>(ServerSettingsPath).text;
            }
            return url.Trim().TrimEnd('/') + "/";
        }

        /// <summary>
        /// A coroutine: posts body (null sends {}) to the route, then calls onAnswer with the parsed
        /// answer, or onError with the HTTP code (0 when no server answered).
        /// </summary>
        public IEnumerator Post(string route, object body, Action<JToken> onAnswer, Action<long> onError)
        {
            using (var request = new UnityWebRequest(_baseUrl + route, "POST"))
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body ?? new object())));
                request.downloadHandler = new DownloadHandlerBuffer();
                request.SetRequestHeader("Content-Type", "application/json");

                yield return request.SendWebRequest();

                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.LogError($"[{nameof(ServerConnection)}][Post]ERROR: {route}: {request.error}");
                    onError(request.isNetworkError ? 0 : request.responseCode);
                    yield break;
                }
                onAnswer(JToken.Parse(request.downloadHandler.text));
            }
        }
    }
}
