/*
 * A draggable block shape built from child pieces. Initialize gathers the pieces, shifts them
 * around their bounding-box center, adds one box collider covering them all and grays the pieces
 * out when the shape fits nowhere on the grid. While it is dragged, a coroutine carries it to a
 * point above the pointer and Update rechecks the nearest grid cells every frame. PlaceOverGrid
 * scores the shape, snaps its pieces into those cells and destroys it; the return routine animates
 * it back to its spawn point. The isMoving flag keeps the snap and return animations from
 * overlapping, and Serialize and Deserialize save and rebuild the pieces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tetrimo : MonoBehaviour
{
    public TetrimoPiece[] tetrimoPieces;
    public Vector3 originalScale;
    public Vector3 originalPos;
    /// <summary>
    /// Index 0 is the minimum corner and index 1 the maximum corner of the piece positions, taken
    /// in Initialize before the pieces are re-centered.
    /// </summary>
    private Vector3[] _minAndMaxPoints;
    private Vector3 _centroid;
    public bool isBeingDragged;
    public TetrimoSpawnPoint assignedSpawnPoint;

    public bool isMoving;

    public bool isOnGrid;

    public bool isOnTrash;

    /// <summary>
    /// Holds the running return coroutine; null means none is running, which lets
    /// ReturnToSpawnPoint start at most one and lets OnDrag cancel it.
    /// </summary>
    public IEnumerator OnReturnToSpawnPointRoutine;

    public IEnumerator OnDragRoutine;

    /// <summary>
    /// Reads the first piece's order but writes the same order to every piece, so all pieces share
    /// one value.
    /// </summary>
    private int SortingOrder
    {
        get => tetrimoPieces[0].SortingOrder;

        set
        {
            foreach (var tetrimoPiece in tetrimoPieces)
            {
                tetrimoPiece.SortingOrder = value;
            }
        }
    }

    /// <summary>
    /// Order matters: bounds and centroid are read from the pieces' world positions before
    /// centering, the collider is sized after centering, and availability is checked last, once the
    /// shape has its final layout.
    /// </summary>
    public void Initialize()
    {
        tetrimoPieces = GetChildTetrimoPieces();
        originalScale = transform.localScale;
        originalPos = transform.localPosition;
        if (tetrimoPieces.Count() > 0)
        {
            var transforms = tetrimoPieces.Select(
                tetrimoPiece => { return tetrimoPiece.transform; }
            ).ToList();
            _minAndMaxPoints = GetMinAndMaxPoints(transforms);
            _centroid = this.FindCentroid(transforms);
        }

        this.MoveTetrimoPiecesToCenter();
        this.GenerateCollider();
        this.UpdateAvailability();
    }

    /// <summary>
    /// Rechecking every frame while dragged over the grid keeps the shadow preview and its color
    /// current.
    /// </summary>
    private void Update()
    {
        if (this.isBeingDragged && this.isOnGrid)
        {
            this.CanBeReleasedOverGrid();
        }
    }

    private void OnDestroy()
    {
        this.StopAllCoroutines();
    }

    /// <summary>
    /// When one collider carries both components, the grid check wins and the trash is never
    /// notified.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Grid>() != null)
        {
            this.isOnGrid = true;
        }
        else if (col.GetComponent<Trash>() != null)
        {
            this.isOnTrash = true;
            col.GetComponent<Trash>().OnTetrimoEnter();
        }
    }

    /// <summary>
    /// Leaving the grid clears every shadow, so no stale preview stays on the board.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<Grid>() != null)
        {
            this.isOnGrid = false;
            Grid.instance.TurnOffShadowForEachGridPiece();
        }
        else if (col.GetComponent<Trash>() != null)
        {
            this.isOnTrash = false;
            col.GetComponent<Trash>().OnTetrimoExit();
        }
    }

    /// <summary>
    /// During a tutorial the shape is always shown as available, whatever the grid holds.
    /// </summary>
    public void UpdateAvailability()
    {
        if (TutorialManager.instance.isTutorialBeingShown)
        {
            UpdateAvailability(true);
            return;
        }

        UpdateAvailability(this.CanFitInGrid());
    }

    /// <summary>
    /// Available pieces get the normal sprite at full alpha; unavailable ones get the grayed sprite
    /// at alpha 0.8.
    /// </summary>
    void UpdateAvailability(bool availability)
    {
        foreach (var tetrimoPiece in tetrimoPieces)
        {
            var color = tetrimoPiece.pieceSprite.color;
            if (availability)
            {
                tetrimoPiece.pieceSprite.sprite = tetrimoPiece.NormalSprite;
                color.a = 1;
            }
            else
            {
                tetrimoPiece.pieceSprite.sprite = tetrimoPiece.GrayedOutSprite;
                color.a = 0.8f;
            }

            tetrimoPiece.pieceSprite.color = color;
        }
    }

    public TetrimoPiece[] GetChildTetrimoPieces()
    {
        return GetComponentsInChildren<TetrimoPiece>();
    }

    /// <summary>
    /// Sizes the collider as the span between the outermost piece centers plus one piece's collider
    /// width; for example, pieces at x 0 and 2 with width 1 give a collider 3 wide.
    /// </summary>
    public void GenerateCollider()
    {
        List<Transform> transforms = new List<Transform>();
        foreach (var tetrimoPiece in this.tetrimoPieces)
        {
            transforms.Add(tetrimoPiece.transform);
        }

        Vector3[] minMaxPoints = GetMinAndMaxPoints(transforms);
        Vector3 minPoint = minMaxPoints[0];
        Vector3 maxPoint = minMaxPoints[1];

        var col = gameObject.AddComponent<BoxCollider2D>();
        col.size = new Vector2(maxPoint.x - minPoint.x + this.tetrimoPieces[0].GetColliderSize().x, maxPoint.y - minPoint.y + this.tetrimoPieces[0].GetColliderSize().x);
    }

    /// <summary>
    /// Subtracts the bounding-box center from each piece's world position; pieces at x 0 and 2
    /// (center 1) end up at x −1 and 1.
    /// </summary>
    public void MoveTetrimoPiecesToCenter()
    {
        List<Transform> transforms = new List<Transform>();
        foreach (var tetrimoPiece in this.tetrimoPieces)
        {
            transforms.Add(tetrimoPiece.transform);
        }

        Vector3 centroid = this.FindCentroid(transforms);
        foreach (Transform child in transforms)
        {
            child.position -= centroid;
        }
    }

    /// Finds the collider's bounds and calculates the minimum and maximum points to build the collider.
    public Vector3[] GetMinAndMaxPoints(List<Transform> targets)
    {
        // Each axis is tracked on its own, so the corners need not be actual piece positions:
        // pieces at (0,1) and (2,0) give min (0,0) and max (2,1). At least one target is required
        // because index 0 is read first.
        var min = targets[0].position;
        var max = targets[0].position;

        for (int i = 1; i < targets.Count; i++)
        {
            var t = targets[i].position;

            //Min values.
            if (t.x < min.x)
                min.x = t.x;
            if (t.y < min.y)
                min.y = t.y;
            if (t.z < min.z)
                min.z = t.z;

            //Max values.
            if (t.x > max.x)
                max.x = t.x;
            if (t.y > max.y)
                max.y = t.y;
            if (t.z > max.z)
                max.z = t.z;
        }

        return new Vector3[] { min, max };
    }

    /// <summary>
    /// Returns the center of the bounding box rather than the mean position: pieces at x 0, 0 and 2
    /// give 1, not about 0.67.
    /// </summary>
    private Vector3 FindCentroid(List<Transform> targets)
    {
        Vector3[] minMaxPoints = this.GetMinAndMaxPoints(targets);
        Vector3 minPoint = minMaxPoints[0];
        Vector3 maxPoint = minMaxPoints[1];
        return minPoint + (0.5f * (maxPoint - minPoint));
    }

    public void FollowInput()
    {
        Debug.Log("Follow Input");
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        worldPos.z = this.originalPos.z;
        this.transform.position = worldPos;
    }

    /// <summary>
    /// Snaps each piece to its closest cell, which also moves the shadows. A drop is valid only if
    /// no chosen cell is filled, the tutorial (if shown) allows every cell, and no two pieces
    /// picked the same cell. The result also sets the shadow color.
    /// </summary>
    public bool CanBeReleasedOverGrid()
    {
        bool isGridPieceEmpty = true;

        List<GridPiece> nearestPieces = new List<GridPiece>();
        foreach (TetrimoPiece piece in tetrimoPieces)
        {
            piece.SetNearestGridPiece();
            nearestPieces.Add(piece.lastNearestGridPiece);
        }

        foreach (GridPiece gridPiece in nearestPieces)
        {
            if (gridPiece.IsFilled() == true)
            {
                isGridPieceEmpty = false;
                break;
            }

            if (TutorialManager.instance.isTutorialBeingShown && !TutorialManager.instance.CanGridPieceBeFilledAtCurrentStep(gridPiece))
            {
                isGridPieceEmpty = false;
                break;
            }
        }

        // Checks if all of the pieces are setting grid pieces that are unique.
        if (TetrimoPiecesShareSameNearestPiece())
        {
            isGridPieceEmpty = false;
        }

        Grid.instance.ChangeShadowColor(isGridPieceEmpty);
        return isGridPieceEmpty;
    }

    /// <summary>
    /// Compares every ordered pair of distinct pieces by cell reference and returns on the first
    /// match.
    /// </summary>
    public bool TetrimoPiecesShareSameNearestPiece()
    {
        // Iterates through each of the pieces and checks the last nearest grid pieces.
        foreach (TetrimoPiece piece in tetrimoPieces)
        {
            //Compares each of the pieces to each other.
            foreach (TetrimoPiece compared in tetrimoPieces)
            {
                bool areNotTheSamePiece = piece != compared;
                if (areNotTheSamePiece && piece.lastNearestGridPiece == compared.lastNearestGridPiece)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs only when nothing else is moving the shape. It starts one move coroutine per piece,
    /// then waits until each piece reaches its cell before writing the pieces into the cells.
    /// </summary>
    public IEnumerator FillNearestGridPieces()
    {
        if (isMoving == false)
        {
            Debug.Log("Start -> Fill nearest grid pieces");
            isMoving = true;
            foreach (TetrimoPiece piece in tetrimoPieces)
            {
                StartCoroutine(piece.DOMoveTowardsPosition(piece.lastNearestGridPiece.transform.position, 0.15f));
            }

            foreach (TetrimoPiece piece in tetrimoPieces)
            {
                // Exact equality can end this loop because MoveTowards lands exactly on the
                // target.
                while (piece.transform.position != piece.lastNearestGridPiece.transform.position)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            foreach (TetrimoPiece piece in tetrimoPieces)
            {
                piece.lastNearestGridPiece.SetFace(piece);
            }
            isMoving = false;
            Debug.Log("End -> Fill nearest grid pieces");
        }

        yield return null;
    }

    /// <summary>
    /// The score is the place_bonus parameter times the piece count, so a bonus of 10 with 4 pieces
    /// adds 40. Score and statistics change before the snap animation starts.
    /// </summary>
    public IEnumerator PlaceOverGrid()
    {
        int pointsToAdd = BramerexGameManager.instance.parameters["place_bonus"] * this.tetrimoPieces.Length;

        ScoreHandler.instance.IncreaseScore(pointsToAdd);
        StatisticsManager.instance.PlacedBlocks += this.tetrimoPieces.Length;

        yield return StartCoroutine(FillNearestGridPieces());

        // Once the cells are filled, every other spawned shape rechecks its fit, so shapes that no
        // longer fit gray out.
        foreach (Tetrimo tetrimo in TetrimoSpawner.instance.spawnedTetrimos)
        {
            if (tetrimo != null && tetrimo != this)
            {
                tetrimo.UpdateAvailability();
            }
        }

        DestroyImmediate(this.gameObject);

        yield return null;
    }

    public void MoveToSpawnPosition()
    {
        transform.position = assignedSpawnPoint.transform.position;
    }

    /// Try to see if the tetrimo can fit anywhere inside the grid by making a set pieces and checking if the last nearest grid pieces are empty.
    public bool CanFitInGrid()
    {
        // Tries each grid cell as an anchor by moving the shape there at its original scale and
        // reusing the drop test, stopping at the first fit. Position and scale are restored
        // afterwards, but each piece's nearest cell keeps its last test value.
        GridPiece[] gridPieces = Grid.instance.gridPieces.ToArray();
        bool canFit = false;

        var currentScale = this.transform.localScale;
        var currentPos = this.transform.position;

        foreach (GridPiece gridPiece in gridPieces)
        {
            this.transform.localScale = this.originalScale;
            this.transform.position = gridPiece.transform.position;
            // Adds the shape origin's x and y offset from its first piece, plus the current z; a
            // shape at (3,2) whose first piece sits at (3.5,2) moves −0.5 in x.
            this.transform.position += new Vector3(this.transform.position.x - this.tetrimoPieces[0].transform.position.x, this.transform.position.y - this.tetrimoPieces[0].transform.position.y, this.transform.position.z);

            if (this.CanBeReleasedOverGrid())
            {
                canFit = true;
                break;
            }
        }

        // The test placements lit shadows, so they are cleared before returning, fit or not.
        Grid.instance.TurnOffShadowForEachGridPiece();

        this.transform.position = currentPos;
        this.transform.localScale = currentScale;
        return canFit;
    }

    /// <summary>
    /// Ignored while a snap or return animation runs, and at most one return routine is started.
    /// </summary>
    public void ReturnToSpawnPoint(float timeToReachOriginalPos)
    {
        if (this.isMoving)
            return;

        if (this.OnReturnToSpawnPointRoutine == null)
        {
            this.OnReturnToSpawnPointRoutine = DOOnReturnToSpawnPointRoutine(timeToReachOriginalPos, true);
            StartCoroutine(this.OnReturnToSpawnPointRoutine);
        }
    }

    /// <summary>
    /// Over timeToReachOriginalPos seconds, lerps the scale toward originalScale times the
    /// spawner's factor and the position toward the spawn point. With animated false, t starts at 1
    /// and the shape jumps in one step; with 0.3 s at 60 fps, t grows by about 0.056 per frame,
    /// about 18 frames.
    /// </summary>
    public IEnumerator DOOnReturnToSpawnPointRoutine(float timeToReachOriginalPos, bool animated = true)
    {
        Debug.Log("Return to spawn");

        if (!isMoving)
        {
            isMoving = true;
            float t = 0.0f;

            Vector3 startPos = transform.position;
            var startScale = this.transform.localScale;
            Vector3 targetScale = this.originalScale * (TetrimoSpawner.instance.scaleFactorOnSpawnPoint);

            if (!animated)
                t = 1;

            while (t <= 1f)
            {
                // Stops if the object was destroyed or picked up again mid-return. isMoving and the
                // routine field are reset, so later returns and placements still run.
                if (this == null || this.isBeingDragged)
                {
                    isMoving = false;
                    this.OnReturnToSpawnPointRoutine = null;
                    yield break;
                }
                this.transform.localScale = Vector3.Lerp(startScale, targetScale, t);
                this.transform.position = Vector3.Lerp(startPos, assignedSpawnPoint.transform.position, t);

                t += Time.deltaTime / timeToReachOriginalPos;

                if (t >= 1)
                {
                    this.transform.localScale = targetScale;
                    this.transform.position = assignedSpawnPoint.transform.position;
                }
                yield return new WaitForEndOfFrame();
            }
            isMoving = false;
            Grid.instance.TurnOffShadowForEachGridPiece();
            this.OnReturnToSpawnPointRoutine = null;
        }
    }

    /// <summary>
    /// Repeat calls during a drag do nothing. A pending return is stopped and isMoving cleared, so
    /// the drag loop's follow phase can run.
    /// </summary>
    public void OnDrag()
    {
        if (!this.isBeingDragged)
        {
            this.isBeingDragged = true;
            this.OnDragRoutine = DOOnDragRoutine();
            if (this.OnReturnToSpawnPointRoutine != null)
            {
                StopCoroutine(this.OnReturnToSpawnPointRoutine);
                this.OnReturnToSpawnPointRoutine = null;
                isMoving = false;
            }

            StartCoroutine(this.OnDragRoutine);
        }
    }

    public void StopDrag()
    {
        this.isBeingDragged = false;
    }

    /// <summary>
    /// Raises the sort order by one for the duration of the drag. Over 0.1 s it eases the scale
    /// back to originalScale and moves toward the pointer target, then follows the pointer until
    /// release or until isMoving is set, and finally restores the old order.
    /// </summary>
    public IEnumerator DOOnDragRoutine()
    {
        int oldSortingOrder = this.SortingOrder;
        this.SortingOrder += 1;

        float timeToReachValues = 0.1f;
        float t = 0.0f;

        Vector3 startPos = transform.position;
        var startScale = this.transform.localScale;

        while (t <= 1f && this.isBeingDragged)
        {
            this.transform.localScale = Vector3.Lerp(startScale, this.originalScale, t);
            this.transform.position = Vector3.Lerp(startPos, GetFollowMousePos(), t);

            t += Time.deltaTime / timeToReachValues;

            if (t >= 1)
            {
                this.transform.localScale = this.originalScale;
            }
            yield return new WaitForEndOfFrame();
        }

        while (this.isBeingDragged && !isMoving)
        {
            this.transform.position = GetFollowMousePos();
            yield return new WaitForEndOfFrame();
        }

        this.SortingOrder = oldSortingOrder;
    }


    /// <summary>
    /// Lifts the target above the pointer by the distance from the center to the lowest piece plus
    /// 1.15 units; with a centroid y of 0 and a lowest piece at −1, the shape sits 2.15 units
    /// above.
    /// </summary>
    public Vector3 GetFollowMousePos()
    {
        float minYValueFromCenter = Mathf.Abs(_centroid.y - _minAndMaxPoints[0].y);
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        worldPos.z = this.transform.position.z;
        worldPos.y += minYValueFromCenter + 1.15f;
        return worldPos;
    }

    /// <summary>
    /// Saves each piece's own data plus the shape's world position.
    /// </summary>
    public TetrimoData Serialize()
    {
        var tetrimoData = new TetrimoData();
        tetrimoData.tetrimoPieces = new TetrimoPieceData[this.tetrimoPieces.Length];
        for (int i = 0; i < this.tetrimoPieces.Length; i++)
        {
            tetrimoData.tetrimoPieces[i] = this.tetrimoPieces[i].Serialize();
        }
        tetrimoData.position = this.transform.position;
        return tetrimoData;
    }

    /// <summary>
    /// Builds new pieces from the prefab under this object; Initialize then gathers them again as
    /// children, re-centers them and adds a collider, and the saved position is applied last.
    /// </summary>
    public void Deserialize(TetrimoData data)
    {
        this.tetrimoPieces = new TetrimoPiece[data.tetrimoPieces.Length];

        for (int i = 0; i < data.tetrimoPieces.Length; i++)
        {
            this.tetrimoPieces[i] = Instantiate(Resources.Load<TetrimoPiece>("tetrimo_piece"));
            this.tetrimoPieces[i].transform.SetParent(this.transform);
            this.tetrimoPieces[i].Deserialize(data.tetrimoPieces[i]);
        }

        this.Initialize();
        this.transform.position = data.position;
    }
}

[System.Serializable]
public class TetrimoData
{
    public TetrimoPieceData[] tetrimoPieces;
    public Vector3 position;
}
