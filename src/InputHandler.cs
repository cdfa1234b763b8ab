using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles single-touch dragging of tetrimos and runs the place, clear, game-over and spawn
/// sequence on release.
/// </summary>
public class InputHandler : ZenleRix.Singleton<InputHandler>
{
    public static event Action OnDragTetrimoStart;
    public static event Action OnDragTetrimoEnd;
    
    private bool isDragging;
    private Tetrimo tetrimoToMove;


    void Start()
    {
        // Single touch only, so a second finger cannot start a drag of its own.
        Input.multiTouchEnabled = false;
        BramerexGameManager.instance.GameEnded += OnGameOver;
    }

    protected override void OnDestroy()
    {
        // Make sure to unsubscribe
        BramerexGameManager.instance.GameEnded -= OnGameOver;
    }

    void Update()
    {
        // Input is ignored while any tetrimo is moving, so a new press cannot interrupt a
        // placement or return.
        if (Input.GetMouseButtonDown(0) && BramerexGameManager.instance.canPointerDown&& !BramerexGameManager.instance.IsAnyTetrimoMoving )
        {
            OnMouseButtonDown();
        }

        // A placed tetrimo is destroyed, so a second release while its lines clear or a new set
        // spawns finds none and does not run the placement again.
        if (Input.GetMouseButtonUp(0) && !BramerexGameManager.instance.IsAnyTetrimoMoving && tetrimoToMove != null)
        {
            StartCoroutine(OnMouseButtonUp());
        }

        if (isDragging && !BramerexGameManager.instance.IsAnyTetrimoMoving)
        {
            OnDrag();
        }
    }

    public void OnDrag()
    {
        tetrimoToMove.OnDrag();
    }

    /// <summary>
    /// Called whenever the game ends
    /// </summary>
    private void OnGameOver()
    {
        // Game over in the middle of a drag runs the normal release, so the tetrimo is dropped or
        // returned. A tetrimo already let go is left to the release that is running.
        if (tetrimoToMove == null || !tetrimoToMove.isBeingDragged) return;
        StartCoroutine(OnMouseButtonUp());
    }
    
    public IEnumerator OnMouseButtonUp()
    {
        //Si no pongo esto, podria clickear cuando ya arrastre y deja de funcionar el juego
        if (isDragging)
        {
            tetrimoToMove.StopDrag();
            OnDragTetrimoEnd?.Invoke();
            
            //Remove tetrimo if it is on trash
            if (tetrimoToMove.isOnTrash)
            {
                // isDragging is cleared before the early exit, because the reset at the end of the
                // method is skipped here.
                isDragging = false;
                TrashManager.instance.RemoveTetrimo(tetrimoToMove);
                tetrimoToMove = null;
                yield break;
            }

            if (tetrimoToMove.CanBeReleasedOverGrid() && tetrimoToMove.isOnGrid)
            {
                SoundsManager.instance.PlayTetrimoPlacement();
                Debug.Log("Place over grid");
                yield return StartCoroutine(tetrimoToMove.PlaceOverGrid());

                if (!TutorialManager.instance.isTutorialBeingShown)
                {
                    Grid.instance.RefreshGridCounters();

                    //Reset streak count if needed when finished
                    if (!Grid.instance.AreThereCompletedRowsOrColumns())
                        BramerexGameManager.instance.WasLastTurnClearLine = false;

                    if (Grid.instance.AreThereCompletedRowsOrColumns())
                    {
                        yield return StartCoroutine(Grid.instance.ClearAllCompletedRowsAndColumns());
                    }

                    // Game over needs both no fitting tetrimo and no pending respawn, because a
                    // fresh set could still fit.
                    if (Grid.instance.IsGameOver() && !TetrimoSpawner.instance.HasToSpawnNewTetrimos())
                    {
                        BramerexGameManager.instance.GameOver(BramerexGameManager.GameOverReason.Moves);
                        Debug.Log("GAME OVER");
                    }
                    else
                    {
                        if (TetrimoSpawner.instance.HasToSpawnNewTetrimos())
                        {
                            yield return StartCoroutine(TetrimoSpawner.instance.TetrimoSpawnRoutine(true, true));
                        }

                        Debug.Log("GAME CAN CONTINUE");
                    }
                }
                else
                {
                    // During the tutorial, lines are not cleared and no game over is checked. The
                    // step is only marked as done.
                    Grid.instance.RefreshGridCounters();
                    TutorialManager.instance.currentTetrimoDragStep.hasBeenCorrectlyDragged = true;
                }
            }
            else
            {
                tetrimoToMove.ReturnToSpawnPoint(0.1f);
                Debug.Log("Return to spawn");
            }
        }

        isDragging = false;
        yield return null;
    }

    public void OnMouseButtonDown()
    {
        if (isDragging) //Yes this is for mobile, for when pressing another finger
            return;
 
        if(BramerexGameManager.instance.gameState == BramerexGameManager.GameState.gameover)
            return;
        
        tetrimoToMove = GetClickedTetrimo();

        if (tetrimoToMove != null)
        {
            isDragging = true;
            OnDragTetrimoStart?.Invoke();
        }
        else
        {
            isDragging = false;
        }

        // During the tutorial, a press on anything other than the step's tetrimo cancels the drag.
        // tetrimoToMove keeps its value.
        if (TutorialManager.instance.isTutorialBeingShown &&
            tetrimoToMove != TutorialManager.instance.GetCurrentStepClickableTetrimo())
        {
            isDragging = false;
        }
    }

    public Tetrimo GetClickedTetrimo()
    {
        Tetrimo toReturn = null;

        Vector3 mousePos = Input.mousePosition;
        // z = 10 sets the depth at which ScreenToWorldPoint projects the screen point.
        mousePos.z = 10;

        Vector3 v3WorldPos = Camera.main.ScreenToWorldPoint(mousePos);

        // A zero direction gives a point test at the touch position.
        RaycastHit2D hit = Physics2D.Raycast(v3WorldPos, Vector2.zero);

        if (hit)
        {
            Tetrimo tetrimoParent = hit.transform.GetComponentInParent<Tetrimo>();
            TetrimoSpawnPoint spawnPoint = hit.transform.GetComponent<TetrimoSpawnPoint>();

            if (tetrimoParent != null)
                toReturn = tetrimoParent;
            else if (spawnPoint != null)
            {
                toReturn = spawnPoint.assignedTetrimo;
                Debug.Log("Spawn point hit");
            }
        }

        return toReturn;
    }
}
