/*
 * A tappable tutorial message that appears after an optional delay and lets a coroutine wait until
 * it is tapped.
 */
using System.Collections;
using UnityEngine;

public class TutorialMessage : MonoBehaviour {
	[SerializeField] private Transform _content = default;

	public bool hasBeenClicked;
	private System.Action _onMessageClick;

	public void Show(float delay = 0, System.Action OnMessageClick = null) {
		StartCoroutine(ShowCoroutine(delay, OnMessageClick));
	}

	private IEnumerator ShowCoroutine(float delay, System.Action OnMessageClick = null) {
		// A realtime wait is used, so the game's time scale does not pause or stretch the delay.
		yield return new WaitForSecondsRealtime(delay);
		_content.gameObject.SetActive(true);
		// The flag is cleared when the message appears and on Hide, so a tap counts only for the
		// message as currently shown.
		hasBeenClicked = false;
		_onMessageClick = OnMessageClick;
	}

	public void Hide() {
		hasBeenClicked = false;
		_content.gameObject.SetActive(false);
	}

	public void OnClick() {
		hasBeenClicked = true;
		_onMessageClick?.Invoke();
	}

	public Coroutine WaitForMessageClick() {
		return StartCoroutine(DOWaitForMessageClick());
	}

	IEnumerator DOWaitForMessageClick() {
		yield return new WaitUntil(() => hasBeenClicked);
	}
}
