using System.Collections;
using Core.VO;
using Jalriren.Cri;
using Shared;
using Shared.Network.Auth;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// The app-wide object: layers, server proxies, the signed-in player, sound and loaders. It is
    /// made at start and lives across scenes.
    /// </summary>
    public class App : MonoBehaviour
    {
        [SerializeField] LayerManager layerManager;
        [SerializeField] CriJalrirenManager criManager;

        public Camera commonCamera;

        readonly Proxy proxyInstance = new Proxy();
        readonly AppCore coreInstance = new AppCore();
        readonly Loader loaderInstance = new Loader();

        public static App Instance { get; private set; }

        public static LayerManager layer
        {
            get { return Instance.layerManager; }
        }

        public static Proxy proxy
        {
            get { return Instance.proxyInstance; }
        }

        public static AppCore core
        {
            get { return Instance.coreInstance; }
        }

        public static CriJalrirenManager cri
        {
            get { return Instance.criManager; }
        }

        public static Loader loader
        {
            get { return Instance.loaderInstance; }
        }

        public static bool IsDevelopmentBuild
        {
            get { return Debug.isDebugBuild; }
        }

        /// <summary>
        /// The program's start: makes the app from its prefab and opens the title.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void OnStart()
        {
            var go = Instantiate(Resources.Load<GameObject>("App"));
            go.name = "App";
            DontDestroyOnLoad(go);
            Instance = go.GetComponent<App>();
            Scenes.Title.TitleScene.Load();
        }

        public static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        public string GetVersion()
        {
            return Application.version;
        }

        /// <summary>
        /// Asks the access point for the service status and the API host. When it can't be
        /// reached, the status becomes Error with the reason as its message.
        /// </summary>
        public IEnumerator SetHost(SPromise promise)
        {
            var config = ServerConfig.Instance;
            yield return proxy.Send<AccessPointVO>(ServerConfig.AccessPointUrl + "access_point?version=" + GetVersion(), null)
                .Done(config.SetAccessPoint)
                .Catch(e =>
                {
                    config.apStatus = AccessPointVO.ApStatus.Error;
                    config.apMessage = e.Message;
                    promise.Reject(e);
                });
        }

        public IEnumerator InitAssetBundle()
        {
            yield return AssetBundles.AssetBundleManager.Initialize(ServerConfig.Instance.host + "assets/");
        }

        public void ShowStoreLink()
        {
            OpenURL(ServerConfig.Instance.storeUrl);
        }

        /// <summary>
        /// Makes a user on the server on the first launch; later launches reuse the saved one.
        /// </summary>
        public IEnumerator CreateUser(SPromise promise)
        {
            var credential = Credential.Instance;
            if (promise.isRejected || !string.IsNullOrEmpty(credential.user_id)) yield break;
            yield return proxy.Post<Credential>("users")
                .Done(created =>
                {
                    credential.user_id = created.user_id;
                    credential.token = created.token;
                    credential.Save();
                })
                .Catch(promise.Reject);
        }

        public IEnumerator LoginUser(SPromise promise)
        {
            if (promise.isRejected) yield break;
            var credential = Credential.Instance;
            yield return proxy.Post<SessionVO>("login", "user_id", credential.user_id, "token", credential.token)
                .Done(vo =>
                {
                    credential.session = vo.session;
                    credential.Save();
                })
                .Catch(promise.Reject);
        }

        public bool NeedToDownload(string assetsVersion)
        {
            return AssetsVersion.Instance.version != assetsVersion;
        }

        public void SaveAssetsVersion(string assetsVersion)
        {
            var saved = AssetsVersion.Instance;
            saved.version = assetsVersion;
            saved.Save();
        }
    }
}
