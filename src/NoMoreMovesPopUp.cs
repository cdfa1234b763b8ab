/*
 * Shows an overlay that fades in while a text slides from 250 units right of centre to the centre,
 * slowing as it approaches. The text then continues to 250 units left, speeding up as it leaves
 * the centre. Show waits for the slide but not for the fade; Hide just deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class NoMoreMovesPopUp : MonoBehaviour
{
	public float fadeInDuration;
	public CanvasRenderer backgroundOverlay;
	public RectTransform noMoreMovesTextRect;

	public enum VelocityChangeType
	{
		constant,
		increase,
		decrease
	}

	public IEnumerator Show()
	{
		gameObject.SetActive(true);

        StartCoroutine(DOFadeIn(backgroundOverlay));
		// Yielding the enumerator runs it as a nested coroutine, so Show completes when both slide
		// legs have finished.
		yield return DOAnimateNoMoreMovesTextRect();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
	}

	public IEnumerator DOAnimateNoMoreMovesTextRect()
	{
		Vector3 startPosition = new Vector3(250, 0, 0);
		Vector3 centerPoint = Vector3.zero;
		Vector3 endPosition = -startPosition;
        
        noMoreMovesTextRect.anchoredPosition = startPosition;
		yield return StartCoroutine(MoveFromToTarget(noMoreMovesTextRect, startPosition, centerPoint, VelocityChangeType.decrease));
        yield return StartCoroutine(MoveFromToTarget(noMoreMovesTextRect, centerPoint, endPosition, VelocityChangeType.increase));
    }

	IEnumerator MoveFromToTarget(RectTransform objectToMove, Vector3 startPosition, Vector3 targetPosition, VelocityChangeType velocityChangeType = VelocityChangeType.constant)
	{
		// Speed is three times the distance to the target (decrease) or from the start (increase),
		// floored at 50 units per second so motion never stalls. For example, 250 units away gives
		// 750, and 10 away gives 30, raised to 50.
		float velocityMultiplier = 3f;
		float minVelocity = 50;

		float velocity = 0;
		// MoveTowards never overshoots and returns the target exactly once within reach, so this
		// exact comparison is eventually met.
		while (objectToMove.anchoredPosition != (Vector2)targetPosition)
		{
			if (velocityChangeType == VelocityChangeType.decrease)
			{
				velocity = Vector3.Distance(objectToMove.anchoredPosition, targetPosition) * velocityMultiplier;
			}

			if (velocityChangeType == VelocityChangeType.increase)
			{
				velocity = Vector3.Distance(objectToMove.anchoredPosition, startPosition) * velocityMultiplier;
			}

			if (velocity < minVelocity)
			{
				velocity = minVelocity;
			}

            objectToMove.anchoredPosition = Vector3.MoveTowards(objectToMove.anchoredPosition, targetPosition, velocity * Time.deltaTime);

            yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator DOFadeIn(CanvasRenderer renderer)
	{
		float t = 0;
		// Alpha is forced to 0 first, so the fade always runs from 0 to 1 over fadeInDuration.
		renderer.SetAlpha(0);
		float alphaBeforeFade = renderer.GetAlpha();

		float alphaAfterFade = 1;

		while (t < 1f)
		{
			float newAlpha = Mathf.Lerp(alphaBeforeFade, alphaAfterFade, t);
			renderer.SetAlpha(newAlpha);
			if (t > 1)
			{
				t = 1f;
			}

            t += Time.deltaTime / fadeInDuration;
            yield return new WaitForEndOfFrame();
		}
	}
}
