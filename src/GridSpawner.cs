/*
 * Component with empty Start and Update; it does nothing.
 */
using UnityEngine;
using ZenleRix;


public class GridSpawner : MonoBehaviour {

	void Start () {
		
	}

	void Update () {
		
	}

}
