/*
 * Tallies per-game statistics: placed block count, cleared lines, combos, streaks and a list of
 * cleared block values. Start resets them once and subscribes the same reset to the game manager's
 * GameStarted event, so each new game begins at zero, and OnDestroy removes that subscription.
 * GetClearedBlocksBonus sums the recorded values.
 */
using ZenleRix;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatisticsManager : Singleton<StatisticsManager>
{
    public List<ClearedBlock> ClearedBlocks = new List<ClearedBlock>();

    public int PlacedBlocks;
    public int ClearedLines;
    public int Combos;
    public int Streaks;

    private void Start()
    {
        ResetStatistics();
        BramerexGameManager.instance.GameStarted += ResetStatistics;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The unsubscribe runs only while the game manager still exists, since it may already be
        // gone during teardown.
        if (BramerexGameManager.instance)
        {
            BramerexGameManager.instance.GameStarted -= ResetStatistics;
        }
    }

    private void ResetStatistics()
    {
        PlacedBlocks = 0;
        ClearedBlocks.Clear();
        ClearedLines = 0;
        Combos = 0;
        Streaks = 0;
    }

    public void AddClearedBlock(int value)
    {
        ClearedBlocks.Add(new ClearedBlock(value));
    }

    /// <summary>
    /// Returns 0 for an empty list; otherwise the values are summed, so cleared values 3, 5 and 2
    /// give 10.
    /// </summary>
    public int GetClearedBlocksBonus()
    {
        if (ClearedBlocks == null || ClearedBlocks.Count == 0)
        {
            return 0;
        }

        return ClearedBlocks.Sum((ClearedBlock card) => card.Value);
    }
}

[System.Serializable]
public class ClearedBlock
{
    [SerializeField]
    private int _value;

    public ClearedBlock(int value)
    {
        _value = value;
    }

    public int Value
    {
        get
        {
            return _value;
        }
    }
}
