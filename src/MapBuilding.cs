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
        this.level = Mathf.Clamp(level, 0, Mathf.Max(data.levelBuild.Length - 1, 0));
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
    /// Stars for the next level; 0 once at the top level.
    /// </summary>
    public int GetPriceUpgade()
    {
        if (IsMaxLevel())
            return 0;
        return data.levelBuild[level + 1].price;
    }

    public void Upgrade()
    {
        if (IsMaxLevel())
            return;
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
        if (level < data.levelBuild.Length)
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
