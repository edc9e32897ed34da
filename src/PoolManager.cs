/*
 * Keeps reusable GameObjects for each pool type. At Awake, each configured PoolObject gets an
 * empty holder child and amount inactive copies of its prefab, listed in a GroupDeepPool.
 * SpawnByType takes the first idle object of a type and activates it, instantiating a new one when
 * that list is empty. Respawn deactivates an object and puts it back at the end of its list. Each
 * pooled object carries a PoolProperties whose indexGroup is its group's position in groupPools,
 * which lets Respawn find the group without searching by type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class PoolObject
{
    public string name;
    public PoolType type;
    public int amount;
    public GameObject prefab;
}

[Serializable]
public class GroupDeepPool
{
    public PoolType type;
    public Transform parent;
    public List<GameObject> pools = new List<GameObject>();
}

public class PoolManager : TSingleton<PoolManager>
{
    public PoolObject[] deepPools;
    public List<GroupDeepPool> groupPools = new List<GroupDeepPool>();

    /// <summary>
    /// Guards InitPool so that a second call, from Awake or from elsewhere, does not build the
    /// groups twice.
    /// </summary>
    private bool isLoaded = false;

    void Awake()
    {
        this.InitPool();
    }

    GameObject InitGameObject(string name, GameObject prefab, Transform parent)
    {
        GameObject gObject;
        // With no prefab an empty object is made; InitPool uses this for the group holders.
        if (null == prefab)
        {
            gObject = new GameObject();
            gObject.transform.SetParent(parent);
        }
        else
        {
            gObject = Instantiate(prefab, parent);
        }

        // Reset so each new object sits at its parent's origin at unit scale, whatever the prefab
        // had.
        gObject.transform.localPosition = Vector3.zero;
        gObject.transform.localScale = Vector3.one;
        gObject.name = name;

        return gObject;
    }

    GameObject InitGameObjectByType(PoolType type, Transform parent)
    {
        for (int i = 0; i < this.deepPools.Length; i++)
        {
            if (type == this.deepPools[i].type)
            {
                return this.InitGameObject(type.ToString(), this.deepPools[i].prefab, parent);
            }
        }
        return null;
    }

    public void InitPool()
    {
        if (this.isLoaded)
        {
            return;
        }
        this.isLoaded = true;

        GameObject group;
        int index = 0;
        for (int i = 0; i < this.deepPools.Length; i++)
        {
            PoolObject pool = this.deepPools[i];
            group = this.InitGameObject(pool.type.ToString(), null, this.transform);
            GroupDeepPool groupPool = new GroupDeepPool();
            groupPool.type = pool.type;
            groupPool.parent = group.transform;
            this.groupPools.Add(groupPool);
            // Index of the group just added; it is stored on each item so Respawn can go straight
            // to the group.
            index = this.groupPools.Count - 1;

            for (int j = 0; j < pool.amount; j++)
            {
                GameObject item = this.InitGameObject(pool.type.ToString() + "_" + j, pool.prefab, group.transform);
                groupPool.pools.Add(item);
                item.AddComponent<PoolProperties>().Init(pool.type, index);
                // Starts inactive, because an object in the list counts as idle.
                item.SetActive(false);
            }
        }
    }

    public GameObject SpawnByType(PoolType type)
    {
        GameObject spawnObj = null;

        for (int i = 0; i < this.groupPools.Count; i++)
        {
            if (type == this.groupPools[i].type)
            {
                List<GameObject> pools = this.groupPools[i].pools;
                // Objects are taken from the front and returned to the back, so idle objects are
                // reused oldest first.
                if (pools.Count > 0)
                {
                    spawnObj = pools[0];
                    pools.RemoveAt(0);
                    spawnObj.SetActive(true);
                }
                else
                {
                    // Grows the pool. The new object goes under the group holder, and it joins the
                    // list only when it comes back through Respawn. The result is null if
                    // deepPools has no entry for the type.
                    spawnObj = InitGameObjectByType(type, this.groupPools[i].parent);
                    if (null != spawnObj)
                    {
                        spawnObj.AddComponent<PoolProperties>().Init(type, i);
                        spawnObj.SetActive(true);
                    }
                }
            }
        }

        return spawnObj;
    }

    public void Respawn(PoolProperties pooled)
    {
        if (pooled == null)
        {
            ToolDebug.Log("Fail");
            return;
        }

        int index = pooled.indexGroup;
        // The Contains check ignores a second return of the same object, which would otherwise be
        // listed twice and handed to two callers.
        if (!this.groupPools[index].pools.Contains(pooled.gameObject))
        {
            this.groupPools[index].pools.Add(pooled.gameObject);
            pooled.gameObject.SetActive(false);
            // Reparented under the group holder, since a spawned object may have been moved
            // elsewhere while it was in use.
            pooled.cacheTransform.SetParent(this.groupPools[index].parent);
            pooled.cacheTransform.localPosition = Vector3.zero;
        }
    }
}
