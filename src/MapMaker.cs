/*
 * Builds the level map one chapter at a time from JSON layouts, and in the editor writes the
 * current layout back out. Start loads every chapter file into levelChapters and then picks the
 * chapter that holds the player's open level. LoadChapter takes the cached layout for number,
 * places the level markers and backgrounds, and opens or closes each level. LoadChapter(int)
 * starts or cancels a chapter change through loading. LoadCompleted then either plays the unlock
 * notice or switches number and rebuilds the map.
 */
using System;
using System.IO;
using UnityEngine;
public class MapMaker : TSingleton<MapMaker> {
    /// <summary>
    /// One chapter's layout as stored in JSON. start is the number of its first level, and idBGs
    /// index spr_Backgrounds for the two background renderers. positionX and positionY are parallel
    /// arrays of marker positions in hundredths of a unit.
    /// </summary>
    [System.Serializable]
    public struct ChapterProperty
    {
        public int number;
        public int start;
        public int[] idBGs;
        public int[] positionX;
        public int[] positionY;
    }

    [Header("=> Database")]
    public Sprite[] spr_Backgrounds;
    public SpriteRenderer[] spr_Bgs;
    public LevelMap[] levels;
    public Transform parent_Levels;
    public Sprite spr_StarClose;
    public Sprite spr_StarOpen;
    public Sprite spr_LevelClose;
    public Sprite spr_LevelOpen;
    public LoadingChapter loading;
    public CameraScroll myCamera;
    public PlayerMap player;
    public UnlockInfo unlock;
    public GameObject arrow;
    public GameObject decoMap;
    [Header("=> Editor")]
    public int maxChapter;
    public int number;
    public int numberLevelStart;
    [Header("=> GetValue")]
    public ChapterProperty[] levelChapters;
    bool isLoading = false;
    void Start()
    {
        LoadAllData();
    }
    void LoadAllData()
    {
        // Files are named with three digits, so chapter 7 is read from Chapters/chap007. Every
        // file from 1 to maxChapter must exist as a TextAsset, or reading asset.text fails.
        levelChapters = new ChapterProperty[maxChapter];
        TextAsset asset;
        for(int i = 1; i <= maxChapter; i++)
        {
            asset = Resources.Load("Chapters/chap" + i.ToString("D3")) as TextAsset;
            levelChapters[i - 1] = JsonUtility.FromJson<ChapterProperty>(asset.text);
        }
        LoadCurrentPlayer();
    }
    public void SaveChapter()
    {
        // Only the markers before the first inactive one are saved. With ten markers and the
        // fourth inactive, max becomes 3 and any active markers after it are dropped.
        int max = levels.Length;
        for (int i = 0; i < levels.Length; i++)
        {
            if (!levels[i].gameObject.activeInHierarchy)
            {
                max = i;
                break;
            }
        }
        
        ChapterProperty chapterMap = new ChapterProperty();
        chapterMap.number = number;
        chapterMap.start = numberLevelStart;
        chapterMap.positionX = new int[max];
        chapterMap.positionY = new int[max];


        for (int i = 0; i < max; i++)
        {
            Vector3 localPosition = levels[i].transform.localPosition;
            chapterMap.positionX[i] = Round2Float(localPosition.x);
            chapterMap.positionY[i] = Round2Float(localPosition.y);
        }
  
        // A background sprite that is not in spr_Backgrounds is stored as 0, the same as the first
        // entry.
        chapterMap.idBGs = new int[2];
        chapterMap.idBGs[0] = GetIdBG(spr_Bgs[0].sprite);
        chapterMap.idBGs[1] = GetIdBG(spr_Bgs[1].sprite);

        SaveFile(number, JsonUtility.ToJson(chapterMap));
    }
    /// <summary>
    /// Stores a position as hundredths, rounded to the nearest: 1.257 becomes 126 and -0.507 becomes
    /// -51. InRoundFloat gives back 1.26, so detail finer than 0.01 is lost.
    /// </summary>
    int Round2Float(float value)
    {
        return Mathf.RoundToInt(value * 100);
    }
    float InRoundFloat(int value)
    {
        return value / 100f;
    }
    int GetIdBG(Sprite img)
    {
        for (int i = 0; i < spr_Backgrounds.Length; i++)
        {
            if (img == spr_Backgrounds[i])
            {
                return i;
            }
        }
        return 0;
    }
    /// <summary>
    /// Writes only when running in the Unity editor on macOS or Windows, and any existing file is
    /// overwritten; on other platforms nothing is written.
    /// </summary>
    void SaveFile(int number, string result)
    {
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            string path = Application.dataPath + "/Resources/Chapters/";
            string fileName = Path.Combine(path, "chap" + number.ToString("D3") + ".json");
            StreamWriter writer = new StreamWriter(fileName);
            writer.Write(result);
            writer.Close();
        }
    }
    public void LoadMaker()
    {
        TextAsset asset = Resources.Load("Chapters/chap" + number.ToString("D3")) as TextAsset;
        ChapterProperty chapterMap = JsonUtility.FromJson<ChapterProperty>(asset.text);
        spr_Bgs[0].sprite = spr_Backgrounds[chapterMap.idBGs[0]];
        spr_Bgs[1].sprite = spr_Backgrounds[chapterMap.idBGs[1]];
        numberLevelStart = chapterMap.start;
        int levelNumber = 0;
        for (int i = 0; i < chapterMap.positionX.Length; i++)
        {
            levelNumber = chapterMap.start + i;
            levels[i].transform.localPosition = new Vector3(InRoundFloat(chapterMap.positionX[i]), InRoundFloat(chapterMap.positionY[i]), 0);
            levels[i].SetNumber(levelNumber);
        }
    }

    public void LoadChapter()
    {
        ChapterProperty chapterMap = levelChapters[number - 1];
        int currentLevel = GameManager.Instance.player.openLevel;
        spr_Bgs[0].sprite = spr_Backgrounds[chapterMap.idBGs[0]];
        spr_Bgs[1].sprite = spr_Backgrounds[chapterMap.idBGs[1]];

        int levelNumber = 0;
        // The player marker stays hidden unless some level in this chapter equals the open level,
        // so it appears only on the player's current chapter.
        player.gameObject.SetActive(false);
        for (int i = 0; i < chapterMap.positionX.Length; i++)
        {
            levelNumber = chapterMap.start + i;
            levels[i].transform.localPosition = new Vector3(InRoundFloat(chapterMap.positionX[i]), InRoundFloat(chapterMap.positionY[i]), 0);
            levels[i].SetNumber(levelNumber);
            // Levels up to and including the open level show as open with their stars. With
            // openLevel 23 and start 21, levels 21 to 23 open and 24 onward stay closed.
            if (currentLevel >= levelNumber)
            {
                levels[i].OpenLevel(spr_LevelOpen, GameManager.Instance.GetStarByLevel(levelNumber), spr_StarOpen, spr_StarClose);
            }
            else
            {
                levels[i].CloseLevel(spr_LevelClose, spr_StarClose);
            }
            if (currentLevel == levelNumber)
            {
                SetPlayerMap(levels[i].transform.position);
            }
        }

        bool isMaxChapter = number >= maxChapter;
        arrow.SetActive(!isMaxChapter);
        decoMap.SetActive(number == 1);
    }
    /// <summary>
    /// id is a step from number and 0 means cancel. Steps below chapter 1 or past maxChapter are
    /// ignored. A nonzero step starts loading towards number + id only when nothing is loading, and
    /// 0 stops only a load in progress. Any other combination does nothing.
    /// </summary>
    public void LoadChapter(int id)
    {
        if(number <= 1 && id < 0)
        {
            return;
        }
        if(number >= maxChapter && id > 0)
        {
            return;
        }
        if (!isLoading && id != 0)
        {
            isLoading = true;
            loading.ShowLoading(id, number + id);
        }
        else if (isLoading && id == 0)
        {
            isLoading = false;
            loading.StopLoad();
        }
    }
    public void LoadCompleted(int value)
    {
        isLoading = false;

        // GetCurrentChapter returns a 0-based index, so adding 2 lets a 1-based value go at most
        // one chapter past the player's. With the player in chapter 2 (index 1), value 3 loads,
        // but value 4 plays the unlock notice and number stays unchanged.
        if (value > GetCurrentChapter(GameManager.Instance.player.openLevel) + 2)
        {
            unlock.Play();
            myCamera.EndTouch();
        }
        else
        {
            number = value;
            myCamera.Reset();
            LoadChapter();
            TSingleton<GUIManager>.Instance.mapScene.LoadGifts(this);
        }
    }

    /// <summary>
    /// Returns the 0-based index of the last chapter whose start is not above currentLevel,
    /// checking from index 1. With starts 1, 21, 41 and currentLevel 25, index 2 is the first with
    /// a larger start, so the result is 1. If no later start is larger, the result is maxChapter -
    /// 1.
    /// </summary>
    int GetCurrentChapter(int currentLevel)
    {
        int i;
        for (i = 1; i < maxChapter; i++)
        {
            if(levelChapters[i].start > currentLevel)
            {
                break;
            }
        }
        return i - 1;
    }
    
    public void LoadCurrentPlayer()
    {
        LoadCurrentPlayerByLevel(GameManager.Instance.player.openLevel);
    }

    public void LoadCurrentPlayerByLevel(int level)
    {
        if(levelChapters == null || levelChapters.Length <= 0)
        {
            return;
        }
        int idchap = GetCurrentChapter(level);
        number = levelChapters[idchap].number;
        numberLevelStart = levelChapters[idchap].start;
        LoadChapter();
    }

    void SetPlayerMap(Vector3 position)
    {
        player.gameObject.SetActive(true);
        player.myTransform.position = position;
        myCamera.SetPosition(position.y);
    }
    
    /// <summary>
    /// Moves the player to the first marker whose id matches. If none matches, the player is left
    /// where it is.
    /// </summary>
    public void SetPlayerMap(int levelNumber)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levelNumber == levels[i].id)
            {
                SetPlayerMap(levels[i].transform.position);
                break;
            }
        }
    }
}
