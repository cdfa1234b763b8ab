/*
 * Parent of all grid pieces. MoveToCenter shifts it by the average local position of the pieces,
 * so the board centres on where the container started.
 */
using System.Linq;
using UnityEngine;

public class GridPiecesContainer : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public Vector3 GetCenterPosition()
    {
        var gridPieces = Grid.instance.gridPieces.ToArray();
        Vector3 sum = new Vector3();
        foreach (var piece in gridPieces)
        {
            sum += piece.transform.localPosition;
        }
        return sum / gridPieces.Length;
    }

    public void MoveToCenter()
    {
        Vector3 posOffset = transform.localPosition - GetCenterPosition();
        transform.localPosition = posOffset;
    }
}
