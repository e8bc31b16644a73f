using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// Instantiates the prefab as a child. The copy keeps the prefab's name, with a number when a
    /// sibling already has it.
    /// </summary>
    public static GameObject AddPrefab(this GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        var siblings = Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).name).ToList();
        var name = prefab.name;
        for (var n = 1; siblings.Contains(name); n++) name = prefab.name + "_" + n;
        go.name = name;
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T AddPrefab<T>(this GameObject parent, GameObject prefab) where T : Component
    {
        return parent.AddPrefab(prefab).GetComponent<T>();
    }

    public static void RemoveAll(this GameObject parent)
    {
        for (var i = 0; i < parent.transform.childCount; i++)
        {
            Object.Destroy(parent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Removes the children that have a T.
    /// </summary>
    public static void RemoveAll<T>(this GameObject parent) where T : Component
    {
        for (var i = 0; i < parent.transform.childCount; i++)
        {
            var child = parent.transform.GetChild(i).gameObject;
            T component;
            if (child.TryGetComponent(out component)) Object.Destroy(child);
        }
    }

    /// <summary>
    /// Finds a descendant by name at any depth, a child before the children's descendants.
    /// </summary>
    public static GameObject FindDeep(this GameObject parent, string name)
    {
        var child = parent.transform.Find(name);
        if (child != null) return child.gameObject;
        for (var i = 0; i < parent.transform.childCount; i++)
        {
            var found = parent.transform.GetChild(i).gameObject.FindDeep(name);
            if (found != null) return found;
        }
        return null;
    }

    public static T FindDeep<T>(this GameObject parent, string name) where T : Component
    {
        var found = parent.FindDeep(name);
        return found == null ? null : found.GetComponent<T>();
    }
}
