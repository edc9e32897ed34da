/*
 * Marker component holding the owning pool's name and whether the object is currently pooled.
 */
using UnityEngine;

namespace RENNOTIA
{
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class PoolObject : MonoBehaviour
    {
        public string poolName;
        public bool isPooled;
    }
}
