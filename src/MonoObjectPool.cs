using System.Collections.Generic;
using UnityEngine;

namespace LY.Game.Shoot
{
    /// <summary>
    /// Clones of a prefab kept under root; free clones are inactive.
    /// </summary>
    public class MonoObjectPool<T> where T : Component
    {
        public System.Action<T> onRecycleAction;
        private GameObject prefab;
        private Transform root;
        private Stack<T> free = new Stack<T>();
        private List<T> active = new List<T>();

        public MonoObjectPool(GameObject prefab, Transform root, int count)
        {
            this.prefab = prefab;
            this.root = root;
            for (int i = 0; i != count; i++)
            {
                free.Push(Create());
            }
        }

        T Create()
        {
            GameObject go = Object.Instantiate(prefab, root);
            go.SetActive(false);
            return go.GetComponent<T>();
        }

        /// <summary>
        /// A new clone is made when none is free.
        /// </summary>
        public T Allocate()
        {
            T obj = free.Count != 0 ? free.Pop() : Create();
            active.Add(obj);
            obj.gameObject.SetActive(true);
            return obj;
        }

        public void Recycle(T obj)
        {
            // An object that is already free is left alone, e.g. a coin taken by its trigger and
            // its distance check in the same frame.
            if (!active.Remove(obj))
            {
                return;
            }
            obj.gameObject.SetActive(false);
            free.Push(obj);
            if (onRecycleAction != null)
            {
                onRecycleAction(obj);
            }
        }

        public void RecycleAll()
        {
            foreach (T obj in GetActiveObjects())
            {
                Recycle(obj);
            }
        }

        /// <summary>
        /// Destroys every clone, free or not.
        /// </summary>
        public void Release()
        {
            foreach (T obj in free)
            {
                Object.Destroy(obj.gameObject);
            }
            foreach (T obj in active)
            {
                Object.Destroy(obj.gameObject);
            }
            free.Clear();
            active.Clear();
        }

        /// <summary>
        /// A copy, so the caller may recycle while it walks it.
        /// </summary>
        public T[] GetActiveObjects()
        {
            return active.ToArray();
        }
    }
}
