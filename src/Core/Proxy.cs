using System;
using System.Collections.Generic;
using Faye.Shared;
using Shared.Network.Auth;
using UnityEngine;
using UnityEngine.Networking;

namespace Core
{
    /// <summary>
    /// The game server's API: JSON requests to the host that the access point gave.
    /// </summary>
    public class Proxy
    {
        [Serializable]
        class ErrorVO
        {
            public string error;
        }

        public readonly PlayerProxy player = new PlayerProxy();
        public readonly HomeProxy home = new HomeProxy();
        public readonly EpisodeProxy episode = new EpisodeProxy();

        /// <summary>
        /// Posts the name and value pairs to the API.
        /// </summary>
        public Promise<T> Post<T>(string api, params object[] keyValues)
        {
            var body = new Dictionary<string, object>();
            for (var i = 0; i + 1 < keyValues.Length; i += 2) body[(string)keyValues[i]] = keyValues[i + 1];
            return Send<T>(ServerConfig.Instance.host + api, JsonUtility.ToJson(body));
        }

        /// <summary>
        /// Sends a request (a GET without a body); a failure rejects with the server's message.
        /// </summary>
        public Promise<T> Send<T>(string url, string json)
        {
            var promise = new Promise<T>();
            var request = json == null ? UnityWebRequest.Get(url) : new UnityWebRequest(url, "POST")
            {
                uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(json)),
                downloadHandler = new DownloadHandlerBuffer()
            };
            var session = Credential.Instance.session;
            if (session != null) request.SetRequestHeader("X-Session", session);
            request.SendWebRequest();
            if (request.result == UnityWebRequest.Result.Success)
            {
                promise.Resolve(JsonUtility.FromJson<T>(request.downloadHandler.text));
            }
            else
            {
                promise.Reject(new Exception(ErrorMessage(request)));
            }
            return promise;
        }

        static string ErrorMessage(UnityWebRequest request)
        {
            var text = request.downloadHandler == null ? null : request.downloadHandler.text;
            if (string.IsNullOrEmpty(text)) return request.error;
            try
            {
                return JsonUtility.FromJson<ErrorVO>(text).error ?? request.error;
            }
            catch (System.Text.Json.JsonException)
            {
                return request.error;
            }
        }
    }
}
