/*
 * Plays the clear effect for a completed row or column, working on the cloned set that Grid hands
 * it, one piece after another. For a filled piece it fires sound and confetti, shows a cleaning
 * sprite, scales the piece up and then down to nothing while a score indicator appears, and
 * destroys it. Each piece takes at least 0.1 seconds. Score indicators come from a pool created in
 * Awake that grows when every one is in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GridAnimator : MonoBehaviour
{
    [SerializeField] private TetrimoPieceScoreIndicator _scoreIndicatorPrefab;
    [SerializeField] private int _scoreIndicatorPoolSize = 5;
    
    public Color tetrimoPieceColorOnClean;
    public Color tetrimoPieceDotsColorOnClean;

    private Transform _scoreIndicatorsContainer; 
    private List<TetrimoPieceScoreIndicator> _scoreIndicatorPool = new List<TetrimoPieceScoreIndicator>();
    
    void Awake()
    {
        _scoreIndicatorsContainer = new GameObject("Score Indicators").transform;
        _scoreIndicatorsContainer.parent = transform;

        // Prewarms _scoreIndicatorPoolSize inactive indicators under their own container; an
        // indicator counts as free while its object is inactive.
        while (_scoreIndicatorPool.Count() < _scoreIndicatorPoolSize)
        {
            TetrimoPieceScoreIndicator scoreIndicator = Instantiate(_scoreIndicatorPrefab, _scoreIndicatorsContainer);
            scoreIndicator.gameObject.SetActive(false);
            _scoreIndicatorPool.Add(scoreIndicator);
        }
    }

    public IEnumerator DOCleanAnimation(GridPiecesSet piecesSet, int scorePerGridPiece)
    {
        foreach (GridPiece piece in piecesSet.gridPieces)
        {
            if (piece.IsFilled())
            {
                SoundsManager.instance.PlayPopSound();
                piece.PlayConfettiAnimation();
            }

            // Columns rotate the cleaning sprite by 270 degrees so the same row-oriented effect
            // runs along the column.
            piece.ShowCleaningAnimation(new Vector3(0f, 0f, piecesSet.setType == GridPiecesSet.Type.column ? 270 : 0));

            // Taken before the disappear animation so its time counts toward the 0.1 second step;
            // an empty piece has no animation and still waits the full step, which keeps the sweep
            // even.
            float endTime = Time.time + 0.1f;

            yield return StartCoroutine(DisappearAnim(piece, scorePerGridPiece));

            if (endTime > Time.time)
            {
                yield return new WaitForSeconds(endTime - Time.time);
            }

            // Destroys the cloned piece; its confetti was detached earlier, so it keeps playing.
            piece.DestroySelf();
        }
    }

    private IEnumerator DisappearAnim(GridPiece piece, int score)
    {
        if (piece.IsFilled())
        {
            float animTime = 0.1f;
            Vector3 startScale = piece.transform.localScale;
            Vector3 targetScale = startScale * 1.2f;
            yield return StartCoroutine(BramerexTweener.LerpVector(animTime, startScale, targetScale, (newVector) => { piece.transform.localScale = newVector; }));
            animTime = 0.1f;
            startScale = piece.transform.localScale;
            targetScale = Vector3.zero;
            // Shown at the piece's position as the shrink starts.
            SpawnScoreIndicator(piece, score);
            yield return StartCoroutine(BramerexTweener.LerpVector(animTime, startScale, targetScale, (newVector) => { piece.transform.localScale = newVector; }));
        }
    }

    private void SpawnScoreIndicator(GridPiece piece, int score)
    {
        TetrimoPieceScoreIndicator scoreIndicator = _scoreIndicatorPool.FirstOrDefault(pi => !pi.gameObject.activeSelf);
        
        // All pooled indicators are active, so the pool grows by one and keeps the new indicator
        // for reuse.
        if (scoreIndicator == null)
        {
            scoreIndicator = Instantiate(_scoreIndicatorPrefab, _scoreIndicatorsContainer);
            _scoreIndicatorPool.Add(scoreIndicator);
        }
        
        scoreIndicator.Show(piece.transform.position, score);
    }
}
