// Engine stand-in for Unity: Component, Behaviour, MonoBehaviour and the transforms. Coroutines
// run on the player's frames (see EnginePlayer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This starts the coroutine even when the GameObject is inactive, unlike Unity, which
            // refuses to start a coroutine on an inactive object and logs an error.
            return EnginePlayer.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            EnginePlayer.StopCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopAllCoroutines()
        {
            EnginePlayer.StopAllCoroutines(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // worldPositionStays is ignored here, so local scale and rotation are never adjusted,
            // whereas Unity with true changes the local values to keep the world transform.
            if (parentTransform != null) parentTransform.children.Remove(this);
            else EnginePlayer.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) EnginePlayer.AddRoot(gameObject);
        }

        /// <summary>
        /// Finds a child by name or by a path of names; on a placeholder a missing child is made.
        /// </summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                var next = current.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (next == null)
                {
                    if (!current.gameObject.placeholder) return null;
                    next = EnginePlayer.Placeholder(part, current.gameObject).transform;
                }
                current = next;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; }
    }
}
