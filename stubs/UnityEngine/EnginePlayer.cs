// Engine stand-in for Unity: the player. It holds the one world of this process, steps frames of
// fixed simulated time (coroutines that are due, then end-of-frame waits, then what Destroy
// marked), fills placeholders, and is the program's Main: it runs the
// [RuntimeInitializeOnLoadMethod] methods, then reads the commands tap, type, wait, screen and quit.
// Of the script messages it sends only Awake, when a component is added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EnginePlayer
    {
        public const float FrameTime = 1f / 60f;
        const int MaxFillDepth = 12;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static Type[] allTypes;
        static int fillDepth;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }

        /// <summary>
        /// Errors and exceptions logged since the world was made.
        /// </summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>
        /// URLs given to Application.OpenURL since the world was made.
        /// </summary>
        public static readonly List<string> openedUrls = new List<string>();

        #region World

        /// <summary>
        /// Destroys every object and coroutine, so the next Start begins a fresh world.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            errors.Clear();
            openedUrls.Clear();
            frameCount = 0;
            time = 0f;
            Application.platform = RuntimePlatform.LinuxPlayer;
            EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }

        /// <summary>
        /// Runs the [RuntimeInitializeOnLoadMethod] methods: the program's start.
        /// </summary>
        public static void Start()
        {
            var methods = typeof(EnginePlayer).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null);
            foreach (var method in methods) method.Invoke(null, null);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> Roots
        {
            get { return roots.Where(r => !r.destroyed); }
        }

        /// <summary>
        /// Every live object of the scenes, parents before children.
        /// </summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            return Roots.ToList().SelectMany(Descendants);
        }

        static IEnumerable<GameObject> Descendants(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var d in Descendants(child.gameObject)) yield return d;
            }
        }

        public static string PathOf(GameObject go)
        {
            var parent = go.transform.parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        /// <summary>
        /// The live object whose path ends with the given path.
        /// </summary>
        public static GameObject Find(string path)
        {
            return AllObjects().FirstOrDefault(go => EndsWithPath(go, path));
        }

        static bool EndsWithPath(GameObject go, string path)
        {
            var full = PathOf(go);
            return full == path || full.EndsWith("/" + path);
        }

        /// <summary>
        /// The new scene root is built within this call, whereas Unity's single and additive scene
        /// loads complete on the next frame.
        /// </summary>
        internal static void LoadScene(string name, bool single)
        {
            if (single)
            {
                foreach (var root in Roots.Where(r => !r.dontDestroyOnLoad).ToList()) DestroyNow(root);
            }
            var sceneRoot = new GameObject(name, true, false) { sceneName = name };
            var sceneType = AllTypes().FirstOrDefault(t => t.Name == name + "Scene" && typeof(Component).IsAssignableFrom(t));
            if (sceneType != null) sceneRoot.AddComponent(sceneType);
        }

        internal static List<string> SceneNames()
        {
            return Roots.Where(r => r.sceneName != null).Select(r => r.sceneName).Distinct().ToList();
        }

        internal static void UnloadScene(string name)
        {
            foreach (var root in Roots.Where(r => r.sceneName == name).ToList()) DestroyNow(root);
        }

        #endregion

        #region Placeholders

        internal static GameObject Placeholder(string name, GameObject parent)
        {
            var go = new GameObject(name, true, parent == null || parent.isAsset);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        internal static Type[] AllTypes()
        {
            return allTypes ?? (allTypes = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .ToArray());
        }

        /// <summary>
        /// The type itself, or for an abstract type its one concrete subclass.
        /// </summary>
        internal static Type ConcreteType(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface) return type;
            var candidates = AllTypes().Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && type.IsAssignableFrom(t)).ToList();
            return candidates.Count == 1 ? candidates[0] : null;
        }

        static bool IsEngineObject(Type type)
        {
            return typeof(Object).IsAssignableFrom(type);
        }

        /// <summary>
        /// Gives each serialized field ([SerializeField] or public) of an engine-object type a
        /// blank child placeholder named after the field, ten for a list, a blank asset for a
        /// sprite or a texture.
        /// </summary>
        internal static void Fill(Component component)
        {
            if (fillDepth >= MaxFillDepth) return;
            fillDepth++;
            try
            {
                for (var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                        if (field.IsInitOnly) continue;
                        var fieldType = field.FieldType;
                        if (IsEngineObject(fieldType))
                        {
                            field.SetValue(component, Blank(fieldType, field.Name, component.gameObject));
                        }
                        else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)
                                 && IsEngineObject(fieldType.GetGenericArguments()[0]))
                        {
                            var elementType = fieldType.GetGenericArguments()[0];
                            var list = (IList)Activator.CreateInstance(fieldType);
                            var container = Placeholder(field.Name, component.gameObject);
                            for (var i = 0; i < 10; i++) list.Add(Blank(elementType, i.ToString(), container));
                            field.SetValue(component, list);
                        }
                    }
                }
            }
            finally
            {
                fillDepth--;
            }
        }

        static Object Blank(Type type, string name, GameObject parent)
        {
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(2, 2) { name = name };
            var go = Placeholder(name, parent);
            if (type == typeof(GameObject)) return go;
            return go.GetComponent(type);
        }

        /// <summary>
        /// A blank asset of the type, named by its path: a prefab placeholder, a sprite or a texture.
        /// </summary>
        internal static Object BlankAsset(string path, Type type)
        {
            if (type == null || type == typeof(Object) || type == typeof(GameObject)) return Placeholder(path, null);
            return Blank(type, path, null);
        }

        internal static Object Clone(Object original)
        {
            if (original is Component component)
            {
                var cloneObject = (GameObject)Clone(component.gameObject);
                return cloneObject.GetComponent(component.GetType());
            }
            if (original is Sprite sprite) return Sprite.Blank(sprite.name);
            var source = (GameObject)original;
            var clone = CloneTree(source, source.name + "(Clone)");
            clone.SetActive(source.activeSelf);
            return clone;
        }

        static GameObject CloneTree(GameObject source, string name)
        {
            var clone = new GameObject(name, source.placeholder, false);
            clone.layer = source.layer;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // Only the component types are copied, and each clone component starts with fresh
                // field values, unlike Unity's Instantiate, which copies serialized values.
                if (!clone.components.Any(existing => existing.GetType() == c.GetType())) clone.AddComponent(c.GetType());
            }
            if (!source.placeholder)
            {
                foreach (var child in source.transform.children.ToList())
                {
                    var childClone = CloneTree(child.gameObject, child.name);
                    childClone.SetActive(child.gameObject.activeSelf);
                    childClone.transform.SetParent(clone.transform, false);
                }
            }
            return clone;
        }

        #endregion

        #region Destroy

        internal static void MarkForDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components) c.destroyed = true;
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Run(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && c.routine == routine)) c.Stop();
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner)) c.Stop();
        }

        /// <summary>
        /// Runs the coroutine until it yields something that has to wait.
        /// </summary>
        static void Run(Coroutine c)
        {
            c.waitFor = null;
            while (!c.done)
            {
                // A coroutine is stopped only when its owner is destroyed; Unity also stops it
                // when the owner's GameObject is deactivated, which this loop never checks.
                if (ReferenceEquals(c.owner, null) || c.owner.destroyed)
                {
                    c.Stop();
                    return;
                }
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.Stop();
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done) continue;
                        c.waitFor = () => other.done;
                        return;
                    case AsyncOperation operation:
                        operation.Yielded();
                        continue;
                    case WaitForSeconds wait:
                        c.resumeFrame = frameCount + 1;
                        c.resumeTime = time + wait.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.endOfFrame = true;
                        return;
                    default:
                        c.resumeFrame = frameCount + 1;
                        c.resumeTime = time;
                        return;
                }
            }
        }

        static bool IsDue(Coroutine c)
        {
            if (c.done || c.endOfFrame) return false;
            if (c.waitFor != null) return c.waitFor();
            return c.resumeFrame <= frameCount && c.resumeTime <= time + 0.0001f;
        }

        #endregion

        #region Frames

        /// <summary>
        /// One frame: the coroutines that are due, the end-of-frame waits, then the destroys.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            time += FrameTime;
            foreach (var c in coroutines.ToList())
            {
                if (IsDue(c)) Run(c);
            }
            foreach (var c in coroutines.Where(c => c.endOfFrame && !c.done).ToList())
            {
                c.endOfFrame = false;
                Run(c);
            }
            foreach (var obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
            coroutines.RemoveAll(c => c.done);
        }

        public static void RunFor(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (var i = 0; i < frames; i++) Step();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Clicks the active, interactable button whose path ends with the given path.
        /// </summary>
        public static bool Tap(string path)
        {
            var button = AllObjects()
                .Where(go => EndsWithPath(go, path))
                .Select(go => go.components.OfType<Button>().FirstOrDefault())
                .FirstOrDefault(b => b != null && b.IsActive() && b.interactable);
            if (button == null) return false;
            button.Click();
            return true;
        }

        /// <summary>
        /// Sets the text of the input field whose path ends with the given path.
        /// </summary>
        public static bool Type(string path, string text)
        {
            var field = AllObjects()
                .Where(go => go.activeInHierarchy && EndsWithPath(go, path))
                .Select(go => go.components.OfType<WebGLNativeInputField>().FirstOrDefault())
                .FirstOrDefault(f => f != null);
            if (field == null) return false;
            field.text = text;
            return true;
        }

        /// <summary>
        /// Each active text with its path.
        /// </summary>
        public static List<string> Screen()
        {
            return AllObjects()
                .Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Text>().Where(t => t.enabled).Select(t => PathOf(go) + ": " + t.text))
                .ToList();
        }

        public static void Main(string[] args)
        {
            Start();
            RunFor(1f);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                switch (parts[0])
                {
                    case "tap":
                        Console.WriteLine(parts.Length > 1 && Tap(parts[1]) ? "tapped" : "no such button");
                        RunFor(1f);
                        break;
                    case "type":
                        Console.WriteLine(parts.Length > 2 && Type(parts[1], parts[2]) ? "typed" : "no such input field");
                        RunFor(1f);
                        break;
                    case "wait":
                        RunFor(parts.Length > 1 && float.TryParse(parts[1], out var seconds) ? seconds : 1f);
                        break;
                    case "screen":
                        foreach (var text in Screen()) Console.WriteLine(text);
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("commands: tap PATH, type PATH TEXT, wait SECONDS, screen, quit");
                        break;
                }
            }
        }

        #endregion
    }
}
