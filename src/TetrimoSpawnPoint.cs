/*
 * One slot that holds a waiting piece, exposing its sprite's sorting order and saving or restoring
 * the piece it holds. Slot and piece point at each other; Deserialize sets both links, and the
 * spawner sets them on spawn.
 */
using UnityEngine;

public class TetrimoSpawnPoint : MonoBehaviour {
	
	public Tetrimo assignedTetrimo;
	public SpriteRenderer sr;
	public int originalSortingOrder;
	public int SortingOrder {
		get {
			return sr.sortingOrder;
		}
		set {
			sr.sortingOrder = value;
		}
	}
	
	void Awake() {
		sr = GetComponent<SpriteRenderer>();
		originalSortingOrder = sr.sortingOrder;
	}

	public TetrimoSpawnPointData Serialize() {
		 
		TetrimoSpawnPointData data = new TetrimoSpawnPointData();
		
		// An empty slot is saved with isFilled false and no piece data.
		if (assignedTetrimo != null) {
			data.assiendTetrimo = assignedTetrimo.Serialize();
			data.isFilled = true;
		}
		else {
			data.isFilled = false;
		}
		
		return data;
	}
	
	/// <summary>
	/// This always builds a piece, so callers check isFilled first, as the spawner's Deserialize
	/// does.
	/// </summary>
	public void Deserialize(TetrimoSpawnPointData data) {
		assignedTetrimo = new GameObject().AddComponent<Tetrimo>();
		assignedTetrimo.Deserialize(data.assiendTetrimo);
		assignedTetrimo.transform.position = transform.position;
		assignedTetrimo.assignedSpawnPoint = this;
		
	}
		
}

[System.Serializable]
public class TetrimoSpawnPointData {
	
	public TetrimoData assiendTetrimo;
	public bool isFilled;
}
