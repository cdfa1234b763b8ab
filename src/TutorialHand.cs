/*
 * Loops a hand marker from one local position to another, pausing half a second between passes,
 * until it is stopped or hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialHand : MonoBehaviour {

	public int velocity;

	public void MoveFromTo(Vector3 startPos, Vector3 endPos) {
		// The hand is activated first because a coroutine cannot start on an inactive object.
		// StopAllCoroutines keeps only one loop running.
		Show();
		StopAllCoroutines();
		StartCoroutine(DOMoveFromTo(startPos, endPos));	
	}
	
	public IEnumerator DOMoveFromTo(Vector3 startPos, Vector3 endPos) {

		while (true) {
			transform.localPosition = startPos;

			yield return StartCoroutine(BramerexTweener.LerpVector(velocity, 
														startPos, 
														endPos, 
														(Vector3 newVector) => {
															transform.localPosition = newVector;
														}));

			yield return new WaitForSeconds(0.5f);
		}

	}

	public void Show() {
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
