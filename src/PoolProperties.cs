/*
 * Tags a pooled object with its pool type and group index, which PoolManager uses to return it to
 * its group.
 */
using UnityEngine;

public class PoolProperties : MonoBehaviour
{
    public PoolType type;
    public int indexGroup;
    public Transform cacheTransform;

    public void Init(PoolType type, int index)
    {
        this.type = type;
        this.indexGroup = index;
        this.cacheTransform = this.transform;
    }
}
