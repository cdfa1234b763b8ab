/*
 * Drives the first-time tutorial: fixed pieces, a hand hint, one message at a time, and steps that
 * each wait for a drag, a message tap or a trash removal. ShowTutorial clears the board, places
 * the tutorial pieces and starts TutorialRoutine, which runs seven steps in order and logs how
 * long each step took. A TetrimoDragStep names the piece that may be picked up and the grid cells
 * it may fill. The current step is read through CanGridPieceBeFilledAtCurrentStep and
 * GetCurrentStepClickableTetrimo. EndTutorial hides the tutorial objects and starts a normal game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenleRix;
using System;

[System.Serializable]
public class TetrimoDragStep {
	public TetrimoSpawnPoint clickableTetrimoSpawnPoint;
	public InspectorGrid clickableGridPieces;
	public System.Action onTetrimoPlaced;
	public bool hasBeenCorrectlyDragged;

	public List<Vector2Int> gridsToHighlight = new List<Vector2Int>();
	
	public void Initialize() {
		// The flag is cleared each time the step is shown, so the wait below needs a new correct
		// drag.
		hasBeenCorrectlyDragged = false;
	}

	public HashSet<GridPiece> GetFillableGridPieces() {
		HashSet<GridPiece> fillableGridsToReturn = new HashSet<GridPiece>();
		// Enabled cells of the inspector grid map by index onto Grid.instance.gridPieces, so both
		// must list their cells in the same order.
		for (int i = 0; i < clickableGridPieces.gridPieces.Length; i++) {
			if (clickableGridPieces.gridPieces[i].enabled) {
				fillableGridsToReturn.Add(Grid.instance.gridPieces[i]);
			}
		}
		return fillableGridsToReturn;
	}

	public Coroutine WaitForTetrimoCorrectlyDragged(MonoBehaviour caller) {
		return caller.StartCoroutine(DOWaitForTetrimoCorrectlyDragged());
	}
	IEnumerator DOWaitForTetrimoCorrectlyDragged() {
		// The wait finishes only after something sets hasBeenCorrectlyDragged to true.
		yield return new WaitUntil(() => hasBeenCorrectlyDragged);
	}
	
}

[System.Serializable]
public class TutorialHandMovement {
	public Vector2 start;
	public Vector2 end;
}

public class TutorialManager : MonoBehaviour {

	const string PLAYER_PREFS_KEY = "has_tutorial_ever_been_shown";
	public event Action Started;
	public event Action Ended;

	public bool HasTutorialEverBeenShown {
		// The flag is stored as 0 or 1; a missing key reads as 0, which means false.
		get => PlayerPrefs.GetInt(PLAYER_PREFS_KEY, 0) != 0;
		set => PlayerPrefs.SetInt(PLAYER_PREFS_KEY, value ? 1 : 0);
	}
	
	public GameObject tutorialGameObjects;
	public static TutorialManager instance;
	
	public TetrimoConfiguration[] tetrimoToSpawnConfigurations;
	public Tetrimo[] tetrimosToSpawn;
	public TetrimoDragStep[] tetrimoDragSteps;
	public TutorialMessage[] tutorialMessages;
	public TutorialHandMovement[] handMovements;
	public bool isTutorialBeingShown = false;

	public TetrimoDragStep currentTetrimoDragStep;
	public TutorialMessage currentTutorialMessage;
	TutorialHand tutorialHand;
	
	public bool canClickUndo = false;

	//
	// unity callbacks
	//
	void Awake() {

		instance = this;
		tutorialHand = GetComponentInChildren<TutorialHand>(true);
	}


	//
	//main routine
	//

	IEnumerator TutorialRoutine() {

		// startTime is reset before each step, so each logged duration covers that step alone.
		float startTime = Time.time;

		// STEP 0
		tutorialHand.MoveFromTo(handMovements[0].start, handMovements[0].end);
		ShowTutorialMessage(0);
		ShowTetrimoDragStep(0);
		yield return WaitForTetrimoCorrectlyDragged();
		AnalyticsManager.instance.LogOnTutorialStepCompleted(0, Time.time - startTime);

		startTime = Time.time;
		// STEP 1
		Grid.instance.HighlightGridCounter(GridPiecesSet.Type.row, 2);
		Grid.instance.HighlightGridCounter(GridPiecesSet.Type.column, 2);
		tutorialHand.Hide();
		ShowTutorialMessage(1);
		// canPointerDown is false while a message waits for its tap, and it is set to true again
		// for each drag step.
		BramerexGameManager.instance.canPointerDown = false;
		yield return WaitForCurrentTutorialMessageClick();
		AnalyticsManager.instance.LogOnTutorialStepCompleted(1, Time.time - startTime);

		startTime = Time.time;
		// STEP 2
		tutorialHand.MoveFromTo(handMovements[1].start, handMovements[1].end);
		Grid.instance.TurnOffHighlightedCounters();
		Grid.instance.TurnOffHighlightedGridPieces();
		ShowTutorialMessage(2);
		ShowTetrimoDragStep(1);
		BramerexGameManager.instance.canPointerDown = true;

		yield return WaitForTetrimoCorrectlyDragged();
		AnalyticsManager.instance.LogOnTutorialStepCompleted(2, Time.time - startTime);

		startTime = Time.time;
		// STEP 3
		Grid.instance.HighlightGridCounter(GridPiecesSet.Type.row, 2);
		tutorialHand.Hide();
		ShowTutorialMessage(3);
		BramerexGameManager.instance.canPointerDown = false;
		yield return WaitForCurrentTutorialMessageClick();
		Grid.instance.TurnOffHighlightedGridPieces();
		// This is awaited so the completed lines finish clearing before the next step highlights
		// rows.
		yield return StartCoroutine(Grid.instance.ClearAllCompletedRowsAndColumns());
		AnalyticsManager.instance.LogOnTutorialStepCompleted(3, Time.time - startTime);

		startTime = Time.time;
		// STEP 4
		Grid.instance.HighlightGridCounter(GridPiecesSet.Type.row, 2);
		tutorialHand.Hide();
		ShowTutorialMessage(4, 0.1f);
		BramerexGameManager.instance.canPointerDown = false;

		yield return WaitForCurrentTutorialMessageClick();
		Grid.instance.TurnOffHighlightedGridPieces();
		Grid.instance.TurnOffHighlightedCounters();
		yield return StartCoroutine(Grid.instance.ClearAllCompletedRowsAndColumns());
		AnalyticsManager.instance.LogOnTutorialStepCompleted(4, Time.time - startTime);

		startTime = Time.time;
		// STEP 5
		tutorialHand.MoveFromTo(handMovements[2].start, TrashManager.instance.TrashPosition - handMovements[2].end);
		Grid.instance.TurnOffHighlightedCounters();
		Grid.instance.TurnOffHighlightedGridPieces();
		HideTutorialMessages();
		ShowTetrimoDragStep(2);
		TrashManager.instance.ShowTrash();
		BramerexGameManager.instance.canPointerDown = true;
		// The wait ends once the trash count rises above zero; OnGameStarted in TrashManager sets
		// that count back to zero.
		yield return StartCoroutine(WaitForTetrimoRemoved());
		AnalyticsManager.instance.LogOnTutorialStepCompleted(5, Time.time - startTime);

		startTime = Time.time;
		// STEP 6
		HideTutorialMessages();
		tutorialHand.Hide();
		Grid.instance.TurnOffHighlightedGridPieces();
		ShowTutorialMessage(5, 0.1f);
		yield return WaitForCurrentTutorialMessageClick();
		AnalyticsManager.instance.LogOnTutorialStepCompleted(6, Time.time - startTime);
		Grid.instance.TurnOffHighlightedCounters();
		BramerexGameManager.instance.canPointerDown = true;
				
		EndTutorial();
	}

	public void ShowTutorial() {
		// The flag is saved at the start, so the tutorial counts as shown even if it is left part
		// way.
		HasTutorialEverBeenShown = true;
		// This flag also keeps TetrimoSpawnRoutine from declaring game over.
		isTutorialBeingShown = true;
		tutorialGameObjects.SetActive(true);
		Grid.instance.ClearGrid();
		Grid.instance.RefreshGridCounters();
		// Reset(false) removes the current pieces without drawing random ones, which leaves the
		// slots free for the tutorial set.
		TetrimoSpawner.instance.Reset(false);
		SpawnTutorialTetrimos();
		StartCoroutine(TutorialRoutine());
		AnalyticsManager.instance.LogOnTutorialStarted();
	}

	public void ShowTetrimoDragStep(int index) {
		currentTetrimoDragStep = tetrimoDragSteps[index];
		currentTetrimoDragStep.Initialize();
		Grid.instance.HighlightGridPieces(currentTetrimoDragStep.gridsToHighlight);
	}

	public Coroutine WaitForTetrimoCorrectlyDragged() {
		return currentTetrimoDragStep.WaitForTetrimoCorrectlyDragged(this);
	}

	public IEnumerator WaitForTetrimoRemoved() {
		yield return new WaitUntil(() => TrashManager.instance.RemovedTetrimos > 0);
	}

	//
	// tutorial pieces
	//
	public void ShowTutorialMessage(int index, float delay=0) {
		// Hiding every message first keeps a single message on screen.
		HideTutorialMessages();
		currentTutorialMessage = tutorialMessages[index];
		currentTutorialMessage.Show(delay);
	}

	public Coroutine WaitForCurrentTutorialMessageClick() {
		return currentTutorialMessage.WaitForMessageClick();
	}

	public void SpawnTutorialTetrimos() {
		tetrimosToSpawn = new Tetrimo[tetrimoToSpawnConfigurations.Length];
		TetrimoGenerator tg = new TetrimoGenerator();
		for (int i = 0; i < tetrimoToSpawnConfigurations.Length; i++) {
			tetrimosToSpawn[i] = tg.GenerateTetrimoByConfiguration(tetrimoToSpawnConfigurations[i]);
		}
		// SpawnNewTetrimos reads one piece per spawn point, so the configurations need at least
		// that many entries.
		TetrimoSpawner.instance.SpawnNewTetrimos(tetrimosToSpawn, false);
	}

	//
	//  Utils
	//
	public bool CanGridPieceBeFilledAtCurrentStep(GridPiece gridPiece) {
		// The set is rebuilt on each call from the step's enabled cells.
		return currentTetrimoDragStep.GetFillableGridPieces().Contains(gridPiece);
	}

	public Tetrimo GetCurrentStepClickableTetrimo() {
		return currentTetrimoDragStep.clickableTetrimoSpawnPoint.assignedTetrimo;
	}

	public void HideTutorialMessages() {
		foreach (var tutorialMessage in tutorialMessages) {
			tutorialMessage.Hide();
		}
	}

	public void EndTutorial() {
		AnalyticsManager.instance.LogOnTutorialEnded();
		isTutorialBeingShown = false;
		tutorialGameObjects.SetActive(false);
		// This runs last, after the final message tap, and hands over to a normal game.
		BramerexGameManager.instance.StartGame(true, true);
	}
}
