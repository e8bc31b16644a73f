// Engine stand-in for Unity: value types and static services (Time, Debug, Application, Caching,
// Resources, LayerMask). Application.persistentDataPath is the folder in GAME_DATA_PATH (default
// ./persistent); OpenURL prints the URL; Debug prints to standard output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0f, 0f); }
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        WebGLPlayer
    }

    public enum TextureWrapMode
    {
        Clamp
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> builtInLayers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string layerName)
        {
            return builtInLayers.TryGetValue(layerName, out var layer) ? layer : -1;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return EnginePlayer.FrameTime; }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Development builds: the build this program was compiled as (Debug configuration).
        /// </summary>
        public static bool isDebugBuild { get; set; }
#if DEBUG
            = true;
#endif

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            EnginePlayer.errors.Add(Convert.ToString(message));
        }

        public static void LogException(Exception exception)
        {
            if (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string version
        {
            get { return typeof(Application).Assembly.GetName().Version.ToString(3); }
        }

        public static string persistentDataPath
        {
            get
            {
                var path = Path.GetFullPath(System.Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            EnginePlayer.openedUrls.Add(url);
        }
    }

    /// <summary>
    /// The engine's own download cache, a folder under persistentDataPath.
    /// </summary>
    public static class Caching
    {
        public static bool ClearCache()
        {
            var path = Path.Combine(Application.persistentDataPath, "UnityCache");
            if (Directory.Exists(path)) Directory.Delete(path, true);
            return true;
        }
    }

    /// <summary>
    /// Loads blank assets by path: a prefab placeholder, a sprite or a texture.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            return EnginePlayer.BlankAsset(path, type);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
