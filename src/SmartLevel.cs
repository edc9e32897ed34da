/*
 * Adjusts level difficulty from the player's recent results, kept in a LevelResult that is saved
 * as JSON in PlayerPrefs. SetResultLevel records each finished attempt and PayCoin adds coins
 * paid, and both save at once. OnSmartLevel reads that record and returns the level in one of
 * three forms. After an easy streak it returns a harder level. After many plays, once enough coins
 * have been paid, it returns an easier level. Otherwise it returns the level unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelResult
{
    public int levelNumber;
    public int moves_exist;
    public int count_play;
    public int count_easy;
    public int coin;
}

public class SmartLevel : TSingleton<SmartLevel>
{
    const string Key_SmartLevel = "ResultSmartLevel";
    public LevelResult result;
    /// <summary>
    /// Multiplier for the easier-level changes; it is private and stays 1 in this class.
    /// </summary>
    private int countIncreaseEasy = 1;

    void Start()
    {
        if (PlayerPrefs.HasKey(Key_SmartLevel))
        {
            this.result = JsonUtility.FromJson<LevelResult>(PlayerPrefs.GetString(Key_SmartLevel));
        }
    }

    /// <summary>
    /// Records a level's end: a play of it (another level starts the plays and coins afresh) and,
    /// when no target is left, the easy streak from the moves left.
    /// </summary>
    public void SetResultLevel(int levelNumber, LevelHard level, int moves, int target)
    {
        // A new level number restarts the play count and coins but keeps count_easy, so an easy
        // streak carries across levels.
        if (this.result.levelNumber != levelNumber)
        {
            this.result.levelNumber = levelNumber;
            this.result.count_play = 0;
            this.result.coin = 0;
        }
        this.result.count_play++;
        this.result.moves_exist = moves;
        if (target == 0)
        {
            CheckLevelWithUser(level, moves);
        }
        PlayerPrefs.SetString(Key_SmartLevel, JsonUtility.ToJson(this.result));
    }

    public void PayCoin(int coin)
    {
        this.result.coin += coin;
        PlayerPrefs.SetString(Key_SmartLevel, JsonUtility.ToJson(this.result));
    }

    bool IsBadLevel()
    {
        // Ten or more plays of the same level count as struggling.
        if (this.result.count_play >= 10)
        {
            return true;
        }
        return false;
    }

    bool IsEasyLevel()
    {
        if (this.result.count_easy >= 3)
        {
            return true;
        }
        return false;
    }

    void CheckLevelWithUser(LevelHard type, int moves)
    {
        int moveMin = 0;
        switch (type)
        {
            case LevelHard.Easy:
                moveMin = 10;
                break;
            case LevelHard.Normal:
                moveMin = 6;
                break;
            case LevelHard.Hard:
                moveMin = 3;
                break;
        }

        // The easy streak grows when more moves are left than the difficulty's threshold. A Normal
        // level won with 7 moves left adds one, while 6 resets the streak to 0. A difficulty not
        // listed above uses a threshold of 0.
        if (moves > moveMin)
        {
            this.result.count_easy++;
        }
        else
        {
            this.result.count_easy = 0;
        }
    }

    public Level OnSmartLevel(Level levelInfo)
    {
        // Checked first, so a streak of three takes priority over any play count.
        if (IsEasyLevel())
        {
            return FixHarderLevel(levelInfo);
        }
        
        if (this.IsBadLevel())
        {
            UserType type = TSingleton<GameManager>.Instance.GetTypeUser();
            // Vip players keep the level as designed even after many plays; user types not listed
            // also fall through unchanged.
            if (type == UserType.Vip)
            {
                return levelInfo;
            }
            else if (type == UserType.Buyer)
            {
                // Buyers need 300 coins paid on this level, and Starters need 150, before the
                // level is eased.
                if (this.result.coin >= 300)
                {
                    return FixEasierLevel(levelInfo);
                }
                return levelInfo;
            }
            else if (type == UserType.Starter)
            {
                if (this.result.coin >= 150)
                {
                    return FixEasierLevel(levelInfo);
                }
                return levelInfo;
            }
        }
        
        return levelInfo;
    }
    
    private Level FixEasierLevel(Level levelInfo)
    {
        // With the multiplier at 1, maxBird 4 becomes 6, rateBird 85 becomes 95, and maxBomb 3
        // becomes 2 while minTimeBomb rises by 3.
        levelInfo.maxBird += 2 * this.countIncreaseEasy;
        if (levelInfo.rateBird <= 90)
        {
            levelInfo.rateBird += 10 * this.countIncreaseEasy;
        }
        // Bombs are cut only while more than one is allowed, so at least one stays.
        if (levelInfo.maxBomb > 1)
        {
            levelInfo.maxBomb -= 1 * this.countIncreaseEasy;
            levelInfo.minTimeBomb += 3;
        }
        levelInfo.itemRares = new int[6];
        // The first colorLimit entries get a rate of 10, then entry 1 is raised to 30.
        for (int i = 0; i < levelInfo.colorLimit; i++)
        {
            levelInfo.itemRares[i] = 10;
        }
        levelInfo.itemRares[1] = 30;

        levelInfo.specialBallInit += this.countIncreaseEasy;
        
        ToolDebug.Log("Return Easy Level!");
        return levelInfo;
    }

    private Level FixHarderLevel(Level levelInfo)
    {
        // Floors at 0, so maxBird 1 becomes 0 and not -1.
        levelInfo.maxBird -= 2;
        if (levelInfo.maxBird < 0)
        {
            levelInfo.maxBird = 0;
        }
        if (levelInfo.rateBird > 10)
        {
            levelInfo.rateBird -= 10;
        }
        // Only levels that already have bombs get more of them, and sooner.
        if (levelInfo.maxBomb > 0)
        {
            levelInfo.maxBomb += 2;
            levelInfo.minTimeBomb -= 2;
        }
        levelInfo.itemRares = new int[6];
        for (int i = 0; i < levelInfo.colorLimit; i++)
        {
            levelInfo.itemRares[i] = 10;
        }
        ToolDebug.Log("Return Harder Level!");
        return levelInfo;
    }
}
