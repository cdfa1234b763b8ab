/*
 * Builds a rows-by-columns board of grid pieces at startup and indexes each piece three ways: in
 * the flat gridPieces list in row-major order, in its row set and in its column set, so all three
 * views share the same objects. Other code asks it whether any row or column sums to a clearable
 * total. ClearAllCompletedRowsAndColumns then scores those lines, empties them, hands clones to
 * GridAnimator for the clear effect and repeats while completed lines remain. It also saves and
 * restores the board through GridData, and drives the highlight and shadow visuals of each piece
 * and the row and column counters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GridCounter, GridPiecesContainer and the input code reach the board through
    /// this static reference, so the last Grid to wake replaces any earlier one.
    /// </summary>
    public static Grid instance;
    public int rowsCount;
    public int columnsCount;
    public GridCounter[] gridCounters;
    public GridPiecesSet[] rows;
    public GridPiecesSet[] columns;
    public List<GridPiece> gridPieces;
    public float distanceBetweenGroundPieces;
    public GridPiece gridPiece;

    private GridPiecesContainer gridPiecesContainer;
    private GridAnimator gridAnimator;

    void Awake()
    {
        instance = this;
        gridPiecesContainer = GetComponentInChildren<GridPiecesContainer>();
        // Includes inactive counters (the true argument), so counters hidden at startup still get
        // refreshed and highlighted.
        gridCounters = GetComponentsInChildren<GridCounter>(true);
        gridAnimator = GetComponent<GridAnimator>();
        // GenerateGrid needs gridPiecesContainer from the line above, because every new piece is
        // parented to it and it is recentred afterwards.
        GenerateGrid();
    }

    private void Update()
    {
        // When every spawned tetrimo is null or off the grid, the drop shadow is cleared each
        // frame; an empty spawned list also counts as all off the grid.
        if (TetrimoSpawner.instance.spawnedTetrimos.All(tetrimo => tetrimo == null || tetrimo.isOnGrid == false))
        {
            TurnOffShadowForEachGridPiece();
        }
    }

    public void GenerateGrid()
    {
        // Each row set holds columnsCount slots and each column set holds rowsCount slots; the
        // slots stay null until GenerateRow fills them.
        rows = Enumerable.Range(0, rowsCount).Select(i => new GridPiecesSet(columnsCount, GridPiecesSet.Type.row, this)).ToArray();
        columns = Enumerable.Range(0, columnsCount).Select(i => new GridPiecesSet(rowsCount, GridPiecesSet.Type.column, this)).ToArray();
        gridPieces = new List<GridPiece>();
        for (int rowIndex = 0; rowIndex < rowsCount; rowIndex++)
        {
            GenerateRow(rowIndex);
        }

        gridPiecesContainer.MoveToCenter();
    }

    void GenerateRow(int rowsIndex)
    {
        for (int columnIndex = 0; columnIndex < columnsCount; columnIndex++)
        {
            var newPiece = Instantiate(gridPiece.gameObject).GetComponent<GridPiece>();
            newPiece.transform.SetParent(gridPiecesContainer.transform);

            Vector3 position = newPiece.transform.position;
            // Column index moves right and row index moves down: with width 1 and a gap of 0.1,
            // the piece at row 2, column 3 lands at x 3.3, y -2.2. The size is read from the new
            // piece's collider before its Start runs.
            position.x = (newPiece.GetWidth() + distanceBetweenGroundPieces) * columnIndex;
            position.y = (newPiece.GetHeight() + distanceBetweenGroundPieces) * -rowsIndex;

            newPiece.transform.position = position;

            newPiece.name = " piece_row_" + rowsIndex + " piece_col_" + columnIndex;

            // The same object goes into its row at the column index and into its column at the row
            // index, so emptying a row also empties the crossing columns.
            rows[rowsIndex].gridPieces[columnIndex] = newPiece;
            columns[columnIndex].gridPieces[rowsIndex] = newPiece;

            // Appended in row-major order, so index = row * columnsCount + column, which
            // HighlightGridPiece relies on.
            gridPieces.Add(newPiece);
        }
    }

    public bool IsGameOver()
    {
        // Starts true and flips only when a non-null spawned tetrimo still fits, so with no
        // tetrimos spawned the result is game over.
        bool gameOver = true;
        foreach (Tetrimo tetrimo in TetrimoSpawner.instance.spawnedTetrimos)
        {
            if (tetrimo != null && tetrimo.CanFitInGrid())
            {
                gameOver = false;
                break;
            }
        }
        
        return gameOver;
    }

    public List<GridPiecesSet> GetCompletedRowsAndColumns()
    {
        List<GridPiecesSet> toReturn = new List<GridPiecesSet>();
        // Rows are listed before columns, so when ClearAllCompletedRowsAndColumns walks the list,
        // a piece shared by a row and a column is handled with its row first.
        foreach (GridPiecesSet set in rows)
        {
            if (set.CanBeCleaned())
                toReturn.Add(set);
        }
        foreach (GridPiecesSet set in columns)
        {
            if (set.CanBeCleaned())
                toReturn.Add(set);
        }

        return toReturn;
    }

    public bool AreThereCompletedRowsOrColumns()
    {
        if (GetCompletedRowsAndColumns().Count > 0)
            return true;
        return false;
    }

    public IEnumerator ClearAllCompletedRowsAndColumns()
    {
        // The completed lines are collected once up front, so a column still counts as completed
        // here even after a crossing row has been cleaned below.
        List<GridPiecesSet> rowsAndColumnsToClean = GetCompletedRowsAndColumns();

        StatisticsManager.instance.ClearedLines += rowsAndColumnsToClean.Count;

        TurnOffShadowForEachGridPiece();

        SoundsManager.instance.PlayLineCompleted();
        
        int pointsToAdd = 0;
        List<IEnumerator> cleanAnimations = new List<IEnumerator>();
        
        foreach (GridPiecesSet set in rowsAndColumnsToClean)
        {
            //Count piece values
            foreach (GridPiece piece in set.gridPieces)
            {
                // A piece where a cleared row and column cross is counted only in the first set,
                // because Clean empties it before the second set is walked; the column clone then
                // also shows it empty.
                if (piece.IsFilled())
                {
                    pointsToAdd += BramerexGameManager.instance.parameters["points_per_block"];
                    StatisticsManager.instance.AddClearedBlock(piece.FaceValue());
                }
            }
            //Clone the row/column set as we need it for the particle effect script
            GridPiecesSet clone = set.Clone();
            set.Clean();

            cleanAnimations.Add(gridAnimator.DOCleanAnimation(clone, BramerexGameManager.instance.parameters["points_per_block"]));
        }

        // Worked total: two lines with 5 and 4 filled pieces give 9 times points_per_block plus 2
        // times clear_line_bonus, plus combo_bonus because more than one line cleared, plus
        // streak_bonus if the previous placement also cleared.
        pointsToAdd += rowsAndColumnsToClean.Count * BramerexGameManager.instance.parameters["clear_line_bonus"];
        
        //Combo
        if (rowsAndColumnsToClean.Count > 1)
        {
            StatisticsManager.instance.Combos++;
            ComboTextSpawner.instance.ShowComboText();
            pointsToAdd += BramerexGameManager.instance.parameters["combo_bonus"];
        }
        
        //Streak
        if (BramerexGameManager.instance.WasLastTurnClearLine)
        {
            // WasLastTurnClearLine still holds the value from the previous placement here; it is
            // set true only after scoring.
            StatisticsManager.instance.Streaks++;
            pointsToAdd += BramerexGameManager.instance.parameters["streak_bonus"];
        }
        
        ScoreHandler.instance.IncreaseScore(pointsToAdd);
            
        BramerexGameManager.instance.WasLastTurnClearLine = true;

        foreach (Tetrimo tetrimo in TetrimoSpawner.instance.spawnedTetrimos)
        {
            // Tetrimos recheck availability against the emptied cells before the animations
            // finish.
            if (tetrimo != null)
                tetrimo.UpdateAvailability();

        }

        CoroutineExecutor coroutineExecutor = new CoroutineExecutor(this);
        coroutineExecutor.ExecuteCoroutines(cleanAnimations.ToArray());

        // The callback refreshes counters and, if completed lines remain, starts a fresh pass of
        // this coroutine; that pass runs on its own and is not awaited by whoever yielded on this
        // one.
        yield return coroutineExecutor.WaitForAllCoroutines(() =>
        {
            RefreshGridCounters();

            if (AreThereCompletedRowsOrColumns())
                StartCoroutine(ClearAllCompletedRowsAndColumns());
        });
    }

    public void ClearGrid()
    {
        // SetFace(null) destroys each placed tetrimo piece and empties the cell; counters are not
        // refreshed here.
        foreach (GridPiece gridPiece in gridPieces)
        {
            gridPiece.SetFace(null);
        }
    }

    public void RefreshGridCounters()
    {
        foreach (GridCounter gridCounter in gridCounters)
        {
            gridCounter.RefreshValues();
        }
    }

    public GridData Serialize()
    {
        GridData gridData = new GridData();
        // One entry per piece in row-major order, empty cells included, so Deserialize can match
        // entries by index.
        gridData.gridPiecesData = new GridPieceData[gridPieces.Count];

        for (int i = 0; i < gridPieces.Count; i++)
        {
            gridData.gridPiecesData[i] = gridPieces[i].Serialize();
        }

        return gridData;
    }

    public void Deserialize(GridData data)
    {
        // Clearing first matters because GridPiece.Deserialize only adds a piece for filled
        // entries and never empties a cell; data must hold at least gridPieces.Count entries.
        ClearGrid();
        for (int i = 0; i < gridPieces.Count; i++)
        {
            gridPieces[i].Deserialize(data.gridPiecesData[i]);
        }
        RefreshGridCounters();
    }

    public void TurnOffHighlightedGridPieces()
    {
        foreach (GridPiece gridPiece in gridPieces)
        {
            gridPiece.Highlight(false);
        }
    }

    public void HighlightGridPiece(Vector2Int coordinates)
    {
        // Row-major index: with 8 columns, coordinates (x 3, y 2) map to 2 * 8 + 3 = 19.
        int index = coordinates.y * columnsCount + coordinates.x;
        gridPieces[index].Highlight(true);
    }

    public void HighlightGridPieces(List<Vector2Int> coordinates)
    {
        coordinates.ForEach(HighlightGridPiece);
    }

    public void TurnOffHighlightedCounters()
    {
        foreach (GridCounter gridCounter in gridCounters)
        {
            gridCounter.Highlight(false);
        }
    }

    public void HighlightGridCounter(GridPiecesSet.Type pieceSetToWatchType, int index)
    {
        foreach (GridCounter gridCounter in gridCounters)
        {
            // Every counter that matches both the set type and the index is lit, so duplicate
            // counters for one line all highlight.
            if (gridCounter.GridSetType == pieceSetToWatchType && gridCounter.GridSetIndex == index)
            {
                gridCounter.Highlight(true);
            }
        }
    }

    public void TurnOffShadowForEachGridPiece()
    {
        foreach (GridPiece gridpiece in gridPieces)
        {
            gridpiece.Shadow(false);
        }
    }

    public void ChangeShadowColor(bool canBeReleasedOverGrid)
    {
        // Green when the tetrimo can be released over the grid, red otherwise; alpha 0.2 keeps the
        // shadow translucent. The colour is set on all pieces, including those whose shadow is
        // hidden.
        Color shadowColor = canBeReleasedOverGrid ? Color.green : Color.red;
        shadowColor.a = 0.2f;

        foreach (GridPiece gridPiece in gridPieces)
        {
            gridPiece.shadowSpriteRenderer.color = shadowColor;
        }
    }
}
