/*
 * Serializable editor data for a tetrimo shape: its size, per-cell entries with a value, an
 * enabled flag and a position, a custom-values switch and a foldout flag.
 */
using UnityEngine;

[System.Serializable]
public class InspectorTetrimo
{
    public int rows;
    public int columns;

    [SerializeField] public bool useCustomPieceValues;

    [SerializeField] private InspectorTetrimoPiece[] tetrimoPieces;
    [SerializeField] public bool foldout = false;


    public InspectorTetrimo()
    {
            
    }

    public InspectorTetrimoPiece[] GetTetrimoPieces()
    {
        // Returns the private array itself, not a copy.
        return tetrimoPieces;
    }
}

[System.Serializable]
public class InspectorTetrimoPiece
{
    [SerializeField] public int value;
    [SerializeField] public bool enabled;           //Is piece correctly assigned
    [SerializeField] public int row;
    [SerializeField] public int column;

    public InspectorTetrimoPiece()
    {
            
    }

}
