/*
 * Edits a level in the scene and stores it as JSON. The Level lives in data, blocks and balls are
 * children of the container's parents, and the tile board belongs to its board manager. SnapAll
 * copies the scene into data, turning positions, scales and angles into whole hundredths with
 * Round3DP, then CheckTarget warns about targets that the placed blocks cannot meet. SaveLevel
 * snaps first and then writes Resources/Levels/NNN.json. LoadLevel goes the other way: it reads
 * the file, divides the numbers back with UnRound and instantiates prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelMaker : MonoBehaviour
{
    public GameObject[] mapScene;
    public GameObject[] playScene;
    public GameObject prefabBall;
    [HideInInspector]
    public Level data;

    [HideInInspector]
    public bool isShowBlock;
    [HideInInspector]
    public bool isShowBall;
    [HideInInspector]
    public BallType typeBallSelected;
    [HideInInspector]
    public int colorBall;
    [HideInInspector]
    public int strongBall;

    [HideInInspector]
    public string logDebug;
    public Container container;
    /// <summary>
    /// Tells OnShow which set to activate next; Enable sets it to false, so the first OnShow shows
    /// the map scene.
    /// </summary>
    private bool showPlayScene;

    public void OnShow()
    {
        for (int i = 0; i < this.mapScene.Length; i++)
        {
            this.mapScene[i].SetActive(!this.showPlayScene);
        }

        for (int i = 0; i < this.playScene.Length; i++)
        {
            this.playScene[i].SetActive(this.showPlayScene);
        }

        // Flipped after the objects are set, so each call alternates between the two scenes.
        this.showPlayScene = !this.showPlayScene;
    }

    void DebugLog(string text, bool toConsole = false, string color = "")
    {
        // The text is always kept in logDebug; the console gets it only when toConsole is set,
        // wrapped in a rich-text color tag.
        this.logDebug = text;
        if (toConsole)
        {
            Debug.Log("<color=" + color + ">" + text + "</color>");
        }
    }

    public void Enable()
    {
        if (null == this.data.blocks)
        {
            this.data.blocks = new List<BlockMaker>();
        }
        if (null == this.data.balls)
        {
            this.data.balls = new List<BallMaker>();
        }
        if (null == this.data.tiles)
        {
            this.data.tiles = new List<TileMap>();
        }
        if (null == this.data.colliders)
        {
            this.data.colliders = new List<TileCollider>();
        }
        // A shorter rarity array is replaced with six zeros, so its old values are dropped.
        if (null == this.data.itemRares || this.data.itemRares.Length < 6)
        {
            this.data.itemRares = new int[6];
        }

        this.showPlayScene = false;
    }
    
    public void SaveLevel()
    {
        // Level numbers start at 1; 0 or below would name no valid file.
        if (this.data.levelNumber <= 0)
        {
            this.DebugLog("Level Number 0!", true, "yellow");
            return;
        }
        // Snapping first makes the file match what is in the scene and not an older copy held in
        // data.
        this.SnapAll();
        string jsonText = JsonUtility.ToJson(this.data);

        // In the editor Application.dataPath is the project's Assets folder, so level 5 goes to
        // Assets/Resources/Levels/005.json, the same name that LoadLevel passes to Resources.Load.
        string path = Application.dataPath + "/Resources/Levels/" + this.data.levelNumber.ToString("D3") + ".json";
        // FileMode.Create overwrites an existing file with the same number.
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(fs))
            {
                writer.Write(jsonText);
                this.DebugLog("Level Saved Successful! " + this.data.levelNumber, true, "blue");
            }
        }
    }

    public void ClearData(bool isDestroy = false)
    {
        this.data = new Level();
        this.data.blocks = new List<BlockMaker>();
        this.data.balls = new List<BallMaker>();
        this.data.colliders = new List<TileCollider>();
        this.data.tiles = new List<TileMap>();
        this.data.itemRares = new int[6];

        // Puts the end point back at its default height of -9.6 units.
        this.container.endPoint.localPosition = new Vector3(0, -9.6f, 0);

        this.DebugLog(string.Empty);
        if (isDestroy)
        {
            // DestroyImmediate removes the child at once, so childCount drops and child 0 is a new
            // object each pass. A deferred Destroy would leave the count unchanged and the loop
            // would never end.
            while (this.container.parentBlocks.childCount > 0)
            {
                DestroyImmediate(this.container.parentBlocks.GetChild(0).gameObject);
            }
            while (this.container.parentBalls.childCount > 0)
            {
                DestroyImmediate(this.container.parentBalls.GetChild(0).gameObject);
            }
            this.container.boardManager.Clear();
        }
    }

    public static float Round3DP(float value)
    {
        // Stores hundredths as a whole number: 1.234 becomes 123.4, which rounds to 123.
        return Mathf.Round(value * 100f);
    }

    public static float UnRound(float value)
    {
        // Reverses Round3DP: 123 gives 1.23, so values keep two decimals through a save and a
        // load.
        return value / 100f;
    }

    public void SnapAll()
    {
        // Only y is stored for the box and the end point; LoadLevel puts both back at x 0.
        this.data.yBoxCollect = Round3DP(this.container.boxCollect.localPosition.y);
        this.data.yEndPoint = Round3DP(this.container.endPoint.localPosition.y);
        this.SnapBlock();
        this.SnapBall();
        this.data.tiles = this.container.boardManager.SnapTile();
        this.data.colliders = this.container.boardManager.SnapCollider();

        this.data.text = string.Empty;
        this.DebugLog("Level Snaped!", true, "blue");

        // Runs last because it counts the blocks that were just snapped.
        this.CheckTarget();
    }

    /// <summary>
    /// With no children the block list is left empty, so deleted blocks are not saved.
    /// </summary>
    void SnapBlock()
    {
        this.data.blocks.Clear();
        if (this.container.parentBlocks.childCount <= 0)
        {
            this.DebugLog("NOT Found Block!", true, "yellow");
            return;
        }

        Block blockCurrent;
        Transform childBlock;
        for (int i = 0; i < this.container.parentBlocks.childCount; i++)
        {
            childBlock = this.container.parentBlocks.GetChild(i);
            blockCurrent = childBlock.GetComponent<Block>();
            // Children without a Block component are skipped and not saved.
            if (null != blockCurrent)
            {
                Vector3 pos = childBlock.localPosition;
                BlockMaker blockMaker = new BlockMaker();
                blockMaker.type = blockCurrent.type;
                blockMaker.obj = blockCurrent.gameObject;
                blockMaker.posx = Round3DP(pos.x);
                blockMaker.posy = Round3DP(pos.y);
                Vector3 scl = childBlock.localScale;
                blockMaker.sclx = Round3DP(scl.x);
                blockMaker.scly = Round3DP(scl.y);
                // Only the z rotation is kept; 90 degrees is stored as 9000.
                blockMaker.rot = Round3DP(childBlock.localEulerAngles.z);
                blockMaker.color = blockCurrent.color;
                blockMaker.strong = blockCurrent.strong;
                blockMaker.isLock = blockCurrent.isLock;
                this.data.blocks.Add(blockMaker);
            }
        }
    }

    public static bool IsBlockDrop(TargetType type)
    {
        // These are the target types that CheckTarget leaves out of its block count check.
        return type == TargetType.Lock || type == TargetType.ShirtColor || type == TargetType.Oyster || type == TargetType.CollectBlock || type == TargetType.Collectible;
    }

    void CheckTarget()
    {
        TargetMaker target;
        for (int i = 0; i < this.data.targets.Length; i++)
        {
            target = this.data.targets[i];
            if (target.type != TargetType.Ball && !IsBlockDrop(target.type))
            {
                // This is only a warning; the level is still snapped and saved.
                if (target.amount > this.CountBlock(target.type))
                    this.DebugLog(target.type + " Not Enough!", true, "red");
            }
        }
    }

    int CountBlock(TargetType type)
    {
        int count = 0;
        BlockMaker blockMaker;
        for (int i = 0; i < this.data.blocks.Count; i++)
        {
            blockMaker = this.data.blocks[i];
            // Each target type counts differently. For BlockIce, a SolidBlock of strong 3 adds 3,
            // while a SolidColor or MetalBlock of strong 3 adds 2. Duck counts each Egg or
            // EggColor once. A target type with no case here counts 0, so any amount above 0
            // warns.
            switch (type)
            {
                case TargetType.BlockIce:
                    if (blockMaker.type == BlockType.SolidBlock)
                    {
                        count += blockMaker.strong;
                    }
                    else if (blockMaker.type == BlockType.SolidColor || blockMaker.type == BlockType.MetalBlock)
                    {
                        count += blockMaker.strong - 1;
                    }
                    break;
                case TargetType.Duck:
                    if (blockMaker.type == BlockType.Egg || blockMaker.type == BlockType.EggColor)
                    {
                        count++;
                    }
                    break;
                case TargetType.SolidColor:
                    if (blockMaker.type == BlockType.SolidColor)
                    {
                        count++;
                    }
                    break;
                case TargetType.MetalBlock:
                    if (blockMaker.type == BlockType.MetalBlock)
                    {
                        count++;
                    }
                    break;
                case TargetType.Pizza:
                    if (blockMaker.type == BlockType.Pizza)
                    {
                        count += blockMaker.strong;
                    }
                    break;
                case TargetType.Bottle:
                    if (blockMaker.type == BlockType.Bottle)
                    {
                        count += blockMaker.strong;
                    }
                    break;
                case TargetType.Ruby:
                    if (blockMaker.type == BlockType.Ruby)
                    {
                        count++;
                    }
                    break;
                case TargetType.ToughColor:
                    if (blockMaker.type == BlockType.ToughColor)
                    {
                        count++;
                    }
                    break;
            }
        }
        return count;
    }

    void SnapBall()
    {
        this.data.balls.Clear();
        Transform childBall;
        Ball ballCurrent;
        // Unlike SnapBlock, this gives no warning when there are no balls.
        for (int i = 0; i < this.container.parentBalls.childCount; i++)
        {
            childBall = this.container.parentBalls.GetChild(i);
            ballCurrent = childBall.GetComponent<Ball>();
            if (null != ballCurrent)
            {
                Vector3 pos = childBall.localPosition;
                BallMaker ballMaker = new BallMaker();
                ballMaker.type = ballCurrent.type;
                ballMaker.obj = ballCurrent.gameObject;
                ballMaker.posx = Round3DP(pos.x);
                ballMaker.posy = Round3DP(pos.y);
                ballMaker.color = ballCurrent.color;
                ballMaker.strong = ballCurrent.strong;
                this.data.balls.Add(ballMaker);
            }
        }
    }

    public void CreateBallMaker()
    {
        // Placed at the container's local origin. The BallMaker's position is not set here;
        // SnapBall records it at the next snap.
        GameObject ballObj = this.CreateBall(typeBallSelected, colorBall, strongBall, Vector3.zero);
        BallMaker ballMaker = new BallMaker();
        ballMaker.type = this.typeBallSelected;
        ballMaker.color = this.colorBall;
        ballMaker.strong = strongBall;
        ballMaker.obj = ballObj;
        this.data.balls.Add(ballMaker);
    }

    public GameObject CreateBall(BallType type, int color, int strong, Vector3 position)
    {
        GameObject ballObj = Instantiate(prefabBall, container.parentBalls);
        ballObj.name = "Ball_" + type.ToString();
        ballObj.transform.localPosition = position;
        Ball ball = ballObj.GetComponent<Ball>();
        ball.SetScaleBall(this.data.scaleBall);
        ball.type = type;
        // Starts with the plain ball sprite for the color, then SpecialBall or SetTypeBall applies
        // the type's own sprite.
        ball.img.sprite = GetSpriteBall(BallType.Normal, color);
        ball.color = color;
        if (ball.IsSpecialBall())
        {
            ball.SpecialBall(type, GetSpriteBall(type, color));
        }
        else
        {
            ball.SetTypeBall(type, strong, GetSpriteBall(type, color, strong));
        }
        return ballObj;
    }

    Sprite GetSpriteBall(BallType type, int color = 0, int strong = 0)
    {
        return TSingleton<DataManager>.Instance.GetSpriteBall(type, color, strong);
    }

    public void LoadLevel()
    {
        // Only numbers inside the unbroken run of files from 001 are accepted; GetLastLevel loads
        // each of those files to find the end.
        if (this.data.levelNumber <= 0 || this.data.levelNumber > GetLastLevel())
        {
            this.DebugLog("Level Number 0! or Maximun", true, "yellow");
            return;
        }
        TextAsset textAsset = Resources.Load("Levels/" + this.data.levelNumber.ToString("D3")) as TextAsset;
        Level loadData = JsonUtility.FromJson<Level>(textAsset.text);
        if (null != loadData)
        {
            // Clears the old scene objects before data is replaced; the fresh Level that ClearData
            // makes is dropped on the next line.
            this.ClearData(true);
            this.data = loadData;
            if (this.data.scaleBall <= 0)
            {
                // A level with no scale or a zero scale is treated as scale 1.
                this.data.scaleBall = 1;
            }
            this.container.ClearAllMaker();
            GameObject prefabBlock;
            BlockMaker blockMaker;
            for (int i = 0; i < this.data.blocks.Count; i++)
            {
                blockMaker = this.data.blocks[i];
                // The values are converted in place, so until the next SnapAll, data holds scene
                // units and not hundredths.
                blockMaker.posx = UnRound(blockMaker.posx);
                blockMaker.posy = UnRound(blockMaker.posy);
                blockMaker.sclx = UnRound(blockMaker.sclx);
                blockMaker.scly = UnRound(blockMaker.scly);
                blockMaker.rot = UnRound(blockMaker.rot);
                prefabBlock = GetBlockByType(blockMaker.type);
                // If the type has no prefab, nothing is spawned, but the entry stays in data.
                if (null != prefabBlock)
                {
                    blockMaker.obj = Instantiate(prefabBlock, this.container.parentBlocks);
                    blockMaker.obj.transform.localPosition = new Vector3(blockMaker.posx, blockMaker.posy, 0);
                    blockMaker.obj.transform.localScale = new Vector3(blockMaker.sclx, blockMaker.scly, 1);
                    blockMaker.obj.transform.localEulerAngles = new Vector3(0, 0, blockMaker.rot);
                    Block block = blockMaker.obj.GetComponent<Block>();
                    block.SetScaleBlock(this.data.scaleBall);
                    if (Block.IsBlockAddList(blockMaker.type))
                    {
                        int tempColor = blockMaker.color;
                        if (tempColor < 0)
                        {
                            // A negative color means random. A color from 0 to colorLimit - 1 is
                            // shown, then block.color is set back to -1 so that a later snap saves
                            // the block as random again.
                            tempColor = UnityEngine.Random.Range(0, this.data.colorLimit);
                        }
                        this.container.listBlocks.Add(block);
                        block.Init(blockMaker.type, blockMaker.strong, tempColor, blockMaker.isLock);
                        if (blockMaker.color < 0)
                        {
                            block.color = -1;
                        }
                    }
                    else if (blockMaker.type == BlockType.CameraPoint)
                    {
                        // Camera points go into their own list, apart from the blocks, and start
                        // listening for the ball.
                        this.container.cameraPoints.Add(block);
                        blockMaker.obj.GetComponent<CameraPoint>().OnListenBall();
                    }
                }
                this.data.blocks[i] = blockMaker;
            }
            BallMaker ballMaker;
            for (int i = 0; i < this.data.balls.Count; i++)
            {
                ballMaker = this.data.balls[i];
                ballMaker.obj = this.CreateBall(ballMaker.type, ballMaker.color, ballMaker.strong, new Vector3(UnRound(ballMaker.posx), UnRound(ballMaker.posy)));
                this.data.balls[i] = ballMaker;
            }

            this.container.endPoint.localPosition = new Vector3(0, UnRound(this.data.yEndPoint), 0);
            // The collect box is placed and shown only when the level has a collect limit above 0.
            if (this.data.maxCollect > 0)
            {
                this.container.boxCollect.localPosition = new Vector3(0, UnRound(this.data.yBoxCollect), 0);
                this.container.boxCollect.gameObject.SetActive(true);
            }
            else
            {
                this.container.boxCollect.gameObject.SetActive(false);
            }
            
            this.container.boardManager.LoadTile(this.data.tiles);
            this.container.boardManager.LoadCollider(this.data.colliders);

            // Pads a missing or short rarity array to six entries, as Enable does.
            if (null == this.data.itemRares || this.data.itemRares.Length < 6)
            {
                this.data.itemRares = new int[6];
            }
        }
        else
        {
            this.DebugLog("JsonLevel Parse FAIL", true, "red");
        }
    }

    int GetLastLevel()
    {
        TextAsset textAsset = null;
        // Probes Levels/001, 002 and onward until one is missing. With files 001 to 042 present it
        // returns 42, and a gap in the numbers ends the count early.
        for (int i = 1; i < 500000; i++)
        {
            textAsset = Resources.Load("Levels/" + i.ToString("D3")) as TextAsset;
            if (null == textAsset)
            {
                return i - 1;
            }
        }
        return 0;
    }

    public void NextLevel()
    {
        // Moves only within 1 to the last file, and reloads the scene from the new number.
        if (this.data.levelNumber < GetLastLevel())
        {
            this.data.levelNumber++;
            this.LoadLevel();
        }
    }

    public void PreLevel()
    {
        if (this.data.levelNumber > 1)
        {
            this.data.levelNumber--;
            this.LoadLevel();
        }
    }

    public void NewLevel()
    {
        // Numbers the new level one past the last existing file, on the Level ClearData makes.
        this.ClearData();
        this.data.levelNumber = GetLastLevel() + 1;
    }

    GameObject GetBlockByType(BlockType type)
    {
        return TSingleton<DataManager>.Instance.GetPrefabBlock(type);
    }
}
