/*
 * Cycles an Image through spr_Anims, showing the next frame each time speed seconds of scaled time
 * pass while isPlay is set. Play resumes from the current frame index, and SetSprite shows a fixed
 * sprite and stops the cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationSprite : MonoBehaviour
{
    public RectTransform rect;
    public Sprite[] spr_Anims;
    public Image img;
    public float speed;
    public bool isPlay;
    private float countTime;
    private int index;

    void Start()
    {

    }

    void Update()
    {
        if (isPlay)
            DoAnimation();
    }

    private void DoAnimation()
    {
        countTime += Time.deltaTime;
        if (countTime >= speed)
        {
            // The index wraps before the read, so after the last frame the next shown is frame 0.
            if (index >= spr_Anims.Length)
                index = 0;

            img.sprite = spr_Anims[index++];
            // Leftover time past speed is dropped rather than carried into the next frame.
            countTime = 0;
        }
    }

    public void Play()
    {
        gameObject.SetActive(true);
        isPlay = true;
        countTime = 0;
    }

    public void SetSprite(Sprite sp)
    {
        img.sprite = sp;
        isPlay = false;
    }
}
