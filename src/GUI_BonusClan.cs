/*
 * Shows a floating reward popup: Play grants the item at once, then the icon and "+value" label
 * rise by deltaY in world space over time seconds. Once the rise ends the object deactivates
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_BonusClan : MonoBehaviour
{
    public Image img;
    public Text score;
    public float deltaY;
    public float time;
    private Vector3 target;
    private Vector3 first;
    private float countTime;
    private bool isUp;

    void Start()
    {

    }

    void Update()
    {
        if (!isUp)
            return;

        countTime += Time.deltaTime / time;
        transform.position = Vector3.Lerp(first, target, countTime);

        if(countTime >= 1)
        {
            countTime = 0;
            isUp = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The reward is added and the profile updated here, before any animation runs, so hiding the
    /// popup early does not cancel it.
    /// </summary>
    public void Play(Vector3 position,ProductIAPType type, int value)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Gift);

        img.sprite = TSingleton<DataManager>.Instance.GetSpriteItemIAP(type);
        score.text = "+" + value;

        TSingleton<GameManager>.Instance.AddProduct(type, value);
        TSingleton<GOWController>.Instance.UpdateProfile(TSingleton<GameManager>.Instance.player);

        transform.position = position;
        first = position;

        // Only the y coordinate changes; with deltaY 50 the popup rises from y to y+50.
        target = position;
        target.y += deltaY;
        countTime = 0;
        gameObject.SetActive(true);
        isUp = true;
    }
}
