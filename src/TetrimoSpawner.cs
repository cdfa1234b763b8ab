/*
 * Fills the spawn points with pieces, tracks which slots still hold one, and saves or restores
 * them. TetrimoSpawnRoutine draws three random pieces, places them, plays the slide-in and then
 * checks for game over. Fixed sets go through SpawnNewTetrimos without animation. spawnedTetrimos
 * is indexed like the child spawn points found in Awake. A slot reads null once its piece is gone,
 * which is how HasToSpawnNewTetrimos decides that a new round is due.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;


public class TetrimoSpawner : MonoBehaviour {
	
	public TetrimoConfiguration[] tetrimoConfigurations;
	public Tetrimo[] spawnedTetrimos;
	public TetrimoSpawnPoint[] tetrimoSpawnPoints;

	public static TetrimoSpawner instance; 
	public float scaleFactorOnSpawnPoint;

	
	private int spawns = 0;
	
	private void Awake() {
		instance = this;
		tetrimoSpawnPoints = GetComponentsInChildren<TetrimoSpawnPoint>();
		spawnedTetrimos = new Tetrimo[tetrimoSpawnPoints.Length];
	}
	
	private void Start() {
	}
	
	private void Update() {
	}
	
	//
	//spawn new tetrimos
	//
	
	public IEnumerator TetrimoSpawnRoutine(bool saveState=false, bool playSpawnSound=true) {
		
		// generate new spawn and put it on the spawn points
		SpawnNewTetrimos(GenerateRandomTetrimos(3));
		
		if (playSpawnSound)
			if (SoundsManager.instance != null ) 
				SoundsManager.instance.PlayTetrimoSpawn();
	
		yield return StartCoroutine(DOTetrimoSpawnAnimation());	
		
		// The check runs only after the slide-in finishes, and it is skipped while the tutorial
		// runs, so the tutorial's fixed pieces cannot end the game.
		if (Grid.instance.IsGameOver() && !TutorialManager.instance.isTutorialBeingShown) {
			BramerexGameManager.instance.GameOver(BramerexGameManager.GameOverReason.Moves);
			Debug.Log("GAME OVER");
		}
		else {
			Debug.Log("GAME CAN CONTINUE");
		}
	}
	
	//
	// spawn
	//
	
	public void SpawnNewTetrimos(Tetrimo[] tetrimoToSpawn, bool willBeAnimated=true) {
			
		int i = 0;
		spawns++;
		
		foreach (TetrimoSpawnPoint spawnPoint in tetrimoSpawnPoints) {
			
			// Pieces are matched to points by index, so the array needs at least one entry per
			// point. A null entry leaves that slot's earlier piece in place.
			Tetrimo tetrimo = tetrimoToSpawn[i];
								
			if (tetrimo != null) {		
				tetrimo.assignedSpawnPoint = spawnPoint;
				tetrimo.transform.position = spawnPoint.transform.position;
								
				if (willBeAnimated) {			
					// Subtracting this vector shifts the piece 5 units right and sets z to 0. For
					// example, a point at (1, -3, 2) puts the piece at (6, -3, 0), where the
					// slide-in starts.
					tetrimo.transform.position -= new Vector3(-5, 0,spawnPoint.transform.position.z);
				}
				
				tetrimo.transform.localScale *= scaleFactorOnSpawnPoint;
				
				spawnPoint.assignedTetrimo = tetrimo;
				spawnedTetrimos[i] = tetrimo;
			}
						
			i++;
		}	
	}
	
	public IEnumerator DOTetrimoSpawnAnimation() {
		
		float waitTime = 0.15f;
		
		for (int i = 0; i < spawnedTetrimos.Length; i++) {
			
			Tetrimo tetrimo = spawnedTetrimos[i];
			float decreaseFactor = 0.2f / 7f;
			// With 0.2/7 ≈ 0.029 taken off before each wait, three slots wait about 0.121, 0.093
			// and 0.064 seconds, so each piece starts a little sooner than the last.
			waitTime -= decreaseFactor;
			
			yield return new WaitForSeconds(waitTime);
			if (tetrimo != null) {
				tetrimo.StartCoroutine(tetrimo.DOOnReturnToSpawnPointRoutine(0.2f, true));
			}
		}
	}
	
	//
	// utils
	//
	
	public Tetrimo[] GenerateRandomTetrimos(int length) {
		
		Tetrimo[] tetrimos =  new Tetrimo[length];
		
		for (int i = 0; i < tetrimos.Length; i++) {
			int index = SkillzCrossPlatform.Random.Range(0, tetrimoConfigurations.Length);
			TetrimoGenerator tg = new TetrimoGenerator();
			tetrimos[i] = tg.GenerateTetrimoByConfiguration(tetrimoConfigurations[index]);
		}
		
		return tetrimos;
	}
	
	public bool HasToSpawnNewTetrimos() {
		
		// This returns true only when every slot is empty; a destroyed piece also compares equal
		// to null here.
		for (int i = 0; i < spawnedTetrimos.Length; i++) {
			if (spawnedTetrimos[i] != null)
				return false;
		}
		
		return true;
		
	}
	
	public Tetrimo[] GetCurrentSpawnedTetrimos() {
		return (Tetrimo[]) spawnedTetrimos.Clone();
	}
	
	public void SetSpawnedTetrimosByConfiguration(string[] config) {
		
		Tetrimo[] tetrimos = new Tetrimo[config.Length];
		
		// A slot whose piece was placed is null and has nothing to destroy.
		foreach(Tetrimo tm in spawnedTetrimos) {
			StopAllCoroutines();
			if (tm != null)
				DestroyImmediate(tm.gameObject);
		}
				
		for (int i = 0; i < tetrimos.Length; i++) {
			// Names are prefab paths under Resources/Tetrimos. An unknown name makes Load return
			// null, and then Instantiate throws.
			tetrimos[i] = Instantiate(Resources.Load<Tetrimo>("Tetrimos/" + config[i]));
			tetrimos[i].Initialize();
		}

		SpawnNewTetrimos(tetrimos, false);
		
	}
	
	public void Reset(bool spawnNewTetrimos=true) {
		spawns = 0;
		
		foreach(Tetrimo tm in spawnedTetrimos) {
			if (tm != null) {
				Destroy(tm.gameObject);
			}
		}
		
		if (spawnNewTetrimos)
			StartCoroutine(TetrimoSpawnRoutine(false, false));
	}
	
	//
	// serialization
	//
	
	public TetrimoSpawnerData Serialize() {
		TetrimoSpawnerData data = new TetrimoSpawnerData();
		
		data.tetrimoSpawnPoints = new TetrimoSpawnPointData[tetrimoSpawnPoints.Length];
		
		for(int i = 0; i < tetrimoSpawnPoints.Length; i++) {
			data.tetrimoSpawnPoints[i] = tetrimoSpawnPoints[i].Serialize();
		}
		
		return data;
	}
	
	public void Deserialize(TetrimoSpawnerData data) {
	
		// This clears the old pieces without starting a random round. The loop below then expects
		// the saved data to have an entry for each spawn point.
		Reset(false);
		spawnedTetrimos = new Tetrimo[data.tetrimoSpawnPoints.Length];
		
		for(int i = 0; i < tetrimoSpawnPoints.Length; i++) {
			if (data.tetrimoSpawnPoints[i].isFilled) {
 				tetrimoSpawnPoints[i].Deserialize(data.tetrimoSpawnPoints[i]);
				// The spawn-point scale is applied here, as SpawnNewTetrimos does for fresh
				// pieces.
				tetrimoSpawnPoints[i].assignedTetrimo.transform.localScale *= scaleFactorOnSpawnPoint;
				spawnedTetrimos[i] = tetrimoSpawnPoints[i].assignedTetrimo;
			}
		}
	
	}
	
}

[System.Serializable]
public class TetrimoSpawnerData {
	
	public TetrimoSpawnPointData[] tetrimoSpawnPoints;
}
