/*
 * Gives each subclass T one shared instance. It is loaded lazily from T's JSON file under
 * persistentDataPath, or made with new T() when that file is missing, and Save writes the current
 * fields back with JsonUtility.
 */
using System.IO;
using UnityEngine;

namespace Shared
{
    /// <summary>
    /// One instance of T kept in a JSON file under persistentDataPath.
    /// </summary>
    public class SavableSingleton<T> where T : SavableSingleton<T>, new()
    {
        static T instance;
        static string instancePath;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        public static T Instance
        {
            get
            {
                var path = FilePath;
                // Reloads whenever persistentDataPath changes, so the cached instance always
                // belongs to the path now in use.
                if (instance == null || instancePath != path)
                {
                    instance = File.Exists(path) ? JsonUtility.FromJson<T>(File.ReadAllText(path)) : new T();
                    instancePath = path;
                }
                return instance;
            }
        }

        public void Save()
        {
            File.WriteAllText(FilePath, JsonUtility.ToJson(this));
        }
    }
}
