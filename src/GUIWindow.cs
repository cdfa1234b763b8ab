/*
 * Animates a window in and out. Awake records the window's scale and rotation and the overlay's
 * alpha. Show activates the object and grows the window from zero while fading the overlay in.
 * Hide shrinks the window and fades the overlay out, then deactivates the object. The DO*
 * coroutines are time-based tweens that snap to their end value on the last frame.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class GUIWindow : MonoBehaviour {
    public RectTransform window;

    /// <summary>
    /// Every tween here uses this duration. At 60 fps, t advances about 0.14 per frame, so a tween
    /// finishes in roughly 8 frames.
    /// </summary>
    private float showAnimationDuration = 0.12f;
    public CanvasRenderer backgroundOverlay;

    public Vector3 originalRotation;
    public Vector3 originalScale;
    private float originalAlpha;

    void Awake()
    {
        originalScale = window.localScale;
        originalRotation = window.eulerAngles;
        // Captured once, so Show can restore the overlay's alpha after Hide has faded it to zero.
        originalAlpha = backgroundOverlay.GetAlpha();
    }

    void Start ()
    {
    }
	
	void Update ()
    {
	}

    public IEnumerator Show()
    {
        gameObject.SetActive(true);
        StartCoroutine(DOScaleRectTransform(window, Vector3.zero, originalScale, showAnimationDuration));
        StartCoroutine(DOFadeCanvasRenderer(backgroundOverlay, 0f, originalAlpha, showAnimationDuration));
        // Show returns after one frame without waiting for its tweens to finish.
        yield return null;
    }

    public IEnumerator Hide()
    {
        // Starts from the current scale rather than originalScale, so hiding mid-show shrinks
        // smoothly from wherever the window is.
        StartCoroutine(DOScaleRectTransform(window, window.localScale, Vector3.zero, showAnimationDuration));
        yield return StartCoroutine(DOFadeCanvasRenderer(backgroundOverlay, backgroundOverlay.GetAlpha(), 0f, showAnimationDuration));
        // Deactivating stops this object's coroutines, so it waits for the fade, which has the
        // same duration as the scale tween.
        gameObject.SetActive(false);
        yield return null;
    }

    public IEnumerator DOScaleRectTransform(RectTransform rectToScale, Vector3 start, Vector3 end, float duration)
    {
        float t = 0;

        rectToScale.localScale = start;
        while (t < 1f)
        {
            // Dividing by duration makes t reach 1 after duration seconds at any frame rate. A
            // zero duration gives infinity and finishes on the first frame.
            t += Time.deltaTime / duration;
            if (t >= 1)
            {
                t = 1f;
                rectToScale.localScale = end;
                break;
            }
            rectToScale.localScale = Vector3.Lerp(start, end, t);
            yield return new WaitForEndOfFrame();
        }

    }

    public IEnumerator DORotateRectTransform(RectTransform rectToRotate, Vector3 start, Vector3 end, float duration)
    {
        float t = 0;
        var eulerBeforeLerp = new Vector3(0, 0, 90);
        rectToRotate.eulerAngles = eulerBeforeLerp;
        while (t < 1f)
        {
            t += Time.deltaTime / duration;
            if (t >= 1)
            {
                t = 1f;
                rectToRotate.eulerAngles = end;
                break;
            }
            rectToRotate.eulerAngles = Vector3.Lerp(start, end, t);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator DOFadeCanvasRenderer(CanvasRenderer rendererToFade, float startAlpha, float endAlpha, float duration)
    {
        var t = 0f;

        while (t < 1f)
        {
            t += Time.deltaTime / duration;

            if (t >= 1)
            {
                t = 1f;
                rendererToFade.SetAlpha(endAlpha);
                break;
            }
            var newAlpha = Mathf.Lerp(startAlpha, endAlpha, t);
            rendererToFade.SetAlpha(newAlpha);
            yield return new WaitForEndOfFrame();
        }
    }
    
    public void OnExitButtonClick()
    {
        StartCoroutine(Hide());
    }

}
