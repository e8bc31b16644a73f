using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// Base of the game's views.
    /// </summary>
    public class BaseScript : MonoBehaviour
    {
        readonly List<GameObject> addedPrefabs = new List<GameObject>();

        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// Stops what the script still runs.
        /// </summary>
        public virtual void Dispose()
        {
            StopAllCoroutines();
        }

        protected T AddPrefab<T>(GameObject prefab) where T : Component
        {
            var child = gameObject.AddPrefab(prefab);
            addedPrefabs.Add(child);
            return child.GetComponent<T>();
        }

        /// <summary>
        /// Removes every child added with AddPrefab.
        /// </summary>
        protected void RemoveAll()
        {
            foreach (var child in addedPrefabs) Destroy(child);
            addedPrefabs.Clear();
        }
    }
}
