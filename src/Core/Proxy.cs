using System;
using System.Collections;
using System.Collections.Generic;
using Faye.Shared;
using Newtonsoft.Json;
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
            return Send<T>(ServerConfig.Instance.host + api, JsonConvert.SerializeObject(body));
        }

        /// <summary>
        /// Sends a request (a GET without a body); the promise settles when the reply is in, and a
        /// failure rejects it with the server's message.
        /// </summary>
        public Promise<T> Send<T>(string url, string json)
        {
            var promise = new Promise<T>();
            App.Instance.StartCoroutine(Request(url, json, promise));
            return promise;
        }

        IEnumerator Request<T>(string url, string json, Promise<T> promise)
        {
            var request = json == null ? UnityWebRequest.Get(url) : new UnityWebRequest(url, "POST")
            {
                uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(json)),
                downloadHandler = new DownloadHandlerBuffer()
            };
            var session = Credential.Instance.session;
            if (session != null) request.SetRequestHeader("X-Session", session);
            yield return request.SendWebRequest();
            if (request.result == UnityWebRequest.Result.Success)
            {
                promise.Resolve(JsonUtility.FromJson<T>(request.downloadHandler.text));
            }
            else
            {
                promise.Reject(new Exception(ErrorMessage(request)));
            }
        }

        static string ErrorMessage(UnityWebRequest request)
        {
            var text = request.downloadHandler == null ? null : request.downloadHandler.text;
            if (string.IsNullOrEmpty(text)) return request.error;
            try
            {
                return JsonUtility.FromJson<ErrorVO>(text).error ?? request.error;
            }
            catch (Exception)
            {
                return request.error;
            }
        }
    }
}
