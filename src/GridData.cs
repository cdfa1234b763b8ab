/// <summary>
/// Serializable snapshot of the board, with one saved entry per grid piece.
/// </summary>
[System.Serializable]
public class GridData
{
    public GridPieceData[] gridPiecesData;
}
