using System.Collections.Generic;
using UnityEngine;

namespace Midetra.ObjectPool
{
    /// <summary>
    /// Keeps inactive instances of prefabs for reuse. A prefab gets its pool the first time it is pooled
    /// or spawned; ObjectPoolExtensions is the way in.
    /// </summary>
    public static class ObjectPool
    {
        //Idle instances of each prefab
        private static Dictionary<GameObject, List<GameObject>> m_PooledObjects = new Dictionary<GameObject, List<GameObject>>();

        //The prefab of each instance out of its pool
        private static Dictionary<GameObject, GameObject> m_SpawnedObjects = new Dictionary<GameObject, GameObject>();

        public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
        {
            CreatePool(prefab.gameObject, initialPoolSize);
        }

        /// <summary>
        /// Makes the prefab's pool with initialPoolSize inactive instances; a prefab that has a pool
        /// keeps it.
        /// </summary>
        public static void CreatePool(GameObject prefab, int initialPoolSize)
        {
            if (!m_PooledObjects.ContainsKey(prefab))
            {
                List<GameObject> pooled = new List<GameObject>();
                for (int i = 0; i < initialPoolSize; i++)
                {
                    GameObject obj = Object.Instantiate(prefab);
                    obj.SetActive(false);
                    pooled.Add(obj);
                }
                m_PooledObjects.Add(prefab, pooled);
            }
        }

        public static T Spawn<T>(T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
        {
            return Spawn(prefab.gameObject, parent, position, rotation).GetComponent<T>();
        }

        /// <summary>
        /// Reuses an idle instance, or makes one, and places it under parent at the world position and
        /// rotation, active.
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
        {
            CreatePool(prefab, 0);
            List<GameObject> pooled = m_PooledObjects[prefab];
            GameObject obj;
            if (pooled.Count > 0)
            {
                obj = pooled[pooled.Count - 1];
                pooled.RemoveAt(pooled.Count - 1);
                obj.transform.SetParent(parent);
                obj.transform.position = position;
                obj.transform.rotation = rotation;
                obj.SetActive(true);
            }
            else
            {
                obj = Object.Instantiate(prefab, position, rotation, parent);
            }
            m_SpawnedObjects.Add(obj, prefab);
            return obj;
        }

        public static void Recycle<T>(T obj) where T : Component
        {
            Recycle(obj.gameObject);
        }

        /// <summary>
        /// Deactivates a spawned instance and returns it to its pool. An instance already in its pool stays
        /// there, and an object that came from no pool is destroyed.
        /// </summary>
        public static void Recycle(GameObject obj)
        {
            if (m_SpawnedObjects.TryGetValue(obj, out GameObject prefab))
            {
                m_SpawnedObjects.Remove(obj);
                m_PooledObjects[prefab].Add(obj);
                obj.SetActive(false);
            }
            else if (!IsPooled(obj))
            {
                Object.Destroy(obj);
            }
        }

        public static void RecycleAll<T>(T prefab) where T : Component
        {
            RecycleAll(prefab.gameObject);
        }

        public static void RecycleAll(GameObject prefab)
        {
            foreach (GameObject obj in GetSpawned(prefab, null, false))
            {
                Recycle(obj);
            }
        }

        public static int CountPooled<T>(T prefab) where T : Component
        {
            return CountPooled(prefab.gameObject);
        }

        public static int CountPooled(GameObject prefab)
        {
            return m_PooledObjects.TryGetValue(prefab, out List<GameObject> pooled) ? pooled.Count : 0;
        }

        public static int CountSpawned<T>(T prefab) where T : Component
        {
            return CountSpawned(prefab.gameObject);
        }

        public static int CountSpawned(GameObject prefab)
        {
            return GetSpawned(prefab, null, false).Count;
        }

        /// <summary>
        /// Fills the list with the prefab's spawned instances, emptying it first unless appendList; a null
        /// list gets a new one.
        /// </summary>
        public static List<GameObject> GetSpawned(GameObject prefab, List<GameObject> list, bool appendList)
        {
            list = StartList(list, appendList);
            foreach (KeyValuePair<GameObject, GameObject> spawned in m_SpawnedObjects)
            {
                if (spawned.Value == prefab)
                {
                    list.Add(spawned.Key);
                }
            }
            return list;
        }

        public static List<T> GetSpawned<T>(T prefab, List<T> list, bool appendList) where T : Component
        {
            return AddComponents(GetSpawned(prefab.gameObject, null, false), list, appendList);
        }

        /// <summary>
        /// Fills the list with the prefab's idle instances, as GetSpawned does.
        /// </summary>
        public static List<GameObject> GetPooled(GameObject prefab, List<GameObject> list, bool appendList)
        {
            list = StartList(list, appendList);
            if (m_PooledObjects.TryGetValue(prefab, out List<GameObject> pooled))
            {
                list.AddRange(pooled);
            }
            return list;
        }

        public static List<T> GetPooled<T>(T prefab, List<T> list, bool appendList) where T : Component
        {
            return AddComponents(GetPooled(prefab.gameObject, null, false), list, appendList);
        }

        /// <summary>
        /// Destroys the prefab's idle instances; spawned ones stay.
        /// </summary>
        public static void DestroyPooled(GameObject prefab)
        {
            if (m_PooledObjects.TryGetValue(prefab, out List<GameObject> pooled))
            {
                foreach (GameObject obj in pooled)
                {
                    Object.Destroy(obj);
                }
                pooled.Clear();
            }
        }

        /// <summary>
        /// Destroys every instance of the prefab, spawned and idle.
        /// </summary>
        public static void DestroyAll(GameObject prefab)
        {
            RecycleAll(prefab);
            DestroyPooled(prefab);
        }

        private static List<T> StartList<T>(List<T> list, bool appendList)
        {
            if (list == null)
            {
                return new List<T>();
            }
            if (!appendList)
            {
                list.Clear();
            }
            return list;
        }

        private static List<T> AddComponents<T>(List<GameObject> objects, List<T> list, bool appendList) where T : Component
        {
            list = StartList(list, appendList);
            foreach (GameObject obj in objects)
            {
                list.Add(obj.GetComponent<T>());
            }
            return list;
        }

        private static bool IsPooled(GameObject obj)
        {
            foreach (List<GameObject> pooled in m_PooledObjects.Values)
            {
                if (pooled.Contains(obj))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
