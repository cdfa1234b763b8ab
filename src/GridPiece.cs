/*
 * One board cell: it measures itself through its collider for layout, holds the tetrimo piece
 * placed on it, and toggles its highlight, shadow and cleaning visuals. Placing a piece reparents
 * it under the cell, and clearing destroys it. Saving records whether the cell is filled plus the
 * piece's data, and loading instantiates a fresh piece from Resources.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class GridPiece : MonoBehaviour
{
    public BoxCollider2D boxColl;
    public SpriteRenderer normalSpriteRenderer;
    public SpriteRenderer highlightedSpriteRenderer;
    public SpriteRenderer shadowSpriteRenderer;

    public Vector3 spawnPosition;
    public TetrimoPiece placedTetrimoPiece;

    public GameObject cleanRowAnimation;
    public ParticleSystem confettiAnimation;

    void Awake()
    {
        boxColl = GetComponentInChildren<BoxCollider2D>();
    }

    void Start()
    {
        // Recorded in Start, after Grid has laid out and recentred the board, so it holds the
        // final position.
        spawnPosition = transform.position;

        // Outside the scene named TetrimoGenerator the collider is switched off, so board cells do
        // not catch the input raycast; Grid reads their size before this runs.
        if (SceneManager.GetActiveScene().name != "TetrimoGenerator")
        {
            boxColl.enabled = false;
        }
    }

    void Update()
    {
    }

    public float GetWidth()
    {
        // World-space bounds, so the parent's scale is included.
        return boxColl.bounds.size.x;
    }

    public float GetHeight()
    {
        return boxColl.bounds.size.y;
    }

    public void SetFace(TetrimoPiece piece)
    {
        if (piece != null)
        {
            piece.transform.SetParent(transform);
            // Drawn two sorting orders above the cell sprite so it shows over it.
            piece.SortingOrder = normalSpriteRenderer.sortingOrder + 2;
        }
        else if (placedTetrimoPiece != null)
        {
            // Only a null face destroys the current piece; the reference is then cleared below.
            Destroy(placedTetrimoPiece.gameObject);
        }

        placedTetrimoPiece = piece;
    }

    public bool IsFilled()
    {
        if (placedTetrimoPiece == null)
        {
            return false;
        }

        return true;
    }

    public int FaceValue()
    {
        if (placedTetrimoPiece != null)
        {
            // Empty cells return 0, so they add nothing to row and column totals.
            return placedTetrimoPiece.FaceValue;
        }

        return 0;
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    public GridPieceData Serialize()
    {
        GridPieceData toReturn = new GridPieceData();

        if (placedTetrimoPiece != null)
        {
            toReturn.placedTetrimoPiece = placedTetrimoPiece.Serialize();
            toReturn.isFilled = true;
        }
        else
        {
            toReturn.isFilled = false;
        }

        return toReturn;
    }

    public void Deserialize(GridPieceData data)
    {
        if (data.isFilled)
        {
            // Only adds a piece for filled entries and never empties the cell, so callers clear
            // the grid first, as Grid.Deserialize does.
            placedTetrimoPiece = Instantiate(Resources.Load<TetrimoPiece>("tetrimo_piece"));
            placedTetrimoPiece.transform.parent = transform;
            placedTetrimoPiece.Deserialize(data.placedTetrimoPiece);
        }
    }

    public void Highlight(bool activeState)
    {
        highlightedSpriteRenderer.gameObject.SetActive(activeState);
    }

    public void Shadow(bool activeState)
    {
        // Turning the shadow on is ignored while no tetrimo is over the grid; turning it off
        // always applies.
        if (activeState && BramerexGameManager.instance.IsAnyTetrimoOnGrid == false)
            return;
        
        shadowSpriteRenderer.gameObject.SetActive(activeState);
    }

    public void ShowCleaningAnimation(Vector3 rotation)
    {
        cleanRowAnimation.SetActive(true);
        cleanRowAnimation.transform.eulerAngles = rotation;
    }

    public void PlayConfettiAnimation()
    {
        // Detached from the cell so the particles outlive it when the animator destroys the piece
        // right after. The scale is reset because it no longer inherits the cell's, and the object
        // removes itself after one duration.
        confettiAnimation.transform.SetParent(null, true);
        confettiAnimation.transform.localScale = Vector3.one;
        confettiAnimation.Play();
        Destroy(confettiAnimation.gameObject, confettiAnimation.main.duration);
    }
}
