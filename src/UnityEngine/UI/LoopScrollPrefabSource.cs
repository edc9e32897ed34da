/*
 * The first time a cell is requested, this creates a pool of poolSize instances of prefabName, and
 * each cell after that is taken from RENNOTIA.ResourceManager's pool.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [System.Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        private bool inited = false;
        public int poolSize = 5;

        public virtual GameObject GetObject()
        {
            if (!inited)
            {
                RENNOTIA.ResourceManager.Instance.InitPool(prefabName, poolSize, RENNOTIA.PoolInflationType.DOUBLE);
                inited = true;
            }
            return RENNOTIA.ResourceManager.Instance.GetObjectFromPool(prefabName, true);
        }
    }
}
