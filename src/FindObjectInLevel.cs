/*
 * Searches the level files for levels that hold a chosen target, ball and/or block type, and logs
 * the matching level numbers when the component starts. Start runs the search only if at least one
 * of the three flags is set. FindObject walks levels 1 to the game manager's MaxLevel and calls
 * LoadJsonLevel to fill the shared level field for each one, then tests only the enabled filters.
 * A level is kept only when it passes every enabled filter, so setting both isFindTarget and
 * isFindBall asks for levels that hold both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FindObjectInLevel : MonoBehaviour
{
    public TargetType target;
    public BallType ball;
    public BlockType block;

    public bool isFindTarget;
    public bool isFindBall;
    public bool isFindBlock;

    private Level level;
    private List<int> levelResults = new List<int>();

    void Start()
    {
        if (this.isFindBall || this.isFindBlock || this.isFindTarget)
        {
            this.FindObject();
            String res = string.Empty;
            for (int i = 0; i < this.levelResults.Count; i++)
            {
                // Builds a comma-terminated list; levels 3 and 12 give "3,12,".
                res += this.levelResults[i] + ",";
            }
            ToolDebug.Log("FIND LEVEL => " + res);
        }
    }

    void FindObject()
    {
        this.levelResults.Clear();
        // Reset before each enabled check, so a true from an earlier filter does not carry into
        // the next one.
        bool isFound = false;
        for (int i = 1; i <= TSingleton<GameManager>.Instance.MaxLevel; i++)
        {
            this.LoadJsonLevel(i);
            // A missing level file leaves level null, so that number is skipped instead of
            // stopping the search.
            if (null != this.level)
            {
                if (this.isFindTarget)
                {
                    isFound = false;
                    for (int ii = 0; ii < this.level.targets.Length; ii++)
                    {
                        if (this.target == level.targets[ii].type)
                        {
                            isFound = true;
                        }
                    }
                    if (!isFound)
                    {
                        continue;
                    }
                }
                
                if (this.isFindBlock)
                {
                    isFound = false;
                    for (int ii = 0; ii < this.level.blocks.Count; ii++)
                    {
                        if (this.block == level.blocks[ii].type)
                        {
                            isFound = true;
                        }
                    }
                    if (!isFound)
                    {
                        continue;
                    }
                }

                if (this.isFindBall)
                {
                    isFound = false;
                    for (int ii = 0; ii < this.level.balls.Count; ii++)
                    {
                        if (this.ball == level.balls[ii].type)
                        {
                            isFound = true;
                        }
                    }
                    if (!isFound)
                    {
                        continue;
                    }
                }

                this.levelResults.Add(i);
            }
        }
    }

    void LoadJsonLevel(int number)
    {
        // Cleared first so that a failed load reads as null and not as the previous level's data.
        this.level = null;
        // D3 pads to three digits: 7 loads Levels/007, while 1234 stays Levels/1234.
        TextAsset textAsset = Resources.Load("Levels/" + number.ToString("D3")) as TextAsset;
        if (null == textAsset)
        {
            return;
        }

        this.level = JsonUtility.FromJson<Level>(textAsset.text);
    }

}
