/*
 * Serializable editor data: a grid size, cell entries typed InspectorTetrimoPiece, and a foldout
 * flag. InspectorGridPiece holds an enabled flag plus a row and column.
 */
using UnityEngine;

[System.Serializable]
public class InspectorGrid
{
    public int rows;
    public int columns;

    [SerializeField] public InspectorTetrimoPiece[] gridPieces;
    [SerializeField] public bool foldout = false;

    public InspectorGrid()
    {

    }

    public InspectorTetrimoPiece[] GetInspectorGridPiece()
    {
        // Returns the stored array itself, so edits to its elements change this grid.
        return gridPieces;
    }
}

[System.Serializable]
public class InspectorGridPiece
{
    [SerializeField] public bool enabled;           //Is piece correctly assigned
    [SerializeField] public int row;
    [SerializeField] public int column;

    public InspectorGridPiece()
    {

    }

}
