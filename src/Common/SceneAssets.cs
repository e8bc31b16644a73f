using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The assets a scene has loaded, cached by path. Find returns only what was loaded.
/// </summary>
public class SceneAssets
{
    readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    public T Find<T>(string path) where T : Object
    {
        Object asset;
        if (path == null || !assets.TryGetValue(path, out asset)) return null;
        return asset as T;
    }

    /// <summary>
    /// Loads each path not loaded yet from Resources; without a type, as a prefab.
    /// </summary>
    public IEnumerator Load(List<string> paths, Type type = null)
    {
        foreach (var path in NotLoaded(paths))
        {
            assets[path] = Resources.Load(path, type ?? typeof(GameObject));
        }
        yield break;
    }

    /// <summary>
    /// Loads each path not loaded yet from the bundle, downloading the bundle when the cache lacks it.
    /// </summary>
    public IEnumerator LoadAssetsFromBundle(string bundle, List<string> paths, Type type, Action<SceneAssets> onFinish = null)
    {
        yield return AssetBundleManager.Download(bundle, true);
        foreach (var path in NotLoaded(paths))
        {
            var asset = AssetBundleManager.LoadAsset(bundle, path, type);
            if (asset != null) assets[path] = asset;
        }
        if (onFinish != null) onFinish(this);
    }

    List<string> NotLoaded(List<string> paths)
    {
        return paths.Where(p => !string.IsNullOrEmpty(p) && !assets.ContainsKey(p)).Distinct().ToList();
    }

    public void Dispose()
    {
        assets.Clear();
    }
}
