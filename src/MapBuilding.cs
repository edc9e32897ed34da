using UnityEngine;

/// <summary>
/// A building on the stage map. Level 0 is the empty plot; level j shows levelBuild[j].img and cost
/// levelBuild[j].price stars to reach, so the last entry is the top level.
/// </summary>
public class MapBuilding : MonoBehaviour
{
    public SpriteRenderer img;
    public AnimScalePop anim;

    private BuildingObject data;
    private int level;

    public void Load(BuildingObject data, int level)
    {
        this.data = data;
        this.level = level;
        gameObject.name = data.name;
        transform.localPosition = data.position;
        SetImage();
    }

    public string GetId()
    {
        return data.id;
    }

    public bool IsMaxLevel()
    {
        return level >= data.levelBuild.Length - 1;
    }

    /// <summary>
    /// Stars for the next level; callers ask only below the top level.
    /// </summary>
    public int GetPriceUpgade()
    {
        return data.levelBuild[level + 1].price;
    }

    public void Upgrade()
    {
        level++;
        SetImage();
        PlayEffect();
    }

    public void PlayEffect()
    {
        if (anim != null)
            anim.Play();
    }

    public void SetLayer(string layer, int order)
    {
        img.sortingLayerName = layer;
        img.sortingOrder = order;
    }

    void SetImage()
    {
        img.sprite = data.levelBuild[level].img;
    }

    public void OnMouseUpAsButton()
    {
        if (GUIManager.IsTouchUI())
            return;

        if (TSingleton<GameManager>.Instance.gameState == GameState.Map)
        {
            TSingleton<MapBuilderController>.Instance.SelectBuilding(this);
        }
    }
}
