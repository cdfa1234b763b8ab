/*
 * One row or column of the board, holding references to the same GridPiece objects that Grid keeps
 * in its flat list. Its total face value decides whether it can be cleared, and Clean empties
 * every cell. Clone makes independent copies of the pieces for the clear animation.
 */
using System;
using UnityEngine;

[Serializable]
public class GridPiecesSet
{
    public enum Type
    {
        column,
        row
    }

    public Type setType;
    [SerializeField] public GridPiece[] gridPieces;

    private Grid parentGrid;

    public GridPiecesSet(int count, Type setType, Grid parentGrid)
    {
        this.setType = setType;
        this.parentGrid = parentGrid;

        gridPieces = new GridPiece[count];
    }

    public bool CanBeCleaned()
    {
        // Clears only at exactly 10: pieces worth 3, 3 and 4 with the rest empty qualify, while a
        // total of 11 does not.
        if (GetTotalValue() == 10)
        {
            return true;
        }

        return false;
    }

    public int GetTotalValue()
    {
        int totalValue = 0;
        foreach (GridPiece piece in gridPieces)
        {
            totalValue += piece.FaceValue();
        }

        return totalValue;
    }

    public GridPiecesSet Clone()
    {
        GridPiecesSet clone = new GridPiecesSet(gridPieces.Length, setType, parentGrid);

        for (int i = 0; i < gridPieces.Length; i++)
        {
            var currentPiece = gridPieces[i];

            // Copies the whole cell object, placed tetrimo piece included, at the same position;
            // the face value is then copied across so the copy scores like the original.
            var newPiece = GameObject.Instantiate(currentPiece.gameObject).GetComponent<GridPiece>();
            newPiece.transform.position = gridPieces[i].transform.position;

            if (newPiece.IsFilled())
                newPiece.placedTetrimoPiece.FaceValue = currentPiece.placedTetrimoPiece.FaceValue;

            clone.gridPieces[i] = newPiece;
        }
        return clone;
    }

    public void Clean()
    {
        foreach (GridPiece gridPiece in gridPieces)
        {
            gridPiece.SetFace(null);
        }
    }
}
