using UnityEngine;

/// <summary>
/// Ball and box art. The per-colour arrays are indexed by ball colour and need at least six
/// entries, since a random colour is picked from 0 to 5; the Ice and Flower arrays are indexed by
/// strength - 1.
/// </summary>
[System.Serializable]
public class DataSprites
{
    public Sprite[] spr_Boxs;
    public Sprite[] spr_BotBoxs;
    public Sprite[] spr_Row_Balls;
    public Sprite[] spr_Column_Balls;
    public Sprite[] spr_Packs_Balls;
    public Sprite[] spr_Color_Balls;
    public Sprite[] spr_IceBalls;
    public Sprite[] spr_BombBalls;
    public Sprite[] spr_Balls;
    public Sprite[] spr_BirdBalls;
    public Sprite[] spr_Flowers;
    public Sprite[] spr_ColorBall;
    public Sprite spr_LockBall;
    public Sprite spr_PackageBalls;
    public Sprite spr_RowBall;
    public Sprite spr_ColumnBall;
    public Sprite spr_Thriving;
}
