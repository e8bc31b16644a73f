using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace AssetBundles
{
    /// <summary>
    /// Downloads the asset bundles that the server lists into a cache under persistentDataPath and
    /// loads assets from them.
    /// </summary>
    public class AssetBundleManager
    {
        [Serializable]
        class Manifest
        {
            public List<string> bundles;
        }

        static string baseUrl;
        static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();

        public static List<string> bundleNames { get; private set; } = new List<string>();

        static string CachePath
        {
            get { return Path.Combine(Application.persistentDataPath, "AssetBundles"); }
        }

        /// <summary>
        /// Reads the list of bundles from the server.
        /// </summary>
        public static IEnumerator Initialize(string url)
        {
            baseUrl = url;
            var request = UnityWebRequest.Get(url + "manifest");
            yield return request.SendWebRequest();
            if (request.result == UnityWebRequest.Result.Success)
            {
                bundleNames = JsonUtility.FromJson<Manifest>(request.downloadHandler.text).bundles;
            }
            else
            {
                Debug.LogError("AssetBundleManager: " + request.error);
            }
        }

        /// <summary>
        /// Downloads every listed bundle, telling the count done and the total after each.
        /// </summary>
        public static IEnumerator DownloadAll(Action<int, int> onProgress)
        {
            for (var i = 0; i < bundleNames.Count; i++)
            {
                yield return Download(bundleNames[i]);
                onProgress(i + 1, bundleNames.Count);
                yield return null;
            }
        }

        /// <summary>
        /// Downloads the bundle into the cache; with onlyIfMissing, only when the cache lacks it.
        /// </summary>
        public static IEnumerator Download(string bundleName, bool onlyIfMissing = false)
        {
            if (onlyIfMissing && File.Exists(Path.Combine(CachePath, bundleName))) yield break;
            var request = UnityWebRequest.Get(baseUrl + bundleName);
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("AssetBundleManager: " + request.error + " " + bundleName);
                yield break;
            }
            Directory.CreateDirectory(CachePath);
            File.WriteAllBytes(Path.Combine(CachePath, bundleName), request.downloadHandler.data);
        }

        /// <summary>
        /// The asset from the cached bundle; null when the cache lacks the bundle.
        /// </summary>
        public static Object LoadAsset(string bundleName, string assetName, Type type)
        {
            var path = Path.Combine(CachePath, bundleName);
            if (!File.Exists(path)) return null;
            AssetBundle bundle;
            if (!loaded.TryGetValue(path, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(path);
                loaded[path] = bundle;
            }
            return bundle.LoadAsset(assetName, type);
        }

        public static void DeleteAllCache()
        {
            loaded.Clear();
            if (Directory.Exists(CachePath)) Directory.Delete(CachePath, true);
        }
    }
}
