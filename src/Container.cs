/*
 * Runs one level of a ball-matching board: builds it from level JSON, tracks live balls and blocks
 * in listBalls and listBlocks, and refills balls through a queue of prepared types that a drop
 * coroutine drains. A tap on a normal ball clears its touching same-colour group and may turn the
 * tapped ball into a special. A tap on a special combines nearby specials and starts a chain kept
 * in specialBoomBalls, which SpecialBoomAgain drains. isWait blocks taps until chains, birds and
 * bombs settle, and CheckAllowTouch or WaitNextCollect clears it. Finished targets lead to
 * BonusTime, while spent moves or a bomb at zero lead through EndLimit to LoseGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Other classes reach this one instance through TSingleton&lt;Container&gt;.Instance, and all play
/// state lives in its fields. LoadObjectFromJson must run before play, because it sets the scaled
/// radii that every distance test below uses.
/// </summary>
public class Container : TSingleton<Container>
{
    #region VARIABLES
    /// <summary>
    /// Base ball radius before level scaling. setScaleRadius multiplies it by level.scaleBall and
    /// adds one of the DELTA_ margins below to get each reach.
    /// </summary>
    private const float RADIUS_BALL = 1.1f;
    private const float DELTA_NEAR = 0.28f;
    private const float DELTA_SPECIAL = 0.4f;
    private const float DELTA_OBSTACLE = 0.3f;
    /// <summary>
    /// RADIUS_EXPLODE, THICK_BOOM and RADIUS_BOOM are scaled with no margin. At scale 1 they give a
    /// 3 unit push radius, a 0.75 half-width for line blasts and a 1.7 package radius.
    /// </summary>
    private const float RADIUS_EXPLODE = 3f;
    private const float THICK_BOOM = 0.75f;
    private const float RADIUS_BOOM = 1.7f;

    /// <summary>
    /// Static, so it can be read without the instance. At scale 1 it is 1.1 + 0.4 = 1.5, the reach
    /// within which specials combine on a tap.
    /// </summary>
    public static float radiusPlusSpecial;
    /// <summary>
    /// condition near
    /// </summary>
    private float radiusExplosionBall;
    /// <summary>
    /// Centre-to-centre distance at which two balls count as joined: 1.1 + 0.28 = 1.38 at scale 1.
    /// All of these radii stay 0 until setScaleRadius runs.
    /// </summary>
    private float radiusNearBall;
    /// <summary>
    /// Reach from a cleared ball to a flower, a thriving ball or a block edge: 1.4 at scale 1.
    /// </summary>
    private float radiusObstacle;
    private float thickCrossBoom;
    private float radiusPackageBoom;

    [Header("Database")]
    public BoardMap boardManager;
    public Transform parentBlocks;
    public Transform parentBalls;
    public GameObject borderLayer;
    public GameObject eviroment;
    public GUI_Header gui;
    public CameraShake camShake;
    public TutorialManager tuttorials;
    [Header("Realtime")]
    public List<Ball> listBalls = new List<Ball>();
    /// <summary>
    /// Counted blocks. DropBall and DropObstacle add pooled blocks, and LoadObjectFromJson adds the
    /// level blocks that Block.IsBlockAddList accepts.
    /// </summary>
    public List<Block> listBlocks = new List<Block>();
    /// <summary>
    /// Door transforms. When any exist, balls enter from them in turn instead of from the top of
    /// the camera.
    /// </summary>
    public List<Transform> listInitBall = new List<Transform>();
    /// <summary>
    /// Queue of specials waiting to fire. AddBoomSpecial puts non-colour specials at the front and
    /// colour specials at the back.
    /// </summary>
    public List<Ball> specialBoomBalls = new List<Ball>();
    /// <summary>
    /// The ball group of the current action. Entry 0 is the source ball, and BoomNearBlock takes
    /// its colour from it.
    /// </summary>
    private List<Ball> sameColorBalls = new List<Ball>();
    private BallType[] specialBallRandom = { BallType.Package, BallType.Column, BallType.Row };
    WaitForSeconds waitDropball = new WaitForSeconds(0.1f);
    /// <summary>
    /// Running totals of the per-colour weights, filled by LoadRareItem.
    /// </summary>
    int[] itemRares = new int[6];
    /// <summary>
    /// Collectible boxes currently on the board. The count rises when one spawns or is loaded and
    /// falls in Collectible.
    /// </summary>
    private int countEnableCollect;
    /// <summary>
    /// targetCollect and colorCollect come from the Collectible target in LoadObjectFromJson.
    /// targetCollect is lowered as boxes are collected.
    /// </summary>
    private int targetCollect;
    private int colorCollect;
    private GameObject water;

    [Header("CameraFollow")]
    public List<Block> cameraPoints;
    public Transform endPoint;
    public CameraFollow myCamera;

    [Header("Player")]
    public int score;
    public bool isEndGame;
    public bool isWait;
    public bool isWin;
    private bool isDroppingBall;
    public GameObject socolaAppear;

    /// <summary>
    /// save cache 
    /// </summary>
    private int countFlyingTarget;
    private int countBirdFlying;
    public int countBirdInScreen;
    public int countBombInScreen;
    public bool isThrivingBall;
    private bool isBooming;
    WaitForSeconds waitSpecialBoom = new WaitForSeconds(0f);
    /// <summary>
    /// Capacity of the shared ball buffer. Ball scans stop adding once 50 hits are stored.
    /// </summary>
    int maxCacheBall = 50;
    /// <summary>
    /// Scratch candidate indices for GetTargetBird, with room for 100.
    /// </summary>
    int[] saveIndexs = new int[100];

    /// <summary>
    /// Ball types still to drop. Entries below count_ball_prepare are pending, and DropBall takes
    /// them from the top down.
    /// </summary>
    private BallType[] ballPrepares;
    private int count_ball_prepare = 0;
    private int indexDoorInit = 0;
    private bool isLoadedRare = false;

    public EffectConnect effectConnect;
    public Transform bigBangEffect;

    /// <summary>
    /// One buffer reused by every ball scan. Its contents hold only until the next scan overwrites
    /// them.
    /// </summary>
    private ArrayCache<Ball> arroundBallCaches;
    private bool isLoadBallCache;

    private ArrayCache<Block> arroundBlockCaches;
    private bool isLoadBlockCache;

    [Header("Collectible")]
    public Transform boxCollect;


    Vector3 deltaCamera = new Vector3(0, 4f, 0);
    float deltaBottom = 0.35f;
    int indexPointCamera = 0;
    WaitForSeconds waitDeltaTime = new WaitForSeconds(0.1f);

    [Header("Level Detail")]
    public Level level;
    public BoosterAttackManger boosterManager;
    public Transform bonusLimit;
    public WinEffect bonusEffect;
    public BombEffect bombEffect;
    public PlayAnimationCharacter anim_Character;

    #endregion

    #region MONOBEHAVIOURS

    /// <summary>
    /// Builds the object pools that every SpawnByType call in this class draws from.
    /// </summary>
    void Start()
    {
        TSingleton<PoolManager>.Instance.InitPool();
    }

    /// <summary>
    /// Resets the per-attempt flags, logs the level start and starts the cluster preview loop.
    /// </summary>
    public void OnReadyPlay()
    {
        TSingleton<AnalyticController>.Instance.LogEvent_Level(level.levelNumber, TSingleton<GameManager>.Instance.GetAnalyticPlayerData());

        TSingleton<GameManager>.Instance.CountPlayLevel(level.levelNumber);

        isEndGame = false;
        isWait = false;
        isWin = false;
        isDroppingBall = false;
        isBooming = false;
        isLoadedRare = false;        
        // Setting the queue to null makes the next RandomBallDrop allocate a fresh one.
        ballPrepares = null;

        // Starts the endless preview loop. The StopAllCoroutines call in ClearAll ends it.
        StartCoroutine(FindSpecialBall());
		TSingleton<AdsManager>.Instance.ShowBanner (true);
    }

    /// <summary>
    /// Uses integer division on each target: an amount of 15 with ratio 2 becomes 7. A ratio of 0
    /// throws DivideByZeroException.
    /// </summary>
    public void ReduceTarget(int ratio)
    {
        for (int i = 0; i < level.targets.Length; i++)
        {
            level.targets[i].amount /= ratio;
        }
    }

    public void OnShowTuttorial()
    {
        anim_Character.OnHappy();
        TSingleton<GameManager>.Instance.SetState(GameState.Play);
        // Balls start dropping here only when GetTutorial returns false.
        if (!tuttorials.GetTutorial(level.levelNumber))
        {
            StartPlayGame();
        }
    }

    public void StartPlayGame()
    {
        // The first refill mixes level.specialBallInit random specials into the drop queue.
        RespawnBall(level.specialBallInit);
    }

    private void setScaleRadius(float value)
    {
        // A scale of zero or less leaves every radius unchanged. Callers force scaleBall to 1
        // before calling.
        if (value > 0)
        {            
            // Example at scale 0.8: 0.88 + 0.4 = 1.28 to combine, 0.88 + 0.28 = 1.16 to touch, and
            // 2.4 for the push radius.
            radiusPlusSpecial = RADIUS_BALL * value + DELTA_SPECIAL;
            radiusNearBall = RADIUS_BALL * value + DELTA_NEAR;
            radiusObstacle = RADIUS_BALL * value + DELTA_OBSTACLE;
            radiusExplosionBall = RADIUS_EXPLODE * value;
            thickCrossBoom = THICK_BOOM * value;
            radiusPackageBoom = RADIUS_BOOM * value;
        }
    }

    /// <summary>
    /// Tops the prepare queue up so that balls on the board plus balls pending equal level.maxBall.
    /// </summary>
    private void RandomBallDrop(int countSpecialBall = 0)
    {
        // The queue is rebuilt when it is missing or shorter than maxBall, which discards any
        // pending entries.
        if (ballPrepares == null || ballPrepares.Length < level.maxBall)
        {
            ToolDebug.Log("Reset Prepare Balls!");
            ballPrepares = new BallType[level.maxBall];
            count_ball_prepare = 0;
        }
        
        // Pending balls are not in listBalls yet, so dropAmount already includes them. With
        // maxBall 40, 35 balls on the board and 2 pending, only slots 2 to 4 are filled.
        int dropAmount = level.maxBall - listBalls.Count;
        for (int i = count_ball_prepare; i < dropAmount; i++)
        {            
            // Random.Range on ints excludes the upper bound, so the roll runs from 0 to 100. A
            // rateBird of 20 passes on 21 of those 101 values.
            if (countBirdInScreen < level.maxBird && Random.Range(0, 101) <= level.rateBird)
            {
                countBirdInScreen++;
                ballPrepares[i] = BallType.Bird;
            }
            else if (countBombInScreen < level.maxBomb)
            {
                countBombInScreen++;
                ballPrepares[i] = BallType.Bomb;
            }
            else
            {
                if (countSpecialBall > 0)
                {
                    ballPrepares[i] = specialBallRandom[Random.Range(0, specialBallRandom.Length)];
                    countSpecialBall--;
                }
                else
                {
                    ballPrepares[i] = BallType.Normal;
                }
            }
        }
        
        // Marks every slot up to dropAmount as pending before the queue is shuffled.
        count_ball_prepare = dropAmount;
        ArrayHelpers.Shuffle(ballPrepares, dropAmount);
    }

    /// <summary>
    /// Can be called while a drop is running. It only extends the queue, and the running
    /// DropGroupBalls keeps draining it.
    /// </summary>
    public void RespawnBall(int countSpecialBall = 0)
    {
        RandomBallDrop(countSpecialBall);        
        if (!isDroppingBall)
        {
            StartCoroutine(DropGroupBalls());
        }
    }

    /// <summary>
    /// Drops one batch every 0.1 s until the queue is empty. isDroppingBall stops RespawnBall from
    /// starting a second copy, and EndLimit and BonusTime wait on it.
    /// </summary>
    IEnumerator DropGroupBalls()
    {
        isDroppingBall = true;
        do
        {
            int randAmount;
            // With doors, one ball leaves per tick. From the top, Random.Range(4, 7) gives 4 to 6
            // balls per tick, capped at the number still pending.
            if (listInitBall.Count > 0)
            {
                randAmount = 1;
            }
            else
            {
                randAmount = Random.Range(4, 7);
            }
            if (randAmount > count_ball_prepare)
            {
                randAmount = count_ball_prepare;
            }

            for (int i = 0; i < randAmount; i++)
            {
                DropBall();
            }

            yield return waitDropball;
        }
        while (count_ball_prepare > 0);
        isDroppingBall = false;
    }

    /// <summary>
    /// Pushes away nearby balls so a new ball has space at the door; the radius is twice the touch
    /// distance.
    /// </summary>
    private void DoForceBallNearDoor(Vector3 position)
    {
        // At scale 1 the reach is 2.76. Each ball found there is pushed with force 3000 away from
        // the door position.
        ArrayCache<Ball> nearBalls = TSingleton<Container>.Instance.GetBallArround(position, radiusNearBall * 2);
        for (int i = 0; i < nearBalls.length; i++)
        {
            // GetBallArround never returns spent (None) balls, so this test passes for every entry
            // it gives back.
            if (nearBalls.array[i].type != BallType.None)
            {
                nearBalls.array[i].rigid.AddExplosionForce(3000, position, radiusNearBall * 2);
            }
        }
    }
    /// <summary>
    /// Steps round-robin through the doors: the index wraps to 0 when it is past the end, then is
    /// used and advanced.
    /// </summary>
    private Transform GetBalanceDoorInit()
    {
        if (indexDoorInit < 0 || indexDoorInit >= listInitBall.Count)
        {
            indexDoorInit = 0;            
        }
        return listInitBall[indexDoorInit++];
    }

    /// <summary>
    /// Builds the cumulative colour weights once per level; OnReadyPlay and ClearAll clear
    /// isLoadedRare. Example: weights 2, 3, 5 with colorLimit 3 give totals 2, 5, 10.
    /// </summary>
    private void LoadRareItem()
    {
        if (isLoadedRare)
        {
            return;
        }

        if (level.itemRares != null && level.itemRares.Length > 0)
        {
            // Sized to at least six entries and to colorLimit, so RandomColorItem can read index
            // colorLimit - 1.
            itemRares = new int[Mathf.Max(6, level.colorLimit)];
            itemRares[0] = level.itemRares[0];
            // Totals only the weights given; a colour past the last weight keeps a total of 0.
            for (int i = 1; i < level.colorLimit && i < level.itemRares.Length; i++)
            {
                itemRares[i] = level.itemRares[i] + itemRares[i - 1];
            }
        }
        else
        {
            itemRares = new int[6];
        }

        isLoadedRare = true;
    }

    /// <summary>
    /// Falls back to a uniform colour from 0 to colorLimit - 1 when fewer than six weights are
    /// given or the last total is not positive. Otherwise it picks by weight: with totals 2, 5, 10,
    /// a roll of 4 is below 5 and returns colour 1.
    /// </summary>
    public int RandomColorItem()
    {
        LoadRareItem();
        if (level.itemRares == null || level.itemRares.Length < 6 || itemRares[level.colorLimit - 1] <= 0)
        {
            return Random.Range(0, level.colorLimit);
        }

        int rare = Random.Range(0, itemRares[level.colorLimit - 1]);
        for (int i = 0; i < level.colorLimit; i++)
        {
            if (rare < itemRares[i])
            {
                return i;
            }
        }
        return level.colorLimit - 1;
    }

    /// <summary>
    /// Spawns at most one queued ball, possibly one collectible box, and any obstacle eggs, all at
    /// the same entry point.
    /// </summary>
    private void DropBall()
    {
        //create ball
        Vector3 position;
        Vector2 direction = new Vector2(0, 1);
        if (listInitBall.Count > 0)
        {
            Transform door = GetBalanceDoorInit();
            position = door.localPosition;
            direction = MathHelpers.DegreeToVector2(door.localEulerAngles.z);
            DoForceBallNearDoor(position);
        }
        else
        {
            // With no doors, the ball appears near the camera top, within ±2 in y and ±4 in x.
            position = new Vector3(0, myCamera.GetTopCamera(), 0);
            position.y += Random.Range(-2f, 2f);
            position.x = Random.Range(-4f, 4f);
        }
        // Takes the last pending slot, so the queue is used from the top down.
        if (count_ball_prepare > 0)
        {
            count_ball_prepare--;            
            int color = RandomColorItem();
            BallType type = ballPrepares[count_ball_prepare];            
            GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Ball);
            Ball ball = go.GetComponent<Ball>();
            ball.transform.SetParent(parentBalls);
            listBalls.Add(ball);            
            //init ball
            if (level.scaleBall <= 0)
            {
                level.scaleBall = 1f;
            }            
            ball.SetScaleBall(level.scaleBall);
            ball.Init(GetSpriteBall(BallType.Normal, color), color, position, direction);
            // Bombs get a countdown from minTimeBomb to minTimeBomb + 2, since the int upper bound
            // is exclusive. Every other type gets 0.
            int strong = type == BallType.Bomb ? Random.Range(level.minTimeBomb, level.minTimeBomb + 3) : 0;
            ball.SetTypeBall(type, strong, GetSpriteBall(type, color));
        }
        //create block item
        if (count_ball_prepare <= 0 && targetCollect > 0 && level.maxCollect > countEnableCollect && countEnableCollect < targetCollect)
        {
            GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.BlockItem);
            go.transform.SetParent(parentBlocks);
            go.transform.position = position;
            BlockItem item = go.GetComponent<BlockItem>();
            item.SetScaleBlock(level.scaleBall);
            // A colorCollect of 0 makes an uncoloured box. Any other value makes a box of a
            // weighted random colour.
            if (colorCollect == 0)
            {                
                item.InitBox(0, 0);
            }
            else
            {                
                int color = RandomColorItem();                
                item.InitBox(1, color);
            }
            listBlocks.Add(item);
            countEnableCollect++;
        }

        //drop obstacle
        DropObstacle(position);
    }

    /// <summary>
    /// For each Lock, ShirtColor or Oyster target, drops one egg when the count of that block type
    /// is below both the target's amount and its color field. Other target types are skipped.
    /// </summary>
    private void DropObstacle(Vector3 position)
    {
        BlockType type;
        int count;
        int color = 0;
        for (int i = 0; i < level.targets.Length; i++)
        {
            switch (level.targets[i].type)
            {
                case TargetType.Lock:
                    type = BlockType.Lock;
                    color = 1;
                    break;
                case TargetType.ShirtColor:
                    type = BlockType.ShirtColor;
                    color = 2;
                    break;
                case TargetType.Oyster:
                    type = BlockType.Oyster;
                    color = 2;
                    break;
                default:
                    type = BlockType.None;
                    break;
            }
            if (type == BlockType.None)
            {
                continue;
            }
            count = CountBlockType(type);
            if (count < level.targets[i].amount && count < level.targets[i].color)
            {
                //spawn egg obstacle
                GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.EggColor);
                go.transform.SetParent(parentBlocks);
                go.transform.position = position;
                Block item = go.GetComponent<Block>();
                item.SetScaleBlock(level.scaleBall);
                listBlocks.Add(item);
                item.Init(type, color, RandomColorItem(), false);
            }
        }
    }

    /// <summary>
    /// Linear count over listBlocks. DropObstacle calls it for each obstacle target on every
    /// dropped ball.
    /// </summary>
    private int CountBlockType(BlockType type)
    {
        int count = 0;
        for (int i = 0; i < listBlocks.Count; i++)
        {
            if (type == listBlocks[i].type)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Score grows with the square of the count. Clearing 3 balls gives 10 * 9 = 90 points, 5 give
    /// 250, and the bonus call with 10 gives 1000.
    /// </summary>
    private void SetScore(Vector3 position, int amount)
    {
        int newScore = 10 * (amount * amount);
        score += newScore;
        gui.SetScore(score);
        GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Score);
        AnimScore anim = go.GetComponent<AnimScore>();
        anim.SetScore(newScore, position, false);
    }

    /// <summary>
    /// Only move-limited levels spend a move. Reaching 0 starts EndLimit, which waits for the board
    /// to settle before deciding the result.
    /// </summary>
    private void SetLimit()
    {
        if (level.limitType == LimitType.Move)
        {
            level.limit--;
            gui.SetLimnit(level.limit);
            if (level.limit <= 0)
            {
                StartCoroutine(EndLimit());
            }
        }
    }

    /// <summary>
    /// Taps are refused while an action resolves, after the game ends, or once the limit is 0 or
    /// less, whatever the limit type.
    /// </summary>
    public bool IsStateStoping()
    {
        return isWait || isEndGame || level.limit <= 0;
    }

    /// <summary>
    /// Click With Ball
    /// </summary>
    /// <param name="ball"></param>
    public void CollectBall(Ball ball)
    {
        if (IsStateStoping())
        {
            return;
        }
        //use booster mode
        if (boosterManager.isUsing)
        {
            // Booster mode takes the whole tap: no move is spent and no group is searched here.
            boosterManager.UseBooster(ball);
            return;
        }
        if (ball.IsBallNoTouch())
        {
            return;
        }

        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Tap);
        tuttorials.CheckTuttorial();
        // Locks input from here. The no-match branch, WaitNextCollect, the end-of-bomb path or the
        // booster calls release it.
        isWait = true;
        sameColorBalls.Clear();

        // Tapping a special spends a move without needing a match.
        if (ball.IsSpecialBall())
        {
            DefenceEveryMove();
            StartCoroutine(CollectSpecialBall(ball));
        }
        else
        {
            sameColorBalls.Add(ball);
            // Flood-fills from entry 0, so sameColorBalls ends up holding the tapped ball followed
            // by every ball joined to it.
            FindNearBalls(0);
            int colorAmount = sameColorBalls.Count;            
            // A lone ball is not a move: nothing is spent and input unlocks at once.
            if (colorAmount >= 2)
            {
                DefenceEveryMove();
                // Runs while the matched balls are still listed in sameColorBalls, because both
                // obstacle checks measure from their positions.
                BoomNearObstacle();
                // Starts at 1 to skip the tapped ball. CreateSpecialBall either clears it or turns
                // it into a special.
                for (int i = 1; i < colorAmount; i++)
                {
                    BoomBall(sameColorBalls[i], radiusExplosionBall);
                }
                TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Explosion);
                SetScore(ball.transform.position, colorAmount);
                if (CreateSpecialBall(colorAmount, ball))
                {
                    colorAmount--;
                }
                // Refills for the removed balls before checking whether input can return.
                RespawnBall();
                CheckAllowTouch();
            }
            else
            {
                isWait = false;
                ToolDebug.Log("<color=yellow>FA Color Ball!</color>");
            }
        }
    }

    /// <summary>
    /// Counts as one move: spends a move and ticks every bomb down once.
    /// </summary>
    void DefenceEveryMove()
    {
        SetLimit();
        CountDownBomb();
    }

    /// <summary>
    /// Acts only while input is locked, so later calls after unlocking do nothing. Thriving balls
    /// spread, input unlocks, and every block gets its Defence call.
    /// </summary>
    void WaitNextCollect()
    {
        if (isWait)
        {
            DoThriving();
            isWait = false;
            for (int i = 0; i < listBlocks.Count; i++)
            {
                listBlocks[i].Defence();
            }
        }
    }

    /// <summary>
    /// A bomb at zero ends the game instead of unlocking input, but only once no bird is flying and
    /// no special is queued. Until then, the later BirdBoom or SpecialBoomAgain calls repeat this
    /// check.
    /// </summary>
    private void CheckAllowTouch()
    {
        if (CheckBombBoom())
        {
            ToolDebug.Log("==> BOOM BOMB <== " + countBirdFlying + ", " + specialBoomBalls.Count);
            if (countBirdFlying <= 0 && specialBoomBalls.Count <= 0)
            {
                isWait = false;
                StartCoroutine(EndLimit(true));
            }
            return;
        }
        WaitNextCollect();
    }

    private bool CheckBombBoom()
    {
        for (int i = 0; i < listBalls.Count; i++)
        {
            if (listBalls[i].IsBombBoom())
            {
                return true;
            }
        }
        return false;
    }

    bool IsContainBall(List<Ball> list, Ball ball)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (ball == list[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Measures distance in the x-y plane only; z is ignored for every range test here.
    /// </summary>
    private float GetDistance(Vector3 v1, Vector3 v2)
    {
        v1.z = 0;
        v2.z = 0;
        return Vector3.Distance(v1, v2);
    }

    /// <summary>
    /// Resolves a tap on a special: every special within radiusPlusSpecial is gathered, the others
    /// are consumed, and PlusSpecial picks one blast from their combined types.
    /// </summary>
    IEnumerator CollectSpecialBall(Ball ball)
    {
        TSingleton<SoundManager>.Instance.Play_Voices();
        List<BallType> typeNearBalls = new List<BallType>();
        List<int> colorBalls = new List<int>();
        // The tapped ball lies at distance 0, so this scan finds it along with the specials around
        // it.
        ArrayCache<Ball> arroundBall = GetBallArround(ball.cacheTransform.position, radiusPlusSpecial);
        for(int i=0;i< arroundBall.length;i++)
        {
            Ball nearBall = arroundBall.array[i];
            if (nearBall != null && nearBall.IsSpecialBall())
            {
                typeNearBalls.Add(nearBall.type);
                colorBalls.Add(nearBall.color);                
                // Every other special found is consumed: its colour is set to -1 and it is cleared
                // without a push.
                if (nearBall != ball)
                {
                    nearBall.color = -1;
                    BoomBall(nearBall, 0, false);
                }
            }
        }

        int color = 0;
        // Sorts the types by descending BallType value and moves each colour with its type, so
        // indices 0 and 1 name the two highest specials found.
        for (int i = 0; i < typeNearBalls.Count - 1; i++)
        {
            for (int j = i + 1; j < typeNearBalls.Count; j++)
            {
                if (typeNearBalls[i] < typeNearBalls[j])
                {
                    BallType tmp = typeNearBalls[i];
                    typeNearBalls[i] = typeNearBalls[j];
                    typeNearBalls[j] = tmp;

                    color = colorBalls[i];
                    colorBalls[i] = colorBalls[j];
                    colorBalls[j] = color;
                }
            }
        }

        // When a partner exists, the tapped ball hides for the 1.5 s joining effect, then takes
        // the colour and sprite of the highest type.
        if (typeNearBalls.Count >= 2)
        {
            ball.img.enabled = false;
            effectConnect.Play(GetSpriteBall(typeNearBalls[0], colorBalls[0]),
                GetSpriteBall(typeNearBalls[1], colorBalls[1]), ball.transform.position);
            yield return new WaitForSeconds(1.5f);
            effectConnect.Reset();

            ball.color = colorBalls[0];
            ball.img.sprite = GetSpriteBall(typeNearBalls[0], colorBalls[0]);
            ball.img.enabled = true;
        }
        // PlusSpecial chooses the blast from the full list of types, the tapped ball's own
        // included.
        PlusSpecial(ball, typeNearBalls.ToArray());
        yield return null;
    }

    /// <summary>
    /// Drains the queue by firing its head. Each blast calls back here, and once the queue is empty
    /// control passes to CheckAllowTouch.
    /// </summary>
    void SpecialBoomAgain()
    {
        if (specialBoomBalls.Count <= 0)
        {
            CheckAllowTouch();
        }
        else
        {
            CheckBoomSpecial(specialBoomBalls[0]);
        }
    }

    /// <summary>
    /// Ignores balls that are already queued. Colour specials wait at the back, so the line and
    /// package blasts ahead of them resolve first.
    /// </summary>
    void AddBoomSpecial(Ball ball)
    {
        if (!IsContainBall(specialBoomBalls, ball))
        {
            if (ball.type == BallType.Color)
            {
                specialBoomBalls.Add(ball);
            }
            else
            {
                specialBoomBalls.Insert(0, ball);
            }
        }
    }

    /// <summary>
    /// A null or already spent ball is removed and the next one is tried. Row, Column and Package
    /// fire at once. A Color special starts BoomMultiColor with Normal, which clears every ball of
    /// its colour. Any other type is only removed from the queue.
    /// </summary>
    public void CheckBoomSpecial(Ball ball)
    {        
        if (null == ball || ball.type == BallType.Normal)
        {
            specialBoomBalls.Remove(ball);
            SpecialBoomAgain();
            return;
        }
        switch (ball.type)
        {
            case BallType.Row:
            case BallType.Column:
            case BallType.Package:
                BoomSpecial(ball.type, ball);
                break;
            case BallType.Color:
                StartCoroutine(BoomMultiColor(ball, BallType.Normal));
                break;
            default:
                specialBoomBalls.Remove(ball);
                SpecialBoomAgain();
                break;
        }
    }

    /// <summary>
    /// Two colour specials clear the board, and one converts its colour to the strongest other
    /// type. Two packages make a size 1 package, and a package with a line makes a size 1 cross.
    /// Otherwise the strongest type fires, as a cross if two lines meet: Row plus Column gives a
    /// size 0 cross.
    /// </summary>
    void PlusSpecial(Ball ball, BallType[] arrayTypes)
    {
        anim_Character.OnHappy();
        BallType type;
        int amount = 0;
        // Queued first so that the blast it starts can remove it. BoomAllBall clears the queue
        // instead.
        specialBoomBalls.Add(ball);
        //check color Type
        amount = CountBallType(arrayTypes, BallType.Color);
        if (amount >= 2)
        {
            StartCoroutine(BoomAllBall(ball.cacheTransform.position));            
        }        
        else
        {
            if (amount == 1)
            {
                // When the colour special is alone, this returns Normal, and BoomMultiColor then
                // clears its colour instead of converting it.
                type = MaxType(arrayTypes, BallType.Color);
                StartCoroutine(BoomMultiColor(ball, type));
            }
            else
            {
                //check Package + Package
                amount = CountBallType(arrayTypes, BallType.Package);
                if (amount >= 2)
                {
                    BoomSpecial(BallType.Package, ball, 1);
                }
                else
                {
                    if (amount == 1)
                    {                        
                        if (countCrossType(arrayTypes) >= 1)
                        {
                            BoomSpecial(BallType.Cross, ball, 1);
                        }
                        else
                        {
                            BoomSpecial(BallType.Package, ball);
                        }
                    }
                    else
                    {
                        // No package is present on this path, so this is simply the highest type
                        // found.
                        type = MaxType(arrayTypes, BallType.Package);                        
                        if (countCrossType(arrayTypes) >= 2)
                        {
                            type = BallType.Cross;
                        }
                        BoomSpecial(type, ball);
                    }
                }
            }
        }
    }

    private int CountBallType(BallType[] arrayTypes, BallType type)
    {
        int amount = 0;
        for (int i = 0; i < arrayTypes.Length; i++)
        {
            if (type == arrayTypes[i])
            {
                amount++;
            }
        }
        return amount;
    }

    /// <summary>
    /// Starts from Normal, so only types with an enum value above Normal can be returned. With
    /// none, Normal comes back.
    /// </summary>
    private BallType MaxType(BallType[] arrayTypes, BallType ignore)
    {
        BallType type;
        BallType result = BallType.Normal;
        for (int i = 0; i < arrayTypes.Length; i++)
        {
            type = arrayTypes[i];
            if (ignore != type && type > result)
            {
                result = type;
            }
        }
        return result;
    }
    /// <summary>
    /// Row and Column both count as line types.
    /// </summary>
    private int countCrossType(BallType[] arrayTypes)
    {
        int amount = 0;
        for (int i = 0; i < arrayTypes.Length; i++)
        {
            if (arrayTypes[i] == BallType.Column || arrayTypes[i] == BallType.Row)
            {
                amount++;
            }
        }
        return amount;
    }

    /// <summary>
    /// Allocates the shared 50-entry ball buffer on first use.
    /// </summary>
    void LazyCacheBall()
    {
        if (!isLoadBallCache)
        {
            arroundBallCaches = new ArrayCache<Ball>();
            arroundBallCaches.array = new Ball[maxCacheBall];
            isLoadBallCache = true;
        }
    }

    /// <summary>
    /// Get Balls in radius
    /// </summary>
    /// <param name="position"></param>
    /// <param name="radius"></param>
    /// <returns></returns>
    public ArrayCache<Ball> GetBallArround(Vector3 position, float radius)
    {
        // Returns the shared arroundBallCaches buffer itself, not a copy, so callers read its
        // length entries before the next ball scan refills it. Null and None balls are skipped,
        // and hits past 50 are dropped.
        LazyCacheBall();

        Ball nearBall;
        Vector3 nearPosition;
        int index = 0;
        for (int i = 0; i < listBalls.Count; i++)
        {
            nearBall = listBalls[i];
            if (null == nearBall || nearBall.type == BallType.None)
            {
                continue;
            }
            nearPosition = nearBall.cacheTransform.position;
            if (GetDistance(position, nearPosition) <= radius)
            {
                if (index >= maxCacheBall)
                {
                    break;
                }
                arroundBallCaches.array[index++] = nearBall;
            }
        }
        arroundBallCaches.length = index;
        return arroundBallCaches;
    }

    /// <summary>
    /// Column hits balls in an x band, Row in a y band, Cross in both, and Package within a radius.
    /// size widens each by two base widths: at scale 1, a size 1 cross has half-width 0.75 + 1.5 =
    /// 2.25 and a size 1 package a radius of 1.7 + 3.4 = 5.1.
    /// </summary>
    private void BoomSpecial(BallType type, Ball ball, int size = 0)
    {
        LazyCacheBall();
        Ball nearBall;
        Vector3 hitPos;
        int index = 0;
        Vector3 centerPos = ball.cacheTransform.position;
        // Marks the ball as used before the scan, so the scan clears it as a plain ball and a chain
        // never queues it a second time.
        ball.type = BallType.Normal;
        specialBoomBalls.Remove(ball);
        Vector3 thick = Vector3.zero;
        float radius = 0;
        switch (type)
        {
            case BallType.Column:
                TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Rocket);
                thick = new Vector2(thickCrossBoom + size * 2 * thickCrossBoom, 0);
                break;
            case BallType.Row:
                TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Rocket);
                thick = new Vector2(0, thickCrossBoom + size * 2 * thickCrossBoom);
                break;
            case BallType.Cross:
                TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Rocket);
                thick = new Vector2(thickCrossBoom + size * 2 * thickCrossBoom, thickCrossBoom + size * 2 * thickCrossBoom);
                break;
            case BallType.Package:
                TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Bomb);
                radius = radiusPackageBoom + size * 2 * radiusPackageBoom;
                break;
        }
        for (int i = 0; i < listBalls.Count; i++)
        {
            nearBall = listBalls[i];
            if (null == nearBall || nearBall.type == BallType.None)
            {
                continue;
            }
            hitPos = nearBall.cacheTransform.position;
            // A ball is hit when it lies inside any active shape. Unused shapes stay at 0 and are
            // skipped.
            if ((thick.x > 0 && Mathf.Abs(centerPos.x - hitPos.x) <= thick.x) ||
                (thick.y > 0 && Mathf.Abs(centerPos.y - hitPos.y) <= thick.y) ||
                (radius > 0 && GetDistance(centerPos, hitPos) <= radius))
            {
                if (index >= maxCacheBall)
                {
                    break;
                }
                arroundBallCaches.array[index++] = nearBall;
            }
        }
        ball.color = -1;
        for (int i = 0; i < index; i++)
        {
            nearBall = arroundBallCaches.array[i];
            // Specials caught in the blast are queued rather than fired here, so each chain step
            // runs from SpecialBoomAgain.
            if (nearBall.IsSpecialBall())
            {
                AddBoomSpecial(nearBall);
            }
            else
            {
                BoomBall(nearBall, 0, false);
            }
        }
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Explosion);
        // The score counts every ball inside the shape, the source ball included.
        SetScore(centerPos, index);
        ShowEffectBoom(type, centerPos, size);
        BoomSpecialBlock(centerPos, thick, radius);
        RespawnBall();
        // Continues the chain last, after the board has been refilled and the blocks hit.
        SpecialBoomAgain();
    }

    /// <summary>
    /// Line effects repeat once for each unit of offset from -size to size, so size 1 draws three
    /// parallel lines. Cross draws both directions, and Package spawns one explosion and shakes the
    /// camera.
    /// </summary>
    private void ShowEffectBoom(BallType type, Vector3 position, int size)
    {
        float delta = 1;
        switch (type)
        {
            case BallType.Package:
                camShake.Play();
                GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.PackageExplosion);
                go.transform.position = position;
                break;
            case BallType.Row:
                float posy = position.y;
                for (int i = -size; i <= size; i++)
                {
                    go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.CrossExplosion);
                    position.y = posy + i * delta;
                    go.GetComponent<LineEffect>().Play(false, position);
                }
                break;
            case BallType.Column:
                float posx = position.x;
                for (int i = -size; i <= size; i++)
                {
                    go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.CrossExplosion);
                    position.x = posx + i * delta;
                    go.GetComponent<LineEffect>().Play(true, position);
                }
                break;
            case BallType.Cross:
                ShowEffectBoom(BallType.Row, position, size);
                ShowEffectBoom(BallType.Column, position, size);
                break;
        }
    }

    /// <summary>
    /// When converting (typeChange not Normal), only plain Normal balls of the colour qualify. When
    /// clearing, Ice, Bomb and Block balls of that colour are included too.
    /// </summary>
    public List<Ball> GetBallColor(int color, BallType typeChange)
    {
        List<Ball> target = new List<Ball>();
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];
            if (typeChange != BallType.Normal)
            {
                if (ball.type == BallType.Normal && ball.color == color)
                {
                    target.Add(ball);
                }
            }
            else
            {
                if (ball.type == BallType.Normal || ball.type == BallType.Ice || ball.type == BallType.Bomb ||
                    ball.type == BallType.Block)
                {
                    if (ball.color == color)
                    {
                        target.Add(ball);
                    }
                }
            }
        }
        return target;
    }

    /// <summary>
    /// Boom All Ball Eliminate
    /// </summary>
    /// <param name="ball"></param>
    /// <param name="typeChange"></param>
    /// <returns></returns>
    IEnumerator BoomMultiColor(Ball ball, BallType typeChange)
    {
        // Links each target ball to the source with a lightning effect, 0.1 s apart, then either
        // clears the targets or turns them into specials of typeChange. Converted balls join the
        // front of the queue, the rest are cleared with a push, and the whole set is scored
        // together.
        List<Ball> colorBalls = GetBallColor(ball.color, typeChange);
        Vector3 startPos = ball.cacheTransform.position;

        ball.ReadyBoom(BallType.Color);
        int length = colorBalls.Count;

        Lighting[] lights = new Lighting[length];
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_MultiColor);
        sameColorBalls.Clear();
        sameColorBalls.Add(ball);
        GameObject colorBoomEffect = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.ColorReadyBoom);
        colorBoomEffect.transform.position = ball.transform.position;
        for (int i = 0; i < length; i++)
        {
            Ball otherBall = colorBalls[i];
            GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.LightRender);
            lights[i] = go.GetComponent<Lighting>();
            lights[i].Play(otherBall.cacheTransform, startPos);
            otherBall.ReadyBoom(BallType.Normal);
            if (typeChange == BallType.Normal)
            {
                sameColorBalls.Add(otherBall);
            }
            else
            {
                // Each converted ball gets its own coin flip between Row and Column. typeChange is
                // overwritten but stays a line type, so the later checks still treat this as a
                // conversion.
                if (typeChange == BallType.Row || typeChange == BallType.Column)
                {
                    typeChange = (Random.value < 0.5f) ? BallType.Row : BallType.Column;
                    otherBall.SpecialBall(typeChange, GetSpriteBall(typeChange, otherBall.color));                    
                }
                else
                {
                    otherBall.SpecialBall(typeChange, GetSpriteBall(typeChange, otherBall.color));
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.1f);
        TSingleton<SoundManager>.Instance.StopSFX_SE();
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Bomb);
        TSingleton<PoolManager>.Instance.Respawn(colorBoomEffect.GetComponent<PoolProperties>());
        for (int i = 0; i < length; i++)
        {
            lights[i].Reset();
        }
        
        // Only a clearing blast damages nearby blocks, measured from sameColorBalls, which here
        // holds the source and all the targets.
        if (typeChange == BallType.Normal)
        {
            BoomNearBlock();
        }
        BoomBall(ball, 0, false);
        specialBoomBalls.Remove(ball);
        for (int i = 0; i < length; i++)
        {
            Ball otherBall = colorBalls[i];
            // Targets that were destroyed or spent (None) during the waits are skipped.
            if (null == otherBall || otherBall.type == BallType.None)
            {
                continue;
            }
            if (otherBall.IsSpecialBall())
            {
                specialBoomBalls.Insert(0, otherBall);
            }
            else
            {
                BoomBall(otherBall, radiusExplosionBall);
            }
        }
        SetScore(ball.cacheTransform.position, length);
        SpecialBoomAgain();
        yield return null;
    }

    /// <summary>
    /// Balls are sorted by distance, and when the next ball lies outside the ring, the same index
    /// is retried after the radius grows by 1 and 0.1 s passes. A ball 3.4 units away is hit after
    /// three waits, at radius 4.
    /// </summary>
    IEnumerator BoomAllBall(Vector3 position)
    {
        // BonusTime waits on isBooming until the ring has finished.
        isBooming = true;        
        // Queued specials are dropped; the ring clears them as plain balls.
        specialBoomBalls.Clear();        
        SortCircleBalls(position);
        // Iterates over a snapshot, because BoomBall removes entries from listBalls.
        Ball[] arrayBall = listBalls.ToArray();
        Ball ball;
        float radius = 1f;
        bigBangEffect.position = position;
        bigBangEffect.gameObject.SetActive(true);
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Bomb);
        camShake.Play();
        BoomAllBlock();
        for (int i = 0; i < arrayBall.Length; i++)
        {
            ball = arrayBall[i];            
            if (GetDistance(position, ball.cacheTransform.position) <= radius)
            {                
                BoomBall(ball, 0, false);
            }
            else
            {
                i--;
                radius++;
                yield return new WaitForSeconds(0.1f);
            }
        }
        SetScore(position, arrayBall.Length);
        bigBangEffect.gameObject.SetActive(false);
        RespawnBall();
        // Ends the turn directly instead of draining the queue, which was emptied above.
        WaitNextCollect();
        isBooming = false;
        yield return null;
    }

    /// <summary>
    /// A ball leaves listBalls only when it can be boomed and Boom reports true. Balls that survive
    /// a hit stay listed.
    /// </summary>
    private void BoomBall(Ball ball, float radiusExplosion, bool isExplosion = true)
    {
        if (ball.CanBoomBall() && ball.Boom(radiusExplosion, isExplosion, true))
        {
            listBalls.Remove(ball);
        }
    }

    /// <summary>
    /// Groups under 5 simply clear the tapped ball. From 5 up the ball is first hit in place, and
    /// if it is still Normal, Bomb or Bird it becomes a special: 5 gives Row, 6 Column, 7 or 8
    /// Package, 9 or more Color. Returns whether a special was made.
    /// </summary>
    private bool CreateSpecialBall(int amount, Ball ball)
    {
        if (amount >= 5)
        {
            int color = ball.color;
            ball.Boom(radiusExplosionBall, true, false);
            ball.readyColor.Reset();
            if (ball.type != BallType.Normal && ball.type != BallType.Bomb && ball.type != BallType.Bird)
            {
                return false;
            }
            else
            {
                BallType type;
                switch (amount)
                {
                    case 5:
                        type = BallType.Row;
                        break;
                    case 6:
                        type = BallType.Column;
                        break;
                    case 7:
                        type = BallType.Package;
                        break;
                    case 8:
                        type = BallType.Package;
                        break;
                    case 9:
                        type = BallType.Color;
                        break;
                    default:
                        type = BallType.Color;
                        break;
                }
                ball.SpecialBall(type, GetSpriteBall(type, color));

                return true;
            }
        }
        BoomBall(ball, radiusExplosionBall);
        return false;
    }

    /// <summary>
    /// Clears every bomb whose countdown (strong) is 2 or less, each with a package effect, and
    /// shakes the camera once if any went off.
    /// </summary>
    public void BoomAllZeroBomb()
    {
        LazyCacheBall();

        int index = 0;
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];

            if (ball.type == BallType.Bomb && ball.strong <= 2)
            {
                arroundBallCaches.array[index++] = ball;
            }
        }
        for (int i = 0; i < index; i++)
        {
            ball = arroundBallCaches.array[i];
            BoomBall(ball, 0, false);
            ShowEffectBoom(BallType.Package, ball.cacheTransform.position, 0);
        }
        if (index > 0)
        {
            camShake.Play();
        }
    }

    /// <summary>
    /// Callback
    /// </summary>
    /// <param name="ball"></param>
    public void BirdBoom(Ball ball)
    {
		// Called when a bird reaches a ball. A special it hits joins the queue if a chain is
		// running, or else starts one. When the last bird has landed and no chain remains, the
		// turn ends through CheckAllowTouch.
		countBirdFlying--;
        if (null != ball)
        {
            if (ball.IsSpecialBall())
            {
                if (specialBoomBalls.Count > 0)
                {
                    AddBoomSpecial(ball);
                }
                else
                {
                    CheckBoomSpecial(ball);
                }
            }
            else
            {
                BoomBall(ball, radiusExplosionBall);
            }
        }
        if (countBirdFlying <= 0 && specialBoomBalls.Count <= 0)
        {
            CheckAllowTouch();
        }
    }

    /// <summary>
    /// The same landing bookkeeping for a block target, which takes one hit with colour -1.
    /// </summary>
    public void BirdBoom(Block block)
    {
        if (null != block)
        {
            block.Attack(-1);
        }
        countBirdFlying--;
        if (countBirdFlying <= 0 && specialBoomBalls.Count <= 0)
        {
            CheckAllowTouch();
        }
    }

    /// <summary>
    /// Allocates the block buffer with maxLengthObstacle (40) entries, shared by the block scans
    /// below.
    /// </summary>
    void LoadCacheBlock()
    {
        if (!isLoadBlockCache)
        {
            arroundBlockCaches = new ArrayCache<Block>();
            arroundBlockCaches.array = new Block[maxLengthObstacle];
            isLoadBlockCache = true;
        }
    }

    void BoomNearObstacle()
    {
        BoomNearBlock();
        BoomNearFlower();
    }

    /// <summary>
    /// Opens each flower or thriving ball within radiusObstacle of a matched ball. Only the first
    /// matched ball in range decides, and it must have strong 0 or less or be a bomb. At most 40
    /// are collected.
    /// </summary>
    void BoomNearFlower()
    {
        LazyCacheBall();

        Vector3 pos, thePos;
        int index = 0;
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];
            if (ball.type == BallType.Flower || ball.type == BallType.Thriving)
            {
                pos = ball.cacheTransform.position;
                for(int j = 0; j < sameColorBalls.Count; j++)
                {
                    thePos = sameColorBalls[j].cacheTransform.position;
                    if ((GetDistance(thePos, pos) <= radiusObstacle))
                    {
                        if (index >= maxLengthObstacle)
                        {
                            break;
                        }
                        if (sameColorBalls[j].strong <= 0 || sameColorBalls[j].type == BallType.Bomb)
                        {
                            arroundBallCaches.array[index++] = ball;
                        }
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < index; i++)
        {
            ball = arroundBallCaches.array[i];
            if (ball.type == BallType.Flower)
            {
                ball.OpenFlower();
            }
            else if (ball.type == BallType.Thriving)
            {
                ball.OpenThriving();
            }
        }
    }

    /// <summary>
    /// Hits up to 40 blocks once each with colour -1. The board-clearing blast uses this.
    /// </summary>
    void BoomAllBlock()
    {
        LoadCacheBlock();
        int index = 0;
        for (int i = 0; i < listBlocks.Count; i++)
        {
            if (index >= maxLengthObstacle)
            {
                break;
            }
            arroundBlockCaches.array[index++] = listBlocks[i];
        }
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Block);
        for (int i = 0; i < index; i++)
        {
            arroundBlockCaches.array[i].Attack(-1);
        }
    }

    /// <summary>
    /// Hits each block whose edge lies within radiusObstacle of a group ball and whose IsNearBoom
    /// accepts the group colour. Distance is taken to the block centre minus its range. Only the
    /// first group ball in range decides, and it must have strong 0 or less or be a bomb.
    /// </summary>
    void BoomNearBlock()
    {
        LoadCacheBlock();

        Vector3 thePos;
        Block block;
        int index = 0;
        // Needs a non-empty sameColorBalls. Every caller puts the source ball at index 0 first.
        int color = sameColorBalls[0].color;
        for (int i = 0; i < listBlocks.Count; i++)
        {
            block = listBlocks[i];            
            for(int j=0;j< sameColorBalls.Count;j++)
            {
                thePos = sameColorBalls[j].cacheTransform.position;
                if ((GetDistance(thePos, block.cacheTransform.position) - block.range <= radiusObstacle) && block.IsNearBoom(color))
                {
                    if (index >= maxLengthObstacle)
                    {
                        break;
                    }
                    if (sameColorBalls[j].strong <= 0 || sameColorBalls[j].type == BallType.Bomb)
                    {
                        arroundBlockCaches.array[index++] = block;
                    }
                    break;
                }
            }            
        }

        if (index > 0)
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Block);
        }
        for (int i = 0; i < index; i++)
        {
            arroundBlockCaches.array[i].Attack(color);
        }
    }

    /// <summary>
    /// Boom by Row, Column, Cross, Package
    /// </summary>
    /// <param name="position"></param>
    /// <param name="thick"></param>
    /// <param name="radius"></param>
    void BoomSpecialBlock(Vector2 position, Vector2 thick, float radius = 0)
    {
        // Uses the same shapes as BoomSpecial, widened by each block's range. For a package the
        // radius is then passed as both thicknesses, so IsSpecialBoom sees the blast size in
        // either case.
        LoadCacheBlock();

        Vector3 hit;
        int index = 0;
        float rangeItem = 0;
        for (int i = 0; i < listBlocks.Count; i++)
        {
            hit = listBlocks[i].cacheTransform.position;
            rangeItem = listBlocks[i].range;
            if ((thick.x > 0 && Mathf.Abs(position.x - hit.x) - rangeItem <= thick.x) ||
                (thick.y > 0 && Mathf.Abs(position.y - hit.y) - rangeItem <= thick.y) ||
                (radius > 0 && GetDistance(position, hit) - rangeItem <= radius))
            {
                if (index >= maxLengthObstacle)
                {
                    break;
                }
                arroundBlockCaches.array[index++] = listBlocks[i];
            }
        }
        if (index > 0)
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Block);
        }
        if (radius > 0)
        {
            thick = new Vector2(radius, radius);
        }
        Block block;
        for (int i = 0; i < index; i++)
        {
            block = arroundBlockCaches.array[i];
            if (block.IsSpecialBoom(thick))
            {
                block.Attack(-1);
            }
        }
    }

    /// <summary>
    /// Single hit with colour -1, used by the block bomb booster.
    /// </summary>
    void BoomOneBlock(Block block)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Block);
        block.Attack(-1);
    }

    /// <summary>
    /// Counts a Thriving target and removes the ball. Clearing isThrivingBall makes the next
    /// DoThriving call skip spreading once.
    /// </summary>
    public void BoomThriving(Ball ball)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Flower);
        isThrivingBall = false;
        CheckCollectTarget(TargetType.Thriving, ball.cacheTransform.position);        
        listBalls.Remove(ball);
    }

    /// <summary>
    /// Every 0.5 s, groups touchable non-special balls into connected same-colour clusters and
    /// previews what a tap would create. Sizes 5, 6, 7 to 8 and 9 or more show the Row, Column,
    /// Package and Color sprites, matching CreateSpecialBall; smaller clusters get their plain
    /// sprite back.
    /// </summary>
    IEnumerator FindSpecialBall()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            // Marks balls already placed in a cluster, so each cluster is walked once per pass; it
            // has room for maxBall + 20.
            Ball[] ballChecked = new Ball[level.maxBall + 20];
            int countChecked = 0;
            for (int i = 0; i < listBalls.Count; i++)
            {
                Ball ball = listBalls[i];
                if (ball.IsSpecialBall() || ball.IsBallNoTouch())
                {
                    continue;
                }

                bool isChecked = false;
                for (int j = 0; j < countChecked; j++)
                {
                    if (ball == ballChecked[j])
                    {
                        isChecked = true;
                        break;
                    }
                }
                if (isChecked)
                {
                    continue;
                }
                ballChecked[countChecked++] = ball;

                List<Ball> connectBall = new List<Ball>();
                connectBall.Add(ball);
                int index;
                // Breadth-first growth: connectBall is extended while it is walked, so index ends
                // equal to the cluster size.
                for (index = 0; index < connectBall.Count; index++)
                {
                    Ball theBall = connectBall[index];
                    ArrayCache<Ball> arroundBall = GetBallArround(theBall.transform.position, radiusNearBall);
                    for (int j = 0; j < arroundBall.length; j++)
                    {
                        Ball nearBall = arroundBall.array[j];
                        if (nearBall.IsSameColorBall(theBall.color) && !IsContainBall(connectBall, nearBall))
                        {
                            connectBall.Add(nearBall);
                            ballChecked[countChecked++] = nearBall;
                        }
                    }
                }
                if (index >= 5)
                {
                    Sprite sprite = null;
                    if (index >= 9)
                    {
                        sprite = TSingleton<DataManager>.Instance.GetSpriteBlockBall(BallType.Color, ball.color);
                    }
                    else if (index >= 7)
                    {
                        sprite = TSingleton<DataManager>.Instance.GetSpriteBlockBall(BallType.Package, ball.color);
                    }
                    else if (index >= 6)
                    {
                        sprite = TSingleton<DataManager>.Instance.GetSpriteBlockBall(BallType.Column, ball.color);
                    }
                    else
                    {
                        sprite = TSingleton<DataManager>.Instance.GetSpriteBlockBall(BallType.Row, ball.color);
                    }
                    for (int j = 0; j < connectBall.Count; j++)
                    {
                        if (connectBall[j].type == BallType.Normal)
                        {
                            connectBall[j].img.sprite = sprite;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < connectBall.Count; j++)
                    {
                        if (connectBall[j].type == BallType.Normal)
                        {
                            connectBall[j].img.sprite = TSingleton<DataManager>.Instance.GetSpriteBall(BallType.Normal, connectBall[j].color, 0);
                        }
                    }
                }
                // Stops the pass early once as many balls have been marked as the board holds.
                if (countChecked >= listBalls.Count)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A bird ball has left the board, so the on-screen count drops. A flying bird is counted until
    /// its BirdBoom callback.
    /// </summary>
    public void BornBirdBall(Vector3 position)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Bird);
        countBirdInScreen--;
        GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Bird);
        BirdMovement bird = go.GetComponent<BirdMovement>();
        GetTargetBird(bird, position);
        countBirdFlying++;
    }

    /// <summary>
    /// Recursive flood fill: each call scans around one entry, appends unseen same-colour
    /// neighbours, then recurses on the next entry until the list stops growing. The recursion
    /// depth equals the group size.
    /// </summary>
    void FindNearBalls(int index)
    {
        Ball ball = sameColorBalls[index];
        ArrayCache<Ball> arroundBall = GetBallArround(ball.transform.position, radiusNearBall);
        Ball nearBall;
        for (int i = 0; i < arroundBall.length; i++)
        {
            nearBall = arroundBall.array[i];            
            if (nearBall.IsSameColorBall(ball.color) && !IsContainBall(sameColorBalls,nearBall))
            {
                sameColorBalls.Add(nearBall);
            }
        }
        index++;
        if (index < sameColorBalls.Count)
        {
            FindNearBalls(index);
        }
    }

    /// <summary>
    /// Ticks every bomb once and plays the tick sound once if any bomb counted down.
    /// </summary>
    void CountDownBomb()
    {
        bool checkPlaySound = false;
        for (int i = 0; i < listBalls.Count; i++)
        {
            if (listBalls[i].BombCountDown())
            {
                checkPlaySound = true;
            }
        }
        if (checkPlaySound)
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_BombTick);
        }
    }

    /// <summary>
    /// The first call after a thriving ball was cleared only sets isThrivingBall again. Otherwise
    /// one random neighbour of any thriving ball becomes thriving, and each Thriving target among
    /// the first four is set to the old count plus one.
    /// </summary>
    void DoThriving()
    {
        if (!isThrivingBall)
        {
            isThrivingBall = true;            
            return;
        }
        int countThriving = 0;
        List<Ball> canThriving = new List<Ball>();
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];
            if (ball.type == BallType.Thriving)
            {                
                countThriving++;
                ArrayCache<Ball> arroundBall = GetBallArround(ball.transform.position, radiusNearBall);
                Ball nearBall;
                for (int j = 0; j < arroundBall.length; j++)
                {
                    nearBall = arroundBall.array[j];
                    if (IsBallCanThriving(nearBall) && !IsContainBall(canThriving, nearBall))
                    {
                        canThriving.Add(nearBall);
                    }
                }
            }
        }
        if (canThriving.Count > 0)
        {            
            ball = canThriving[Random.Range(0, canThriving.Count)];
            ball.readyColor.Reset();            
            ball.SetTypeBall(BallType.Thriving, 0, GetSpriteBall(BallType.Thriving));
            socolaAppear.transform.position = ball.transform.position;
            socolaAppear.SetActive(false);
            socolaAppear.SetActive(true);
            // Reads the first four targets, as CheckCollectTarget does, so targets must hold at
            // least four entries.
            for (int i = 0; i < 4; i++)
            {
                if (level.targets[i].type == TargetType.Thriving)
                {                    
                    level.targets[i].amount = countThriving + 1;
                    gui.UpdateTarget(i, countThriving + 1);
                }
            }
        }
    }

    /// <summary>
    /// Normal, bomb and bird balls can be taken over, and so can specials that are not waiting in
    /// the queue.
    /// </summary>
    private bool IsBallCanThriving(Ball nearBall)
    {
        return nearBall.type == BallType.Normal || nearBall.type == BallType.Bomb || nearBall.type == BallType.Bird ||
            (nearBall.IsSpecialBall() && !specialBoomBalls.Contains(nearBall));
    }

    /// <summary>
    /// find target to calculator blocks
    /// </summary>
    /// <param name="bird"></param>
    /// <param name="position"></param>
    void GetTargetBird(BirdMovement bird, Vector3 position)
    {
        // Prefers a random bird-target block visible on camera, then a visible strong, special,
        // flower, bomb or thriving ball, and last any ball at all. Candidate indices go into
        // saveIndexs.
        int count = 0;
        for (int i = 0; i < listBlocks.Count; i++)
        {
            Block block = listBlocks[i];
            if (Block.IsBlockBirdTarget(block.type))
            {
                if (myCamera.IsVisibleCamera(block.cacheTransform.position.y, 0.6f))
                {
                    saveIndexs[count++] = i;
                }
            }
        }
        if (count > 0)
        {
            bird.Attack(listBlocks[saveIndexs[Random.Range(0, count)]], position);
        }
        else
        {
            count = 0;
            Ball ball;
            for (int i = 0; i < listBalls.Count; i++)
            {
                ball = listBalls[i];
                if (ball.IsBallStrong() || ball.IsSpecialBall() || ball.type == BallType.Flower || ball.type == BallType.Bomb || ball.type == BallType.Thriving)
                {
                    if (myCamera.IsVisibleCamera(ball.cacheTransform.position.y, 0.6f))
                    {
                        saveIndexs[count++] = i;
                    }
                }
            }
            if (count > 0)
            {
                bird.Attack(listBalls[saveIndexs[Random.Range(0, count)]], position);
            }
            else
            {
                // Falls back to any ball on the board, which expects listBalls to hold at least
                // one.
                bird.Attack(listBalls[Random.Range(0, listBalls.Count)], position);
            }
        }
    }

    /// <summary>
    /// sort balls by distance to center
    /// </summary>
    /// <param name="center"></param>
    void SortCircleBalls(Vector3 center)
    {
        // Reorders listBalls in place, nearest to the centre first.
        listBalls.Sort(delegate (Ball x, Ball y)
        {
            return GetDistance(center, x.cacheTransform.position).CompareTo
            (GetDistance(center, y.cacheTransform.position));
        });
    }

    /// <summary>
    /// Picks uniformly among flower balls, or returns null if there are none. The three helpers
    /// below follow the same pattern with their own tests.
    /// </summary>
    Ball GetRandomFlowerBall()
    {
        Ball[] candidates = new Ball[listBalls.Count];
        int index = 0;
        for (int i = 0; i < listBalls.Count; i++)
        {
            if (listBalls[i].type == BallType.Flower)
            {
                candidates[index++] = listBalls[i];
            }
        }
        if (index > 0)
        {
            return candidates[Random.Range(0, index)];
        }
        return null;
    }

    Ball GetRandomSpecialBall()
    {
        Ball[] candidates = new Ball[listBalls.Count];
        int index = 0;
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];
            if (ball.IsSpecialBall())
            {
                candidates[index++] = listBalls[i];
            }
        }
        if (index > 0)
        {
            return candidates[Random.Range(0, index)];
        }
        return null;
    }

    Ball GetRandomColorBall(int color)
    {
        Ball[] candidates = new Ball[listBalls.Count];
        int index = 0;
        for (int i = 0; i < listBalls.Count; i++)
        {
            if (listBalls[i].IsSameColorBall(color))
            {
                candidates[index++] = listBalls[i];
            }
        }
        if (index > 0)
        {
            return candidates[Random.Range(0, index)];
        }
        return null;
    }

    Ball GetRandomBubbleBall()
    {
        Ball[] candidates = new Ball[listBalls.Count];
        int index = 0;
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];
            if (ball.CanBubbleBall())
            {
                candidates[index++] = listBalls[i];
            }
        }
        if (index > 0)
        {
            return candidates[Random.Range(0, index)];
        }
        return null;
    }

    /// <summary>
    /// Does nothing after the game ends or when no ball can take a bubble. Otherwise it sends a
    /// bubble from startPos to a random eligible ball.
    /// </summary>
    public void BornBubble(Vector3 startPos)
    {
        if (isEndGame)
        {
            return;
        }
        Ball ball = GetRandomBubbleBall();
        if (null != ball)
        {
            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_FishBubble);
            GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Bubble);
            BubbleMovement bubble = go.GetComponent<BubbleMovement>();
            bubble.Attack(ball, startPos);
        }
    }

    /// <summary>
    /// Turns a ball into Ice with strength 1, or 2 if it was already Ice.
    /// </summary>
    public void SetBubbleBall(Ball ball)
    {
        int value = 1;
        if (ball.type == BallType.Ice)
        {
            value++;
        }
        ball.SetTypeBall(BallType.Ice, value, TSingleton<DataManager>.Instance.GetSpriteBall(BallType.Ice, ball.color, value));
    }

    #endregion

    /// <summary>
    /// Empties the lists and the board without returning objects to the pool. LoadObjectFromJson
    /// calls it before building.
    /// </summary>
    public void ClearAllMaker()
    {
        listBlocks.Clear();
        cameraPoints.Clear();
        listBalls.Clear();
        boardManager.Clear();
    }

    /// <summary>
    /// Adds moves and reopens play by clearing the end flags. It also clears bombs with a countdown
    /// of 2 or less.
    /// </summary>
    public void SaveMe(int value)
    {
        level.limit += value;
        gui.SetLimnit(level.limit);
        isWait = false;
        isEndGame = false;
        isWin = false;
        TSingleton<SoundManager>.Instance.Play_Voices();
        anim_Character.OnHappy();
        BoomAllZeroBomb();
    }

    /// <summary>
    /// Stops every coroutine of this object, including the preview loop and any drop. It returns
    /// balls, doors and water to the pool, calls Boom on blocks and camera points, and resets
    /// counters and flags so the next load starts from zero.
    /// </summary>
    public void ClearAll()
    {
        StopAllCoroutines();
        for (int i = 0; i < listBalls.Count; i++)
        {
            listBalls[i].Reset();
            listBalls[i].Respawn();
        }
        listBalls.Clear();

        for (int i = 0; i < listBlocks.Count; i++)
        {
            listBlocks[i].Boom();
        }
        listBlocks.Clear();

        for (int i = 0; i < cameraPoints.Count; i++)
        {
            cameraPoints[i].Boom();
        }
        cameraPoints.Clear();

        for (int i = 0; i < listInitBall.Count; i++)
        {
            TSingleton<PoolManager>.Instance.Respawn(listInitBall[i].GetComponent<PoolProperties>());
        }
        listInitBall.Clear();
        boardManager.Clear();
        if (null != water)
        {
            TSingleton<PoolManager>.Instance.Respawn(water.GetComponent<PoolProperties>());
        }
        indexPointCamera = 0;
        score = 0;
        countBirdFlying = 0;
        countBirdInScreen = 0;
        countBombInScreen = 0;
        countEnableCollect = 0;
        countFlyingTarget = 0;
        indexPointCamera = 0;
        count_ball_prepare = 0;
        isThrivingBall = false;
        isBooming = false;
        isDroppingBall = false;
        isLoadedRare = false;
        itemRares = new int[6];
        borderLayer.SetActive(false);
        boosterManager.Reset();
    }

    /// <summary>
    /// A box reached its goal. Lowering both the on-board count and the remaining target lets
    /// DropBall spawn the next box, and the refill follows.
    /// </summary>
    public void Collectible(Vector3 position)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Diamond);
        CheckCollectTarget(TargetType.Collectible, position);        
        countEnableCollect--;
        targetCollect--;
        RespawnBall();
    }

    /// <summary>
    /// Moves the camera to 4 units above the next camera point. Past the last point it heads for
    /// endPoint.
    /// </summary>
    public void BallDropOver()
    {
        indexPointCamera++;
        if (indexPointCamera >= cameraPoints.Count)
        {
            StartCameraFollow(endPoint.position);
        }
        else
        {
            StartCameraFollow(cameraPoints[indexPointCamera].cacheTransform.position + deltaCamera);
        }
    }

    /// <summary>
    /// Keeps the view's bottom at least 0.35 above endPoint. A lower goal has its y replaced by the
    /// value SetBottomCamView returns.
    /// </summary>
    void StartCameraFollow(Vector3 position)
    {
        if (myCamera.GetBottomCamView(position.y) > (endPoint.position.y + deltaBottom))
        {
            myCamera.GoTo(position);
        }
        else
        {
            position.y = myCamera.SetBottomCamView(endPoint.position.y + deltaBottom);
            myCamera.GoTo(position);
        }
    }

    /// <summary>
    /// Capacity of the block buffer and the cap for the block and flower scans.
    /// </summary>
    static int maxLengthObstacle = 40;
    #region Level Detail

    /// <summary>
    /// Loads from Resources using a three-digit name, so level 7 reads Levels/007. A missing file
    /// leaves level unchanged.
    /// </summary>
    public void LoadJsonLevel(int number)
    {
        TextAsset textLevel = Resources.Load("Levels/" + number.ToString("D3")) as TextAsset;
        if (null == textLevel)
        {
            return;
        }
        level = JsonUtility.FromJson<Level>(textLevel.text);
    }

    /// <summary>
    /// Builds the level: scaled radii, blocks sorted by category, the collect target, balls, tiles
    /// and colliders. Coordinates are passed through LevelMaker.UnRound and written back into the
    /// level data.
    /// </summary>
    public void LoadObjectFromJson()
    {
        if (level != null)
        {
            ClearAllMaker();
            if (level.scaleBall <= 0)
            {
                level.scaleBall = 1;
            }
            setScaleRadius(level.scaleBall);


            GameObject go;
            //create block from Data
            for (int i = 0; i < level.blocks.Count; i++)
            {
                BlockMaker block = level.blocks[i];
                block.posx = LevelMaker.UnRound(block.posx);
                block.posy = LevelMaker.UnRound(block.posy);
                block.sclx = LevelMaker.UnRound(block.sclx);
                block.scly = LevelMaker.UnRound(block.scly);
                block.rot = LevelMaker.UnRound(block.rot);
                go = TSingleton<DataManager>.Instance.GetBlockByType(block.type);
                if (null != go)
                {
                    go.transform.SetParent(parentBlocks);
                    go.transform.localPosition = new Vector3(block.posx, block.posy, 0);
                    go.transform.localScale = new Vector3(block.sclx, block.scly, 1);
                    go.transform.localEulerAngles = new Vector3(0, 0, block.rot);
                    Block theBlock = go.GetComponent<Block>();
                    theBlock.SetScaleBlock(level.scaleBall);
                    if (Block.IsBlockAddList(block.type))
                    {
                        listBlocks.Add(theBlock);
                        
                        // A negative colour in the data asks for a weighted random colour.
                        if (block.color < 0)
                        {
                            block.color = RandomColorItem();
                        }
                        theBlock.Init(block.type, block.strong, block.color, block.isLock);
                        if (block.type == BlockType.Item)
                        {
                            countEnableCollect++;
                        }
                    }
                    else if (block.type == BlockType.CameraPoint)
                    {
                        cameraPoints.Add(theBlock);
                        go.GetComponent<CameraPoint>().OnListenBall();
                    }
                    else if (block.type == BlockType.InitBall)
                    {
                        listInitBall.Add(go.transform);
                    }
                    else if (block.type == BlockType.Water)
                    {
                        water = go;
                    }
                }
            }
            endPoint.localPosition = new Vector3(0, LevelMaker.UnRound(level.yEndPoint), 0);
            if (level.maxCollect <= 0)
            {
                boxCollect.gameObject.SetActive(false);
            }
            else
            {
                boxCollect.gameObject.SetActive(true);
                boxCollect.localPosition = new Vector3(0, LevelMaker.UnRound(level.yBoxCollect), 0);
            }
            // Reads the first four targets; the last Collectible target found sets targetCollect
            // and colorCollect.
            for (int i = 0; i < 4; i++)
            {
                if (level.targets[i].type == TargetType.Collectible)
                {
                    targetCollect = level.targets[i].amount;
                    colorCollect = level.targets[i].color;
                }
            }

            //create ball from Data
            BallMaker ball;
            int color = 0;
            for (int i = 0; i < level.balls.Count; i++)
            {
                ball = level.balls[i];
                ball.posx = LevelMaker.UnRound(ball.posx);
                ball.posy = LevelMaker.UnRound(ball.posy);
                if (ball.color < 0)
                {
                    color = RandomColorItem();
                }
                else
                {
                    color = ball.color;
                }
                go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.Ball);
                if (null != go)
                {
                    go.transform.SetParent(parentBalls);
                    Ball theBall = go.GetComponent<Ball>();
                    theBall.SetScaleBall(level.scaleBall);                    
                    Sprite sprite = GetSpriteBall(ball.type, color, ball.strong);
                    theBall.Init(GetSpriteBall(BallType.Normal, color), color,
                    new Vector3(ball.posx, ball.posy, 0), Vector2.zero);
                    // Specials are set through SpecialBall. Every other type goes through
                    // SetTypeBall along with its strength.
                    if (Ball.IsSpecialBall(ball.type))
                    {
                        theBall.SpecialBall(ball.type, sprite);
                    }
                    else
                    {
                        theBall.SetTypeBall(ball.type, ball.strong, sprite);
                    }
                    listBalls.Add(theBall);
                    if (ball.type == BallType.Bomb)
                    {
                        countBombInScreen++;
                    }
                }
            }

            //load Board and Block Collider from Data
            boardManager.LoadTile(level.tiles);
            boardManager.LoadCollider(level.colliders);
        }
        // Runs even when no level is loaded.
        eviroment.SetActive(true);
        borderLayer.SetActive(true);
        myCamera.Reset();
    }

    /// <summary>
    /// Block bomb booster: one hit on the block, then input is unlocked. No move is spent here.
    /// </summary>
    public void BombAttack(Block block)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_SingleBooster);
        BoomOneBlock(block);
        isWait = false;
    }

    /// <summary>
    /// Ball bomb booster: damages blocks near the ball as a one-ball group, then clears it with a
    /// push.
    /// </summary>
    public void BombAttack(Ball ball)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_SingleBooster);
        sameColorBalls.Clear();
        sameColorBalls.Add(ball);
        BoomNearBlock();
        BoomBall(ball, radiusExplosionBall);
        isWait = false;
    }

    private float GetAxisVector3(Vector3 value, bool isRow)
    {
        return isRow ? value.y : value.x;
    }

    /// <summary>
    /// Row Column Done !
    /// </summary>
    /// <param name="position"></param>
    public void LineAttack(Vector3 position, bool isRow)
    {
        // Line booster: isRow compares y, clearing a horizontal band, and otherwise x, clearing a
        // vertical one, thickCrossBoom on each side. Specials in the band fire at once instead of
        // being queued.
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_CrossBooster);
        float line = GetAxisVector3(position, isRow);
        List<Ball> hitBalls = new List<Ball>();
        Vector3 ballPos;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ballPos = listBalls[i].cacheTransform.position;
            if (Mathf.Abs(line - GetAxisVector3(ballPos, isRow)) <= thickCrossBoom)
            {
                hitBalls.Add(listBalls[i]);
            }
        }
        for (int i = 0; i < hitBalls.Count; i++)
        {
            if (hitBalls[i].IsSpecialBall())
            {
                CheckBoomSpecial(hitBalls[i]);
            }
            else
            {
                BoomBall(hitBalls[i], 0, false);
            }
        }
        Vector2 thick = isRow ? new Vector2(0, thickCrossBoom) : new Vector2(thickCrossBoom, 0);
        BoomSpecialBlock(new Vector2(position.x, position.y), thick);
        RespawnBall();
        SpecialBoomAgain();
    }

    /// <summary>
    /// Click, Boom All Color, Done
    /// </summary>
    /// <param name="ball"></param>
    public void ColorAttack(Ball ball)
    {
        // Clears every ball matching the tapped ball's colour, after damaging the blocks near any
        // of them.
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_ColorBooster);
        Ball nearBall;
        List<Ball> colorBalls = new List<Ball>();
        sameColorBalls.Clear();
        sameColorBalls.Add(ball);
        for (int i = 0; i < listBalls.Count; i++)
        {
            nearBall = listBalls[i];
            if (nearBall.IsSameColorBall(ball.color))
            {
                colorBalls.Add(nearBall);
                sameColorBalls.Add(nearBall);
            }
        }
        BoomNearBlock();
        for (int i = 0; i < colorBalls.Count; i++)
        {
            BoomBall(colorBalls[i], radiusExplosionBall);
        }
        isWait = false;
        RespawnBall();
    }

    #endregion

    private Sprite GetSpriteBall(BallType type, int color = 0, int strong = 0)
    {
        return TSingleton<DataManager>.Instance.GetSpriteBall(type, color, strong);
    }
    public Vector3 GetPositionTarget(int order)
    {
        return gui.GetPositionTarget(order);
    }

    public void UpdateTarget(int order, int value)
    {        
        gui.UpdateTarget(order, value);
    }
    /// <summary>
    /// A flying collect animation has landed. The in-flight count never drops below 0.
    /// </summary>
    public void CollectFinish(int order, int amount)
    {
        countFlyingTarget--;
        if (countFlyingTarget < 0)
        {
            countFlyingTarget = 0;
        }
        UpdateTarget(order, amount);
    }

    /// <summary>
    /// Passes the running number of flights to the animation, together with the target slot and the
    /// amount left.
    /// </summary>
    void SetFlyingTarget(Vector3 targetPos, int i, int amount)
    {
        if (isEndGame)
        {
            return;
        }
        countFlyingTarget++;
        GameObject go = TSingleton<PoolManager>.Instance.SpawnByType(PoolType.CollectItem);
        go.transform.position = targetPos;
        go.GetComponent<CollectItemAnimation>().Run(countFlyingTarget, i, gui.GetSpriteTarget(i), amount);
    }

    /// <summary>
    /// Bird Done! Collect Item
    /// </summary>
    /// <param name="type"></param>
    /// <param name="targetPos"></param>
    /// <param name="color"></param>
    public bool CheckCollectTarget(TargetType type, Vector3 targetPos, int color = -1)
    {
        // Each target of this type with a matching colour, or any colour when color is negative,
        // loses one if any amount is left. None slots and finished targets count as done, and four
        // done wins the level. EndLimit passes TargetType.None, which never matches, so that call
        // only checks completion.
        if (isEndGame && isWin)
        {
            return true;
        }
        TargetMaker target;
        int endAmount = 0;
        for (int i = 0; i < 4; i++)
        {
            target = level.targets[i];
            if (target.type == TargetType.None)
            {
                endAmount++;
            }
            else
            {
                if (type == target.type && (color == target.color || color < 0) && target.amount > 0)
                {
                    target.amount--;
                    // Writes the changed entry back into the targets array.
                    level.targets[i] = target;
                    SetFlyingTarget(targetPos, i, target.amount);
                }
                if (target.amount <= 0)
                {
                    target.amount = 0;
                    endAmount++;
                }
            }
        }
        if (endAmount >= 4)
        {
            CompletedAllTarget();
            return true;
        }
        return false;
    }

    /// <summary>
    /// A win can arrive after the fail popup was shown; the popup is then hidden and the win goes
    /// ahead. isWin stops a second run.
    /// </summary>
    private void CompletedAllTarget()
    {
        if (isEndGame)
        {
            TSingleton<GUIManager>.Instance.playScene.levelFail.HidePopup();
        }
        if (isWin)
        {
            return;
        }
        isWin = true;
        isEndGame = true;
        isWait = true;        
        TSingleton<SmartLevel>.Instance.SetResultLevel(level.levelNumber, level.levelType, level.limit, 0);
        gui.boosters.Reset();
        gui.UpdateAllTarget();
        StartCoroutine(BonusTime());
    }

    /// <summary>
    /// Waits for chains, birds, drops and the board-clearing blast to end, then fires every
    /// remaining special. Then one random ball per move left becomes a Row or Column special worth
    /// 1000 points. These fire 0.3 s apart before the win screen shows stars from the score.
    /// </summary>
    IEnumerator BonusTime()
    {
        anim_Character.OnWin();
        RespawnBall();
        yield return new WaitForSeconds(0.5f);
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.UI_Completed);
        while (specialBoomBalls.Count > 0 || countBirdFlying > 0 || isDroppingBall || isBooming)
        {
            yield return waitDeltaTime;
        }
        yield return new WaitForSeconds(0.5f);
        Ball ball;
        for (int i = 0; i < listBalls.Count; i++)
        {
            ball = listBalls[i];
            if (ball.IsSpecialBall())
            {
                AddBoomSpecial(ball);
            }
        }
        SpecialBoomAgain();
        while (specialBoomBalls.Count > 0 || countBirdFlying > 0 || isDroppingBall)
        {
            yield return waitDeltaTime;
        }

        yield return new WaitForSeconds(1f);

        List<Ball> bonusSpecial = new List<Ball>();

        // Takes one ball per remaining move, in shuffled index order, up to the number of balls on
        // the board.
        int countBall = listBalls.Count;
        int[] indexBalls = new int[countBall];
        for (int i = 0; i < countBall; i++)
        {
            indexBalls[i] = i;
        }
        ArrayHelpers.Shuffle(indexBalls, 0);

        int index = 0;
        float timeToTravel = 0.17f;
        float bending = 1;
        Vector3 startPosition = gui.GetPositionLimit();
        while (level.limit > 0)
        {
            level.limit--;
            gui.SetLimnit(level.limit);
            if (index >= countBall)
            {
                break;
            }
            ball = listBalls[indexBalls[index++]];

            TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_BonusItem);

            bonusLimit.gameObject.SetActive(true);
            bonusLimit.position = startPosition;

            Vector3 endPosition = ball.transform.position;
            float timeStamp = Time.time;
            while (Time.time < timeStamp + timeToTravel)
            {
                Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
                // Adds an arc: the sine of progress times pi is 0 at both ends and 1 at the
                // midpoint. The icon bows out by bending (1 unit) in x and y halfway through its
                // 0.17 s flight.
                currentPos.x += bending * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
                currentPos.y += bending * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
                currentPos.z = 0;
                bonusLimit.position = currentPos;

                yield return null;
            }

            bonusLimit.gameObject.SetActive(false);            
            if (Random.value < 0.5f)
            {
                ball.SpecialBall(BallType.Row, GetSpriteBall(BallType.Row));
            }
            else
            {
                ball.SpecialBall(BallType.Column, GetSpriteBall(BallType.Column));
            }
            bonusSpecial.Add(ball);
            // An amount of 10 scores 10 * 10 * 10 = 1000 points per move left.
            SetScore(ball.cacheTransform.position, 10);
            yield return waitSpecialBoom;
        }

        // The queue is emptied before the bonus specials fire one at a time. Each blast still
        // drains whatever it queues itself.
        specialBoomBalls.Clear();
        if (bonusSpecial.Count > 0)
        {
            for (int i = 0; i < bonusSpecial.Count; i++)
            {
                ball = bonusSpecial[i];
                // A ball already spent by an earlier bonus blast reads as Normal and is skipped.
                if (null != ball && ball.type != BallType.Normal)
                {
                    CheckBoomSpecial(ball);
                    yield return new WaitForSeconds(0.3f);
                }
            }
            yield return new WaitForSeconds(2);
        }
        //after Limit
        bonusEffect.LevelCompleted(true);
        yield return new WaitForSeconds(bonusEffect.timeAnim);
        bonusEffect.LevelCompleted(false);
        TSingleton<GUIManager>.Instance.playScene.ShowWin(level.levelNumber, score, GetStarByScore(score));
    }

    /// <summary>
    /// Example: thresholds of 1000, 2000 and 3000 with a score of 2500 give 2 stars.
    /// </summary>
    int GetStarByScore(int score)
    {
        if (score >= level.star3)
        {
            return 3;
        }
        else if (score >= level.star2)
        {
            return 2;
        }
        else if (score >= level.star1)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Waits for the board to settle and locks input. After 1 s it ends the game as a loss, unless
    /// the game is already over or all targets are met. A bomb loss plays the bomb effect for 2.5 s
    /// first.
    /// </summary>
    private IEnumerator EndLimit(bool isBomb = false)
    {
        while (isWait || specialBoomBalls.Count > 0 || countBirdFlying > 0 || isDroppingBall)
        {
            yield return waitDeltaTime;
        }
        isWait = true;
        yield return new WaitForSeconds(1f);
        if (!isEndGame && !CheckCollectTarget(TargetType.None, Vector3.zero, 0))
        {
            isEndGame = true;
            if (isBomb)
            {
                bombEffect.Play();
                yield return new WaitForSeconds(2.5f);
                bombEffect.Stop();
            }
            LoseGame(isBomb);
        }
    }

    /// <summary>
    /// Reports the level result with the sum of the amounts still left on all targets.
    /// </summary>
    void LoseGame(bool isBomb = false)
    {
        TSingleton<SoundManager>.Instance.PlaySFX_EF(SoundType.EF_Uhoh);
        anim_Character.OnLose();
        isEndGame = true;
        gui.boosters.Reset();
        TSingleton<GUIManager>.Instance.playScene.ShowFail(isBomb);
        int countAmountTarget = 0;
        for (int i = 0; i < level.targets.Length; i++)
        {
            countAmountTarget += level.targets[i].amount;
        }
        TSingleton<SmartLevel>.Instance.SetResultLevel(level.levelNumber, level.levelType, level.limit, countAmountTarget);
    }

}
