/*
 * Downloads a file from the configured host plus a path and decodes its bytes into a texture. Each
 * outcome calls exactly one of the two callbacks.
 */
using System;
using System.Collections;
using Shared.Network.Auth;
using UnityEngine;
using UnityEngine.Networking;

namespace Core
{
    /// <summary>
    /// Downloads images from the server.
    /// </summary>
    public class Loader
    {
        public IEnumerator GetTexture(string path, Action<Texture2D> onSuccess, Action<string> onError)
        {
            var request = UnityWebRequest.Get(ServerConfig.Instance.host + path);
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                // Network and HTTP failures report the request's error text together with the
                // path.
                onError(request.error + ": " + path);
                yield break;
            }
            // The 2x2 size is only a starting size, since LoadImage resizes the texture to the
            // image; the path becomes the texture's name.
            var texture = new Texture2D(2, 2) { name = path };
            if (texture.LoadImage(request.downloadHandler.data))
            {
                onSuccess(texture);
            }
            else
            {
                // Bytes that arrive but don't decode as PNG or JPG end here.
                onError("not an image: " + path);
            }
        }
    }
}
