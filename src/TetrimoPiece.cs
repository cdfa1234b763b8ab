/*
 * One cell of a shape: it shows a face value and a sprite, tracks the grid cell it is closest to,
 * and can move itself onto a position. Assigning lastNearestGridPiece turns off the old cell's
 * shadow and lights the new one, so the grid preview follows the pieces. Serialize and Deserialize
 * round-trip the value, local position and sort order.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class TetrimoPiece : MonoBehaviour
{
    [SerializeField]
    private Sprite _grayedOutSprite;

    [SerializeField]
    private Sprite _normalSprite;

    public Tetrimo tetrimo;

    public BoxCollider2D _coll;

    /// <summary>
    /// The child collider is looked up on first use and cached in _coll.
    /// </summary>
    private BoxCollider2D boxCollider
    {
        get
        {
            if (_coll == null)
            {
                _coll = GetComponentInChildren<BoxCollider2D>();
            }
            return _coll;
        }
        set { _coll = value; }
    }

    private GridPiece _lastNearestGridPiece;
    public SpriteRenderer pieceSprite;
    public TextMeshPro _text;
    [SerializeField]
    private int _faceValue;

    public Sprite GrayedOutSprite
    {
        get => _grayedOutSprite;
    }

    public Sprite NormalSprite
    {
        get => _normalSprite;
    }

    public GridPiece lastNearestGridPiece
    {
        get => _lastNearestGridPiece;
        set
        {
            if (_lastNearestGridPiece != null)
                _lastNearestGridPiece.Shadow(false);

            if (value != null)
                value.Shadow(true);

            _lastNearestGridPiece = value;
        }
    }

    public int FaceValue
    {
        get => _faceValue;
        set
        {
            _faceValue = value;
            _text.text = value.ToString();
        }
    }

    /// <summary>
    /// The text is drawn one order above the sprite, so the number stays visible over it.
    /// </summary>
    public int SortingOrder
    {
        get { return pieceSprite.sortingOrder; }
        set
        {
            this.pieceSprite.sortingOrder = value;
            this._text.sortingOrder = value + 1;
        }
    }

    public float GetWidth()
    {
        return boxCollider.bounds.size.x;
    }

    public float GetHeight()
    {
        return boxCollider.bounds.size.y;
    }

    private void Awake()
    {
    }

    /// <summary>
    /// The given sprite is also stored as the normal sprite, so UpdateAvailability can restore it
    /// after graying the piece out.
    /// </summary>
    public void Initialize(int faceValue, Sprite sprite)
    {
        this.FaceValue = faceValue;
        this.pieceSprite.sprite = sprite;
        _normalSprite = sprite;
    }

    public Vector2 GetColliderSize()
    {
        return boxCollider.bounds.size;
    }

    /// <summary>
    /// Scans every grid cell for the smallest distance, and ties keep the earlier cell. A null
    /// first entry leaves the previous cell and its shadow unchanged, and an empty grid list fails
    /// on index 0.
    /// </summary>
    public void SetNearestGridPiece()
    {
        GridPiece[] gridPieces = Grid.instance.gridPieces.ToArray();
        GridPiece nearestGridPiece = gridPieces[0];

        if (nearestGridPiece != null)
        {
            float closestDistance = Vector3.Distance(gridPieces[0].transform.position, this.transform.position);
            foreach (GridPiece piece in gridPieces)
            {
                float newDistance = Vector3.Distance(piece.transform.position, this.transform.position);
                if (newDistance < closestDistance)
                {
                    nearestGridPiece = piece;
                    closestDistance = newDistance;
                }
            }

            this.lastNearestGridPiece = nearestGridPiece;
        }
    }

    /// <summary>
    /// Steps at 5 units per second until the piece sits exactly on the target; MoveTowards never
    /// overshoots, so a piece 1 unit away arrives in about 0.2 s.
    /// </summary>
    public IEnumerator DOMoveTowardsPosition(Vector3 targetPos, float time = 0.15f)
    {
        while (this.transform.position != targetPos)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPos, 5 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Arrived");
    }

    /// <summary>
    /// The position is stored as a local position, so it stays relative to the owning shape.
    /// </summary>
    public TetrimoPieceData Serialize()
    {
        var tetrimoPieceData = new TetrimoPieceData();
        tetrimoPieceData.faceValue = this.FaceValue;
        tetrimoPieceData.localPosition = this.transform.localPosition;
        tetrimoPieceData.sortingOrder = this.SortingOrder;
        return tetrimoPieceData;
    }

    public void Deserialize(TetrimoPieceData data)
    {
        this.FaceValue = data.faceValue;
        this.transform.localPosition = data.localPosition;
        this.SortingOrder = data.sortingOrder;
    }
}

[System.Serializable]
public class TetrimoPieceData
{
    public int faceValue;
    public Vector3 localPosition;
    public int sortingOrder;
}
