/// <summary>
/// Saved state of one cell: whether it is filled, and the placed piece's data.
/// </summary>
[System.Serializable]
public class GridPieceData
{
    public TetrimoPieceData placedTetrimoPiece;
    public bool isFilled;
}
