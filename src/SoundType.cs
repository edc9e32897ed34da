/// <summary>
/// Audio categories BGM and Effect, plus sound identifiers mostly grouped by UI_ and EF_ prefix.
/// </summary>
public enum TypeAudio
{
    BGM, Effect
}
public enum SoundType
{
    /// <summary>
    /// UI
    /// </summary>
    UI_Click,
    UI_Popup,
    UI_Lose,
    UI_Win,
    UI_Star1,
    UI_Star2,
    UI_Star3,
    UI_AddCoin,
    UI_PayCoin,
    UI_Completed,
    UI_Wrong,

   /// <summary>
   /// EF
   /// </summary>
   EF_Tap,
    EF_Explosion,
    EF_Bird,
    EF_Bomb,
    EF_BombTick,
    EF_BoxItem,
    EF_Bubble,
    EF_Diamond,
    EF_Flower,
    EF_Rocket,
    EF_Block,

   EF_BonusItem,
    EF_SingleBooster,
    EF_CrossBooster,
    EF_ColorBooster,
    EF_MultiColor,

    EF_Yuppie,
    EF_Yeah,
    EF_Uhoh,
    EF_Slice,
    EF_BreakBlock,

    EF_FishBubble,
    

    UI_SpinWheel,

    EF_Building,
    EF_StageCompleted,

    UI_Gift,

    /// <summary>
    /// Values follow declaration order, so new members belong after this one to keep serialized
    /// Sound and SoundPlayed values stable.
    /// </summary>
    EF_ItemDrop
}
