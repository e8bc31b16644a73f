using System.Collections;
using System.Collections.Generic;
using System.IO;
using Core;
using Shared.Network.Auth;
using UnityEngine;
using UnityEngine.Networking;

namespace Jalriren.Cri
{
    /// <summary>
    /// The game's sound: the BGM player and the cue sheet files, downloaded from the server into a
    /// folder under persistentDataPath when first played.
    /// </summary>
    public class CriJalrirenManager : MonoBehaviour
    {
        [SerializeField] CriSoundPlayer bgmPlayer;

        readonly List<string> cueSheets = new List<string>();

        public static CriJalrirenManager Instance
        {
            get { return App.cri; }
        }

        public CriSoundPlayer bgm
        {
            get { return bgmPlayer; }
        }

        public static string FolderPath
        {
            get { return Path.Combine(Application.persistentDataPath, "cri"); }
        }

        /// <summary>
        /// Loads the cue sheet, downloading its file when the folder lacks it.
        /// </summary>
        public void AddCueSheet(string name)
        {
            if (!cueSheets.Contains(name)) StartCoroutine(LoadCueSheet(name));
        }

        IEnumerator LoadCueSheet(string name)
        {
            var path = Path.Combine(FolderPath, name + ".acb");
            if (!File.Exists(path))
            {
                var request = UnityWebRequest.Get(ServerConfig.Instance.host + "assets/sound/" + name + ".acb");
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogError("CRI: " + request.error + " " + name);
                    yield break;
                }
                Directory.CreateDirectory(FolderPath);
                File.WriteAllBytes(path, request.downloadHandler.data);
            }
            cueSheets.Add(name);
        }

        public void RemoveCueSheet(string name)
        {
            cueSheets.Remove(name);
        }

        /// <summary>
        /// Deletes the cue sheet files; sheets played later are downloaded again.
        /// </summary>
        public IEnumerator DeleteAllFiles()
        {
            cueSheets.Clear();
            if (!Directory.Exists(FolderPath)) yield break;
            foreach (var file in Directory.GetFiles(FolderPath))
            {
                File.Delete(file);
                yield return null;
            }
        }
    }
}
