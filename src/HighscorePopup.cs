/*
 * Pops a new-high-score badge at most once between resets. PopUp requires that it has not been
 * shown, that the high score is positive and that numberOfGames exceeds 1. It then activates the
 * object, plays the high-score sound and runs a 0.2 s grow, a three-second hold and a 0.2 s shrink
 * before deactivating. Reset clears the flag so the badge can appear again.
 */
using System.Collections;
using UnityEngine;

public class HighscorePopup : MonoBehaviour
{
    private bool shown;
    public RectTransform rect;
    public Vector3 originalScale;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        originalScale = rect.localScale;
    }

	void Start () {	
	}
	
	void Update ()
    {	
	}

    public void PopUp()
    {
        if (shown == false && ScoreHandler.instance.highScore > 0 && ScoreHandler.instance.numberOfGames > 1)
        {
            gameObject.SetActive(true);
            SoundsManager.instance.PlayNewHighscore();
            StartCoroutine(DOPopUp());
            // Set immediately, so repeated PopUp calls during the animation do nothing.
            shown = true;
        }
    }

    public IEnumerator DOPopUp()
    {
        // Starting at zero makes DOEnlarge grow from nothing to the scale recorded in Awake.
        rect.localScale = Vector3.zero;
        yield return StartCoroutine(DOEnlarge());

        yield return new WaitForSeconds(3f);
        yield return StartCoroutine(DOCollapse());

        gameObject.SetActive(false);
    }

    IEnumerator DOEnlarge()
    {
        var t = 0f;
        var seconds = 0.2f;

        var startScale = rect.localScale;
        var targetScale = originalScale;

        while (t < 1f)
        {
            // The lerp is applied before t advances, so the first frame shows the start scale
            // unchanged.
            rect.localScale = Vector3.Lerp(startScale, targetScale, t);
            t += Time.deltaTime / seconds;
            if (t >= 1f)
            {
                rect.localScale = targetScale;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator DOCollapse()
    {
        var t = 0f;
        var seconds = 0.2f;

        var startScale = rect.localScale;
        var targetScale = Vector3.zero;

        while (t < 1f)
        {
            rect.localScale = Vector3.Lerp(startScale, targetScale, t);
            t += Time.deltaTime / seconds;
            if (t >= 1f)
            {
                rect.localScale = targetScale;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void Reset()
    {
        shown = false;
    }
}
