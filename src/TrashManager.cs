/*
 * Runs the trash that takes a dragged piece off the board, up to a per-game cap read from the game
 * parameters. The trash slides in when a drag starts, then slides away and deactivates when the
 * drag ends. Each game start resets the count and enables the trash only if the cap is above zero.
 * A removal updates the label and may disable the trash at the cap, then starts a new round or
 * checks for game over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenleRix;

public class TrashManager : Singleton<TrashManager> {
	[SerializeField] GameObject _trashObject = default;
	private Trash _trash = default;
	private int _removedTetrimos = default;
	private const float _animationTime = 0.2f;
	private Coroutine _animationCoroutine = default;

	public int RemovedTetrimos {
		get => _removedTetrimos;
		set {
			_removedTetrimos = value;
			_trash.UpdateTrashInfo(value, MaxRemovedTetrimos);
		}
	}
	private int MaxRemovedTetrimos => BramerexGameManager.instance.parameters["remove_amount"];
	public Vector2 TrashPosition => _trash.transform.position;

	void Start() {
		_trash = _trashObject.GetComponent<Trash>();
		HideTrash(false);
		BramerexGameManager.instance.GameStarted += OnGameStarted;
		InputHandler.OnDragTetrimoStart += ShowTrash;
		InputHandler.OnDragTetrimoEnd += () => HideTrash(true);
	}
	void OnGameStarted() {
		RemovedTetrimos = 0;
		if (MaxRemovedTetrimos > 0) {
			EnableTrash();
		} else {
			DisableTrash();
		}
	}

	//
	// interactions
	//

	public void RemoveTetrimo(Tetrimo tetrimo) {
		// Past the cap, or with a zero cap, the piece goes back to its slot instead.
		if (!_trash.IsEnabled) {
			tetrimo.ReturnToSpawnPoint(0.1f);
			return;
		}
		RemovedTetrimos++;
		if (_removedTetrimos >= MaxRemovedTetrimos) {
			DisableTrash();
		}
		_trash.OnTetrimoExit(); 
		Grid.instance.TurnOffShadowForEachGridPiece();
		// DestroyImmediate makes the slot read null at once, so the spawn check below sees the
		// removal in this same frame.
		DestroyImmediate(tetrimo.gameObject);

		if (TetrimoSpawner.instance.HasToSpawnNewTetrimos()) {
			StartCoroutine(TetrimoSpawner.instance.TetrimoSpawnRoutine(true));
		} else if (Grid.instance.IsGameOver()) {
			BramerexGameManager.instance.GameOver(BramerexGameManager.GameOverReason.Moves);
		}
	}

	void EnableTrash() {
		_trash.IsEnabled = true;
	}

	void DisableTrash() {
		_trash.IsEnabled = false;
	}

	public void ShowTrash() {
		_trashObject.gameObject.SetActive(true);
		PlayAnimation(3.5f);
	}

	void HideTrash(bool animate=true) {
		Action callback =
			() => _trashObject.gameObject.SetActive(false);

		if (animate) {
			PlayAnimation(6f, callback);
		} else {
			callback();	
		}
	}

	 //
     // animation
     //

     void PlayAnimation(float targetYPosition, Action onComplete=null) {
     	if (_animationCoroutine != null) {
     		// Stopping the old move also drops its callback, so a hide cut short by a show never
     		// deactivates the trash.
     		StopCoroutine(_animationCoroutine);
     	}
		_animationCoroutine = StartCoroutine(AnimateTrashMove(targetYPosition, onComplete));
     }

     IEnumerator AnimateTrashMove(float targetYPosition, Action onComplete) {
 		float startTime = Time.time;
 		float endTime = startTime + _animationTime;
 		Vector2 initialPosition = _trashObject.transform.localPosition;
 		Vector2 targetPosition = initialPosition;
 		targetPosition.y = targetYPosition;

 		while (Time.time < endTime) {
 		    
 			float t = (Time.time - startTime) / _animationTime;
 			// Smootherstep (6t^5 - 15t^4 + 10t^3) eases both ends; t = 0.25 gives about 0.104, and
 			// t = 0.5 gives 0.5.
 			t = t * t * t * (t * (6f * t - 15f) + 10f);
 			_trashObject.transform.localPosition = Vector2.Lerp(initialPosition, targetPosition, t);
 			yield return new WaitForEndOfFrame();
 		}

 		// The loop exits before t reaches 1, so the exact target is set here.
 		_trashObject.transform.localPosition = targetPosition;
 		onComplete?.Invoke();
     }
}
