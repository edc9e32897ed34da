/*
 * Keeps named pools of prefab copies so callers reuse objects instead of instantiating and
 * destroying them. A pool must be made with InitPool before GetObjectFromPool can use the same
 * name. Taking an object pops an idle copy, and the pool grows when none is left. Returning one
 * finds its pool through the copy's PoolObject, then deactivates it and puts it back under that
 * pool's root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// Pools of prefabs loaded by name with Resources.Load. Pooled copies carry a PoolObject naming
    /// their pool; idle ones wait inactive under this object.
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Instance; filled on first access.
        /// </summary>
        static ResourceManager mInstance;

        /// <summary>
        /// Keyed by the name passed to Resources.Load, which is also the pool name written onto
        /// every copy.
        /// </summary>
        Dictionary<string, Pool> poolDict = new Dictionary<string, Pool>();

        /// <summary>
        /// Created on first use when the scene has none.
        /// </summary>
        public static ResourceManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    // An instance already in the scene is used before a new one is made.
                    mInstance = FindObjectOfType(typeof(ResourceManager)) as ResourceManager;
                    if (mInstance == null)
                    {
                        GameObject go = new GameObject("ResourceManager");
                        mInstance = go.AddComponent<ResourceManager>();
                        // Only an object created here survives scene loads; one found in the scene
                        // keeps the scene's lifetime.
                        DontDestroyOnLoad(go);
                    }
                }
                return mInstance;
            }
        }

        /// <summary>
        /// A pool that already exists is kept as it is. An unknown prefab name is logged and makes no
        /// pool.
        /// </summary>
        public void InitPool(string prefabName, int size, PoolInflationType type = PoolInflationType.DOUBLE)
        {
            // A repeated call with another size or growth type changes nothing.
            if (poolDict.ContainsKey(prefabName))
            {
                return;
            }
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("[ResourceManager] Invalid prefab name for pooling: " + prefabName);
                return;
            }
            // The pool's root object is made a child of this manager.
            poolDict[prefabName] = new Pool(prefabName, prefab, transform, size, type);
        }

        /// <summary>
        /// Null when no pool has that name.
        /// </summary>
        public GameObject GetObjectFromPool(string poolName, bool autoActive = true)
        {
            Pool pool;
            if (!poolDict.TryGetValue(poolName, out pool))
            {
                Debug.LogError("[ResourceManager] Invalid pool name specified: " + poolName);
                return null;
            }
            // This may grow the pool, so it only returns null for an unknown name.
            return pool.NextAvailableObject(autoActive);
        }

        public void ReturnObjectToPool(GameObject go)
        {
            // The pool is found through the PoolObject's poolName, because every pooled copy is
            // renamed to that name anyway.
            PoolObject po = go.GetComponent<PoolObject>();
            Pool pool;
            if (po == null)
            {
                // An object that was never pooled is left as it is: still active and not
                // destroyed.
                Debug.LogWarning("[ResourceManager] Specified object is not a pooled instance: " + go.name);
            }
            else if (poolDict.TryGetValue(po.poolName, out pool))
            {
                pool.ReturnObjectToPool(po);
            }
            else
            {
                Debug.LogWarning("[ResourceManager] No pool available with name: " + po.poolName);
            }
        }

        /// <summary>
        /// When empty, the pool grows by one (INCREMENT) or by as many as it holds in all (DOUBLE).
        /// </summary>
        class Pool
        {
            /// <summary>
            /// Idle copies; the one returned last is handed out first.
            /// </summary>
            Stack<PoolObject> availableObjStack = new Stack<PoolObject>();
            GameObject prefab;
            Transform rootObj;
            PoolInflationType inflationType;
            string poolName;
            /// <summary>
            /// Copies handed out and not yet returned; DOUBLE growth is sized from it.
            /// </summary>
            int objectsInUse;

            public Pool(string poolName, GameObject prefab, Transform parent, int initialCount, PoolInflationType type)
            {
                this.poolName = poolName;
                this.prefab = prefab;
                inflationType = type;
                // For a prefab named "Cell" the root is "CellPool".
                rootObj = new GameObject(poolName + "Pool").transform;
                rootObj.SetParent(parent, false);
                // A size of zero or less still makes one copy.
                PopulatePool(Mathf.Max(initialCount, 1));
            }

            void PopulatePool(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    GameObject go = Object.Instantiate(prefab);
                    PoolObject po = go.GetComponent<PoolObject>();
                    if (po == null)
                    {
                        // Copies of a prefab without a PoolObject get one, so they can be returned
                        // later.
                        po = go.AddComponent<PoolObject>();
                    }
                    po.poolName = poolName;
                    AddObjectToPool(po);
                }
            }

            void AddObjectToPool(PoolObject po)
            {
                po.gameObject.SetActive(false);
                // Copies are renamed to the pool name, whatever name the prefab has.
                po.gameObject.name = poolName;
                // The isPooled flag marks the copy as idle and blocks a second return.
                po.isPooled = true;
                po.transform.SetParent(rootObj, false);
                availableObjStack.Push(po);
            }

            public GameObject NextAvailableObject(bool autoActive)
            {
                if (availableObjStack.Count == 0)
                {
                    // For example, with DOUBLE, 4 copies in use and none idle, 4 more are made,
                    // for 8 in all; INCREMENT makes 1.
                    PopulatePool(inflationType == PoolInflationType.INCREMENT ? 1 : Mathf.Max(objectsInUse, 1));
                }
                PoolObject po = availableObjStack.Pop();
                objectsInUse++;
                po.isPooled = false;
                // With autoActive false the copy stays inactive under the pool root, so the caller
                // can set it up first.
                if (autoActive)
                {
                    po.gameObject.SetActive(true);
                }
                return po.gameObject;
            }

            public void ReturnObjectToPool(PoolObject po)
            {
                // A second return is ignored, so objectsInUse is not lowered twice and the stack
                // never holds one copy twice.
                if (po.isPooled)
                {
                    Debug.LogWarning("[ResourceManager] " + po.gameObject.name + " is already in pool " + poolName);
                    return;
                }
                objectsInUse--;
                AddObjectToPool(po);
            }
        }
    }
}
