/*
 * Serializable description of one level: limits, star values, spawn settings, and the block, ball,
 * tile and collider lists, the last two using the same records BoardMap handles.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

#region Param Class Level

[Serializable]
public class Level
{
    public int levelNumber;

    public int colorLimit;

    public LimitType limitType;

    public int limit;

    public int maxBall;

    public int star1;

    public int star2;

    public int star3;

    public int maxCollect;

    public int moreCollect;

    public float yBoxCollect;

    public float yEndPoint;


    public int maxBird;
    public int rateBird;

    public int maxBomb;
    public int minTimeBomb;

    public float scaleBall;

    public string text;

    [HideInInspector]
    public List<BlockMaker> blocks;

    [HideInInspector]
    public List<BallMaker> balls;

    [HideInInspector]
    public List<TileMap> tiles;

    [HideInInspector]
    public List<TileCollider> colliders;

    [HideInInspector]
    public int[] itemRares;


    public LevelHard levelType;

    [NonSerialized]
    public int specialBallInit = 0;

    /// <summary>
    /// Four target slots are allocated up front.
    /// </summary>
    public TargetMaker[] targets = new TargetMaker[4];
}

#endregion
