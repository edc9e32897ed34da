/*
 * Restarts a sale badge's animations each time it is enabled. The scale animation plays at once,
 * and each rotation loop gets a random period of 0.5 to 0.7 and a swing of 6 to 8, then all start
 * together 0.3 seconds later.
 */
using UnityEngine;

public class SaleTag : MonoBehaviour
{
    public AnimationScale animScale;
    public AnimationRotateLoop[] animRotates;
    void OnEnable()
    {
        for(int i = 0; i < animRotates.Length; i++)
        {
            animRotates[i].time = Random.Range(0.5f, 0.7f);
            animRotates[i].range = Random.Range(6, 8f);
            animRotates[i].isLoop = true;
            animRotates[i].isPlayOnWake = false;
            animRotates[i].Reset();
        }
        animScale.Play();
        CancelInvoke();
        Invoke("RotateTag", 0.3f);
    }
    void Start()
    {
      
    }
    void RotateTag()
    {
        for (int i = 0; i < animRotates.Length; i++)
        {
            animRotates[i].Play();
        }
    }
}
