/// <summary>
/// Identifiers for text entries, from None through GetFreeLives; members number by position, so
/// inserting one renumbers every later identifier.
/// </summary>
public enum TextID
{
    None,
    Level,
    Play,
    LuckyOffer,
    Reduce,
    Reduce5,
    Scores,
    Share,
    Next,
    Invite,
    Login,
    Fail,
    Continue,
    Lives,
    Team,
    AskLives,
    Shop,
    BuyBooster,
    Rate,
    Rate_Info,
    Rate_Tks,
    Feedback,
    Daily,
    Daily_Pick,
    RemoveAds,
    Setting,

    Restore,
    Logout,

    //Clan
    Search,
    Create,
    Poppy,
    Join,
    GetFreeCoin,
    PlayFriend,

    SpecialOffer,
    Only,
    GetFreeLives
}
