/*
 * Holds game-wide constants: key names, scoring, force, life and timing values. It also defines
 * the enums for the tile and collider kinds used in level data and a JSON record of purchase
 * history.
 */
using UnityEngine;

public class Configuare
{
    /// <summary>
    /// All members are const, so their values are fixed at compile time and can be used in switch
    /// cases and attribute arguments.
    /// </summary>
    public const string TAG_BALL = "Ball";
    public const int LAYER_BALL = 256;
    public const string TAG_BOXCOLLECT = "BoxCollect";
    public const int ScoreOneBall = 10;

    public const string Key_Coin = "Coins";
    public const string Key_Life = "Lives";
    public const string Key_Level = "OpenLevel";
    public const string Key_Stars = "player_stars";
    public const string Key_TimeLife = "LastTimeLife";

    public const int FirstBonusBooster = 3;
    public const string Key_BoosterBomb = "BoosterBomb";
    public const string Key_BoosterRow = "BoosterRow";
    public const string Key_BoosterColumn = "BoosterColumn";
    public const string Key_BoosterColor = "BoosterColor";
    public const string Key_LimitLife = "UnlimitLife";
    public const string Key_RemoveAds = "RemoveAds";
    public const string Key_FristAds = "FirstShowAds";
    public const string Key_StartTimeUnLimit = "Time_UnlimitLife";
    public const string Key_LastTimeUnLimit = "LastTime_UnlimitLife";
    public const int Time_UnlimitLife = 172800;

    /// <summary>
    /// Row_Ball through Color_Ball form the consecutive range 5 to 9.
    /// </summary>
    public const int Row_Ball = 5;
    public const int Colum_Ball = 6;
    public const int Package_Ball = 7;
    public const int Cross_Ball = 8;
    public const int Color_Ball = 9;
    public const string KeyPref_Scores = "PlayerScore";
    public const string KeyPref_Stars = "PlayerStar";
    public const string KeyPref_CountPlay = "CountPlayLevel";
    public const string Key_LuckyLevel = "LuckyLevel";
    public const string Key_OfferLucky = "offer_type_lucky";

    public const int LevelOpenRate = 8;
    public const int LevelOpenOffer = 30;
    public const string URL_Rate = "https://play.google.com/store/apps/details?id=com.example.ballgame";
    public const string URL_Rate_iOS = "https://itunes.apple.com/us/app/example-ball-game/id0000000000?ls=1&mt=8";

    //Fackbook Caching
    public const int timeCacheFacebook = 259200;

    public const float explosionForce = 1000f;
    public const float initForce = 4000f;
    public const float timeLife = 30 * 60f;
    public const int Max_Lives = 5;
    public const string Key_LastDaily = "LastTimeDaily";
    public const string Key_DailyCount = "CountDaily";

    public const string Key_GiftOpen = "LastGiftOpen";

    public const string Key_Rate = "Rated";

    public const string Key_UserCreated = "clan_user_created";
    public const string Key_ClanProfile = "clan_profile";
    public const string Key_LogFB = "login_facebook";
    public const int PlayTimesLucky = 7;

    //GA_IAP
    public const string HistoryIAP = "user_iap_history";
    public const int Level_CreateUser = 11;
    public const string Key_OfferTimer = "Time_Offer_Shop";
    public const string Key_OfferPack = "Offer_Pack";
    public const string Key_NotificationOff = "Notification_Off";
}

/// <summary>
/// Stored as TileMap.type; Unity serializes enum fields by their numeric value, so inserting or
/// reordering members changes which kind a saved tile loads as.
/// </summary>
public enum TileType
{
    Tile,
    Tile2,
    Border,
    Corner,
    Obstacle
}

/// <summary>
/// None is the default for a new TileCollider and is never produced by SnapCollider; LoadCollider
/// creates an object with no collider for it.
/// </summary>
public enum ColliderType
{
    None,
    Box,
    CapsuleH,
    CapsuleV,
    Circle
}

//Json
[System.Serializable]
public class UserIAPHistory
{
    /// <summary>
    /// Held as a string; the totals and count start at 0 for a new record.
    /// </summary>
    public string lastDate;
    public float maxCost = 0;
    public float totalCost = 0;
    public int count = 0;
    public int totalCoins = 0;
}
