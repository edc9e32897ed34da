/*
 * Holds the player's progress and purchases and mirrors each change into PlayerPrefs. LoadData
 * runs once, on Start or on the first call of a builder getter. It fills the player, the per-level
 * score and star lists, the lucky-offer window, the purchase history and the building state from
 * stored keys. Afterwards each mutator changes the field in memory and writes the matching key at
 * once, keeping memory and storage in step. Purchases flow through the AddProduct overloads into
 * coins, boosters, lives and the lucky window. Purchase costs feed the history that GetTypeUser
 * uses to classify the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : TSingleton<GameManager>
{

    public GameState gameState;

    public PlayerProperty player;

    public string user_id;

    public bool loginFB;

    /// <summary>
    /// Set at the end of LoadData so later calls return at once. The builder getters call LoadData,
    /// so they work even when called before Start.
    /// </summary>
    bool isLoaded;
    #region LEVEL

    /// <summary>
    /// Index i holds level i + 1, while the PlayerPrefs keys are 1-based, so "PlayerScore1" is
    /// index 0. A score above 0 marks a level as won.
    /// </summary>
    public List<int> playerScores;
    public List<int> playerStars;
    public int levelPlayed;

    /// <summary>
    /// Together these form a lucky window of amountLucky levels starting at lucklyLevel; see
    /// IsLuckyLevel.
    /// </summary>
    public int lucklyLevel;
    public int amountLucky;

    /// <summary>
    /// Purchase history, stored as JSON under "user_iap_history" and rewritten after each change.
    /// </summary>
    UserIAPHistory userIAP;

    #endregion

    #region Booster IAP
    /// <summary>
    /// The four product types that count as boosters. RandomBooster picks uniformly among them, and
    /// IsBooster tests membership.
    /// </summary>
    static ProductIAPType[] boosterIAPs = { ProductIAPType.Bomb,
                                            ProductIAPType.Column,
                                            ProductIAPType.Row,
                                            ProductIAPType.Color
                                          };

    public static ProductIAPType RandomBooster()
    {
        return boosterIAPs[Random.Range(0, boosterIAPs.Length)];
    }

    public static bool IsBooster(ProductIAPType type)
    {
        return System.Array.IndexOf(boosterIAPs, type) >= 0;
    }
    #endregion

    #region Level

    public int MaxLevel;
    public bool isMasterUser;
    public int level;

    #endregion

    [HideInInspector]
    public string advertisingId;

    public static bool isWin;
    public static bool isQuit;

    /// <summary>
    /// Data loads before anything else. The advertising ID is stored in advertisingId only when the
    /// request's callback runs.
    /// </summary>
    void Start()
    {
        LoadData();
        GetAdvertisingId();
    }

    void GetAdvertisingId()
    {
        Application.RequestAdvertisingIdentifierAsync(
            (string advertisingId, bool trackingEnabled, string error) =>
            {
                // The callback parameter shadows the field, so the this qualifier is needed to
                // assign the field.
                this.advertisingId = advertisingId;
            });
    }

    public void LoadData()
    {
        if (isLoaded)
        {
            return;
        }

        // Master users get their storage overwritten before LoadPlayer reads it, so the seeded
        // values become the loaded ones. Every level up to level gets score 1 and 3 stars. With
        // level 5, the open level is stored as 5; because PlayerScore5 is then above 0, LoadPlayer
        // advances it to 6 when MaxLevel allows.
        if (isMasterUser)
        {
            PlayerPrefs.SetInt("Coins", 10000);
            PlayerPrefs.SetInt("player_stars", 1000);
            PlayerPrefs.SetInt("Lives", Configuare.Max_Lives);
            PlayerPrefs.SetInt("OpenLevel", level);
            for (int i = 1; i <= level; i++)
            {
                PlayerPrefs.SetInt("PlayerScore" + i, 1);
                PlayerPrefs.SetInt("PlayerStar" + i, 3);
            }
        }

        LoadPlayer();
        LoadBuilder();
        isLoaded = true;
    }

    void LoadPlayer()
    {
        // Missing keys fall back to defaults: no coins or stars, full lives, level 1 open, and
        // FirstBonusBooster of each booster.
        player.coins = PlayerPrefs.GetInt("Coins", 0);
        player.life = PlayerPrefs.GetInt("Lives", Configuare.Max_Lives);
        player.openLevel = PlayerPrefs.GetInt("OpenLevel", 1);
        player.stars = PlayerPrefs.GetInt("player_stars", 0);

        player.boosterBomb = PlayerPrefs.GetInt("BoosterBomb", Configuare.FirstBonusBooster);
        player.boosterColor = PlayerPrefs.GetInt("BoosterColor", Configuare.FirstBonusBooster);
        player.boosterColumn = PlayerPrefs.GetInt("BoosterColumn", Configuare.FirstBonusBooster);
        player.boosterRow = PlayerPrefs.GetInt("BoosterRow", Configuare.FirstBonusBooster);

        //Check Current Level is Won, Set OpenLevel = Current + 1
        if (PlayerPrefs.GetInt("PlayerScore" + player.openLevel, 0) > 0 && player.openLevel < MaxLevel)
        {
            // If the stored open level already has a score, it was won, so the next level opens,
            // but never past MaxLevel. Example: OpenLevel 7 with PlayerScore7 = 1200 and MaxLevel
            // 100 gives openLevel 8.
            player.openLevel++;
            PlayerPrefs.SetInt("OpenLevel", player.openLevel);
        }

        playerScores = new List<int>();
        playerStars = new List<int>();

        // The lists are rebuilt from storage with one entry per opened level, so their Count
        // starts equal to openLevel.
        for (int i = 1; i <= player.openLevel; i++)
        {
            playerScores.Add(PlayerPrefs.GetInt("PlayerScore" + i, 0));
            playerStars.Add(PlayerPrefs.GetInt("PlayerStar" + i, 0));
        }

        user_id = PlayerPrefs.GetString("clan_profile", string.Empty);

        lucklyLevel = PlayerPrefs.GetInt("LuckyLevel", 0);
        amountLucky = PlayerPrefs.GetInt("offer_type_lucky", 0);

        string historyJson = PlayerPrefs.GetString("user_iap_history", string.Empty);
        // With no stored history a zeroed record is created; otherwise JsonUtility restores the
        // saved one.
        if (string.Empty.Equals(historyJson))
        {
            userIAP = new UserIAPHistory();
            userIAP.count = 0;
            userIAP.totalCost = 0;
            userIAP.maxCost = 0;
            userIAP.lastDate = string.Empty;

            userIAP.totalCoins = 0;
        }
        else
        {
            userIAP = JsonUtility.FromJson<UserIAPHistory>(historyJson);
        }
    }
    public void SetState(GameState state)
    {
        gameState = state;
    }

    public void SetLife(int number)
    {
        player.life = number;
        PlayerPrefs.SetInt("Lives", number);
    }

    /// <summary>
    /// Refuses any change that would take stars below zero, returning false and leaving storage
    /// untouched. A negative value within the balance spends stars.
    /// </summary>
    public bool AddStars(int value)
    {
        if (player.stars + value < 0)
        {
            return false;
        }
        player.stars += value;
        PlayerPrefs.SetInt("player_stars", player.stars);
        return true;
    }

    public bool CompareCoin(int number)
    {
        return player.coins >= number;
    }

    /// <summary>
    /// Spending (a negative number) is refused if the balance is too small. With 30 coins, -50
    /// calls CompareCoin(50), which is false, so nothing changes. Positive amounts are always
    /// added.
    /// </summary>
    public bool AddCoin(int number)
    {
        if (number < 0 && !CompareCoin(-number))
        {
            return false;
        }
        player.coins += number;
        PlayerPrefs.SetInt("Coins", player.coins);

        if (number < 0)
        {
            // number is an int, so this resolves to the int overload of SaveHistoryIAP, which adds
            // to totalCoins. Spent coins therefore accumulate as a negative total, and count and
            // maxCost are untouched.
            SaveHistoryIAP(number);
        }
        return true;
    }

    void SetLuckyLevel(int level, int amount)
    {
        lucklyLevel = level;
        amountLucky = amount;

        PlayerPrefs.SetInt("LuckyLevel", level);
        PlayerPrefs.SetInt("offer_type_lucky", amount);
    }

    /// <summary>
    /// The window is half-open: lucklyLevel 10 with amountLucky 3 covers levels 10, 11 and 12 but
    /// not 13. An amount of 0 covers no level.
    /// </summary>
    public bool IsLuckyLevel(int level)
    {
        return level >= lucklyLevel && level < lucklyLevel + amountLucky;
    }

    /// <summary>
    /// The offer applies only on the player's current open level, and only after that level has
    /// been played PlayTimesLucky times as counted by CountPlayLevel.
    /// </summary>
    public bool IsOfferLucky(int level)
    {
        return GetCountPlay(level) >= Configuare.PlayTimesLucky && player.openLevel == level;
    }

    public void CountPlayLevel(int level)
    {
        PlayerPrefs.SetInt("CountPlayLevel" + level, GetCountPlay(level) + 1);
    }

    int GetCountPlay(int level)
    {
        return PlayerPrefs.GetInt("CountPlayLevel" + level, 0);
    }

    /// <summary>
    /// Only raises the open level. A lower or equal value is ignored, and a value above MaxLevel is
    /// cut to MaxLevel.
    /// </summary>
    void OpenLevel(int newlevel)
    {
        if (newlevel <= player.openLevel)
        {
            return;
        }

        if (newlevel > MaxLevel)
        {
            newlevel = MaxLevel;
        }

        player.openLevel = newlevel;
        PlayerPrefs.SetInt("OpenLevel", newlevel);
    }

    /// <summary>
    /// index is 0-based. When it lies beyond the list, every missing slot up to it gets the same
    /// score and is stored: with Count 3 and index 5, slots 3, 4 and 5 get score and keys
    /// PlayerScore4 to PlayerScore6 are written. Inside the list, only a higher score replaces the
    /// old one. SetStar follows the same rules.
    /// </summary>
    void SetScore(int index, int score)
    {
        if (index >= playerScores.Count)
        {
            for (int i = playerScores.Count; i <= index; i++)
            {
                playerScores.Add(score);
                PlayerPrefs.SetInt("PlayerScore" + (i + 1), score);
            }
        }
        else if (score > playerScores[index])
        {
            playerScores[index] = score;
            PlayerPrefs.SetInt("PlayerScore" + (index + 1), score);
        }
    }

    void SetStar(int index, int star)
    {
        if (index >= playerStars.Count)
        {
            for (int i = playerStars.Count; i <= index; i++)
            {
                playerStars.Add(star);
                PlayerPrefs.SetInt("PlayerStar" + (i + 1), star);
            }
        }
        else if (star > playerStars[index])
        {
            playerStars[index] = star;
            PlayerPrefs.SetInt("PlayerStar" + (index + 1), star);
        }
    }

    /// <summary>
    /// Pads the list with zeros up to index without writing storage, so GetLevelScores can read
    /// levels the list does not yet cover. A padded slot returns 0.
    /// </summary>
    int GetScore(int index)
    {
        if (index >= playerScores.Count)
        {
            for (int i = playerScores.Count; i <= index; i++)
            {
                playerScores.Add(0);
            }
            return 0;
        }
        return playerScores[index];
    }

    int GetStar(int index)
    {
        if (index >= playerStars.Count)
        {
            for (int i = playerStars.Count; i <= index; i++)
            {
                playerStars.Add(0);
            }
            return 0;
        }
        return playerStars[index];
    }

    /// <summary>
    /// Adds value to the chosen booster and floors the result at 0, so spending more than is owned
    /// leaves 0 instead of a negative count. Unlisted types change nothing.
    /// </summary>
    public void UpdateBooster(BoosterType type, int value)
    {
        switch (type)
        {
            case BoosterType.Bomb:
                player.boosterBomb += value;
                if (player.boosterBomb < 0)
                {
                    player.boosterBomb = 0;
                }
                PlayerPrefs.SetInt("BoosterBomb", player.boosterBomb);
                break;
            case BoosterType.Column:
                player.boosterColumn += value;
                if (player.boosterColumn < 0)
                {
                    player.boosterColumn = 0;
                }
                PlayerPrefs.SetInt("BoosterColumn", player.boosterColumn);
                break;
            case BoosterType.Row:
                player.boosterRow += value;
                if (player.boosterRow < 0)
                {
                    player.boosterRow = 0;
                }
                PlayerPrefs.SetInt("BoosterRow", player.boosterRow);
                break;
            case BoosterType.Color:
                player.boosterColor += value;
                if (player.boosterColor < 0)
                {
                    player.boosterColor = 0;
                }
                PlayerPrefs.SetInt("BoosterColor", player.boosterColor);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Set Score For Level
    /// Open Next Level
    /// </summary>
    public void SetScoreLevel(int level, int score, int stars)
    {
        // stars is added to the total on every call, whatever the level's previous best, while
        // SetStar below keeps only the best per level. level is 1-based here: finishing level 4
        // opens level 5 and writes index 3.
        AddStars(stars);
        OpenLevel(level + 1);
        SetScore(level - 1, score);
        SetStar(level - 1, stars);
        // The clan score request is made only after the local lists and storage are updated.
        TSingleton<GUI_ClanManager>.Instance.Request_SetScores();
    }

    public int GetStarByLevel(int number)
    {
        return GetStar(number - 1);
    }

    /// <summary>
    /// value is the amount granted. Coin goes through AddCoin, so a negative coin value larger than
    /// the balance is dropped. UnlimitLife with a value of 0 or less does nothing. Lucky starts the
    /// lucky window at the current open level and spans value levels.
    /// </summary>
    public void AddProduct(ProductIAPType type, int value)
    {
        switch (type)
        {
            case ProductIAPType.Coin:
                AddCoin(value);
                TSingleton<GUIManager>.Instance.mapScene.UpdateCoin();
                break;
            case ProductIAPType.Bomb:
                UpdateBooster(BoosterType.Bomb, value);
                break;
            case ProductIAPType.Column:
                {
                    UpdateBooster(BoosterType.Column, value);
                    break;
                }
            case ProductIAPType.Row:
                {
                    UpdateBooster(BoosterType.Row, value);
                    break;
                }
            case ProductIAPType.Color:
                    UpdateBooster(BoosterType.Color, value);
                break;
            case ProductIAPType.UnlimitLife:
                {
                    if (value > 0)
                    {
                        PlayerPrefs.SetInt("UnlimitLife", 1);
                        player.isUnlimitLife = true;
                        TSingleton<GUIManager>.Instance.mapScene.life.AddTimeLimit(value);
                    }
                    break;
                }
            case ProductIAPType.Life:
                TSingleton<GUIManager>.Instance.mapScene.life.AddLife(value);
                break;
            case ProductIAPType.Lucky:
                SetLuckyLevel(player.openLevel, value);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Applies every product first, then updates the profile once after the whole list.
    /// </summary>
    public void AddProduct(ProductDetail[] products)
    {
        for (int i = 0; i < products.Length; i++)
        {
            AddProduct(products[i].type, products[i].value);
        }
        TSingleton<GOWController>.Instance.UpdateProfile(player);
    }

    /// <summary>
    /// The listed package types also trigger AdsManager.Remove before their contents are granted.
    /// The cost is then recorded in the purchase history.
    /// </summary>
    public void AddProduct(PriceProduct product)
    {
        //Remove Ads
        if (product.type == IAPType.PK_RemoveAds
            ||product.type == IAPType.PK_Starter
            || product.type == IAPType.PK_Adventure
            || product.type == IAPType.PK_Premium
            || product.type == IAPType.PK_Boss
            || product.type == IAPType.PK_Event
            || product.type == IAPType.PK_King
            || product.type == IAPType.PK_VIP)
        {
            TSingleton<AdsManager>.Instance.Remove();
        }
        AddProduct(product.products);
        SaveHistoryIAP(product.cost);
    }

    /// <summary>
    /// Unlimited life overrides the life counter.
    /// </summary>
    public bool IsHasLife()
    {
        if (player.isUnlimitLife)
        {
            return true;
        }
        return player.life >= 1;
    }

    /// <summary>
    /// Builds one entry per opened level, numbered from 1. GetStar and GetScore pad the lists if
    /// they are shorter than openLevel.
    /// </summary>
    public LevelScoreObject[] GetLevelScores()
    {
        LevelScoreObject[] listLevelScores = new LevelScoreObject[player.openLevel];
        for (int i = 0; i < player.openLevel; i++)
        {
            listLevelScores[i] = new LevelScoreObject(i + 1, GetStar(i), GetScore(i));
        }
        return listLevelScores;
    }

    /// <summary>
    /// A list of n scores opens level n + 1, capped at MaxLevel and never lowering the current
    /// level. Each level keeps the higher of the local and incoming star and score values. user is
    /// read even when listScore is null, so it must not be null.
    /// </summary>
    public void SyncData(LevelScoreObject[] listScore, TeamUserObject user)
    {
        if (listScore != null)
        {
            OpenLevel(listScore.Length + 1);
            for (int i = 0; i < listScore.Length; i++)
            {
                SetStar(i, listScore[i].star);
                SetScore(i, listScore[i].score);
            }
        }
        SetUserId(user.id);
    }

    public void SetUserId(string id)
    {
        user_id = id;
        PlayerPrefs.SetString("clan_profile", id);
    }

    public void SaveLocalScores()
    {
        LevelScoreObject[] scores = GetLevelScores();
        PlayerPrefs.SetString("LocalData", JsonHelper.ToJson(scores));
    }

    /// <summary>
    /// Reads the JSON written by SaveLocalScores. With nothing stored, an empty array is synced,
    /// which adds no scores or stars and sets the user id.
    /// </summary>
    public void LoadLocalData(TeamUserObject user)
    {

        string localData = PlayerPrefs.GetString("LocalData", string.Empty);
        LevelScoreObject[] scores;
        if (string.Empty.Equals(localData))
        {
            scores = new LevelScoreObject[0];
        }
        else
        {
            scores = JsonHelper.FromJson<LevelScoreObject>(localData);
        }
        SyncData(scores, user);
    }

    #region Player Task Event

    /// <summary>
    /// The gift sound plays on every call, but the 50-coin bonus is paid only once, guarded by the
    /// stored "First_LoginFB" flag.
    /// </summary>
    public void BonusFirstLoginFB()
    {
        loginFB = true;
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Gift);

        if (PlayerPrefs.GetInt("First_LoginFB", 0) <= 0)
        {
            PlayerPrefs.SetInt("First_LoginFB", 1);
            BonusCoin(50);
        }
    }

    /// <summary>
    /// Uses the same one-time guard as the login bonus, with its own flag.
    /// </summary>
    public void BonusFirstJoinTeam()
    {
        if (PlayerPrefs.GetInt("First_JoinTeam", 0) <= 0)
        {
            PlayerPrefs.SetInt("First_JoinTeam", 1);
            BonusCoin(50);
        }
    }

    public void BonusCoin(int value)
    {
        AddCoin(value);
        TSingleton<GUIManager>.Instance.mapScene.UpdateCoin();
    }
    #endregion

    #region Analitic

    /// <summary>
    /// Records a purchase: count and totalCost grow, maxCost keeps the largest single cost, and
    /// lastDate holds the local time as text.
    /// </summary>
    public void SaveHistoryIAP(float cost)
    {
        userIAP.count++;
        userIAP.totalCost += cost;
        if (cost > userIAP.maxCost)
        {
            userIAP.maxCost = cost;
        }
        userIAP.lastDate = System.DateTime.Now.ToString();
        PlayerPrefs.SetString("user_iap_history", JsonUtility.ToJson(userIAP));
    }

    /// <summary>
    /// The order is fixed: coins, then the bomb, column, row and color boosters.
    /// </summary>
    public string[] GetAnalyticPlayerData()
    {
        string[] data = new string[5];
        data[0] = player.coins + "";
        data[1] = player.boosterBomb + "";
        data[2] = player.boosterColumn + "";
        data[3] = player.boosterRow + "";
        data[4] = player.boosterColor + "";
        return data;
    }

    void SaveHistoryIAP(int coins)
    {
        userIAP.totalCoins += coins;
        PlayerPrefs.SetString("user_iap_history", JsonUtility.ToJson(userIAP));
    }
    #endregion

    /// <summary>
    /// Classifies the player by purchase history. Any single purchase of 19 or more makes a Vip.
    /// Otherwise a purchase of 4 or more, or at least two purchases, makes a Buyer. Example: two
    /// purchases of 1 give count 2 and therefore Buyer.
    /// </summary>
    public UserType GetTypeUser()
    {
        if (userIAP.maxCost >= 19)
            return UserType.Vip;
        else if (userIAP.maxCost >= 4 || userIAP.count >= 2)
            return UserType.Buyer;
        else
            return UserType.Starter;
    }
    public float GetMaxIAPCost()
    {
        return userIAP.maxCost;
    }

    #region BUILDER

    const string Key_PlayerBuilder = "player_level_builder";

    public PlayerBuilding playerBuildings;

    /// <summary>
    /// With nothing stored, building starts at chapter 1 with no buildings.
    /// </summary>
    void LoadBuilder()
    {
        string json = PlayerPrefs.GetString(Key_PlayerBuilder, string.Empty);
        if (string.Empty.Equals(json))
        {
            playerBuildings = new PlayerBuilding();
            playerBuildings.chapter = 1;
            playerBuildings.levelBuilders = new List<PlayerLevelBuilder>();
        }
        else
        {
            playerBuildings = JsonUtility.FromJson<PlayerBuilding>(json);
        }
    }

    public PlayerBuilding GetPlayerBuilding()
    {
        LoadData();
        return playerBuildings;
    }

    /// <summary>
    /// The event is logged before the change. An existing id goes up one level and a new id is
    /// added at level 1. In both cases price is added to the chapter's star total before saving.
    /// </summary>
    public void UpdatePlayerBuilding(string id, int price)
    {
        TSingleton<AnalyticController>.Instance.LogEvent_Build(playerBuildings.chapter,
                                                                player.openLevel,
                                                                player.stars);

        PlayerLevelBuilder plb;
        for (int i = 0; i < playerBuildings.levelBuilders.Count; i++)
        {
            plb = playerBuildings.levelBuilders[i];
            if (id.Equals(plb.id))
            {
                plb.level++;
                playerBuildings.stars += price;
                SaveBuilding();
                return;
            }
        }
        plb = new PlayerLevelBuilder();
        plb.id = id;
        plb.level = 1;
        playerBuildings.levelBuilders.Add(plb);
        playerBuildings.stars += price;
        SaveBuilding();
    }

    void SaveBuilding()
    {
        PlayerPrefs.SetString(Key_PlayerBuilder, JsonUtility.ToJson(playerBuildings));
    }

    /// <summary>
    /// True only while still in chapter 1 with no price yet added to the star total.
    /// </summary>
    public bool IsNotBuild()
    {
        LoadData();
        return playerBuildings.chapter <= 1 && playerBuildings.stars <= 0;
    }

    public int GetPlayerStars()
    {
        LoadData();
        return playerBuildings.stars;
    }

    /// <summary>
    /// Starts a new chapter by resetting the star total and removing all buildings, then saves.
    /// </summary>
    public void UnlockNextChapter()
    {
        playerBuildings.chapter++;
        playerBuildings.stars = 0;
        playerBuildings.levelBuilders.Clear();
        SaveBuilding();
    }
    #endregion

    /// <summary>
    /// Logs only when the app goes into pause, not when it resumes. Any state not listed logs the
    /// map-selection event.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) {
            switch (gameState)
            {
                case GameState.Menu:
                    TSingleton<AnalyticController>.Instance.LogEvent("ExitGame_Menu");
                    break;
                case GameState.Play:
                case GameState.Pause:
                case GameState.Lose:
                case GameState.Win:
                    TSingleton<AnalyticController>.Instance.LogEvent("ExitGame_MainGame");
                    break;
                default:
                    TSingleton<AnalyticController>.Instance.LogEvent("ExitGame_MapSelection");
                    break;
            }
        }
    }
}
