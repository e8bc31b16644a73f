/*
 * Loads the Download scene and, once it is ready, starts a coroutine on it. The coroutine calls
 * HideLoading, downloads all asset bundles while writing done/total into the progress text, then
 * calls onFinish.
 */
using System;
using System.Collections;
using AssetBundles;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes.Title
{
    /// <summary>
    /// Downloads the asset bundles, showing the progress, then calls back.
    /// </summary>
    public class DownloadScene : BaseScene
    {
        [SerializeField] Text progress;

        public static void Load(Action onFinish)
        {
            LoadScene("Download", baseScene =>
            {
                // Assumes that the scene loaded as Download carries a DownloadScene.
                var scene = baseScene as DownloadScene;
                scene.StartCoroutine(scene.Download(onFinish));
            }, SceneMode.RemoveAllScenes);
        }

        IEnumerator Download(Action onFinish)
        {
            App.layer.modal.HideLoading();
            yield return AssetBundleManager.DownloadAll((done, total) => progress.text = done + "/" + total);
            onFinish();
        }
    }
}
