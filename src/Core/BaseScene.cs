/*
 * Gives every scene a shared loader. A static LoadScene runs a coroutine on the app object that
 * can first fade out and dispose every open scene, then loads the new one and passes its root
 * BaseScene to a callback. Each scene also owns its own asset set and fader, and reaches the
 * app-wide layers for errors, tutorials and the common camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Core
{
    /// <summary>
    /// Base of the scenes: loading with the fade-out of the scenes left, the scene's assets, errors.
    /// </summary>
    public class BaseScene : BaseScript
    {
        [SerializeField] Fader sceneFader;

        /// <summary>
        /// Created with the scene and exposed read-only through sceneAssets, so each scene loads
        /// and finds its assets in its own set.
        /// </summary>
        readonly SceneAssets assets = new SceneAssets();

        public SceneAssets sceneAssets
        {
            get { return assets; }
        }

        protected Fader fader
        {
            get { return sceneFader; }
        }

        protected static void LoadScene(string sceneName, Action<BaseScene> onLoaded, SceneMode mode)
        {
            // The coroutine runs on App.Instance rather than on a scene, because the scenes it
            // removes would stop their own coroutines.
            App.Instance.StartCoroutine(LoadSceneInternal(sceneName, onLoaded, mode));
        }

        static IEnumerator LoadSceneInternal(string sceneName, Action<BaseScene> onLoaded, SceneMode mode)
        {
            if (mode == SceneMode.RemoveAllScenes)
            {
                // The list is complete before the first Dispose, so disposing a scene doesn't
                // change what is walked.
                foreach (var scene in LoadedScenes())
                {
                    // Scenes fade out one after another, and each fade finishes before that scene
                    // is disposed and the next begins.
                    yield return scene.FadeOut();
                    scene.Dispose();
                }
            }
            // Additional maps to Additive; RemoveAllScenes uses Single, which also replaces any
            // open scene that holds no BaseScene.
            SceneManager.LoadScene(sceneName, mode == SceneMode.Additional ? LoadSceneMode.Additive : LoadSceneMode.Single);
            BaseScene loaded;
            // Only the first root object of the new scene is checked for its BaseScene.
            SceneManager.GetSceneByName(sceneName).GetRootGameObjects()[0].TryGetComponent(out loaded);
            onLoaded(loaded);
        }

        /// <summary>
        /// Searches only root objects, so a BaseScene lower in a hierarchy isn't collected.
        /// </summary>
        static List<BaseScene> LoadedScenes()
        {
            var scenes = new List<BaseScene>();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                {
                    BaseScene scene;
                    if (root.TryGetComponent(out scene)) scenes.Add(scene);
                }
            }
            return scenes;
        }

        protected static void ShowError(Exception e)
        {
            App.layer.modal.ShowError(e);
        }

        /// <summary>
        /// Lets the app's camera draw the scene's canvas.
        /// </summary>
        protected void SetCommonCamera()
        {
            GetComponent<Canvas>().worldCamera = App.Instance.commonCamera;
        }

        protected IEnumerator Unload(string sceneName)
        {
            // The scene is disposed before its unload starts.
            Dispose();
            yield return SceneManager.UnloadSceneAsync(sceneName);
        }

        /// <summary>
        /// Shows the current tutorial step's guide graphics one after another.
        /// </summary>
        protected void ShowTutorialView(Action onClose)
        {
            App.layer.tutorial.ShowPages(App.core.player.tutorial.graphic_paths, onClose);
        }

        public virtual IEnumerator FadeIn()
        {
            yield return fader.FadeIn();
        }

        public virtual IEnumerator FadeOut()
        {
            yield return fader.FadeOut(false);
        }
    }
}
