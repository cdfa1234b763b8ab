/*
 * Displays its original text followed by a number that moves toward ScoreHandler's high score.
 * With a positive incrementDelay, the number steps by 1 with a pause of incrementDelay after each
 * step. Otherwise it copies the high score every frame. Update rewrites the label each frame.
 * OnEnable snaps the number to the current high score and, once Start has run, restarts the
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HighscoreText : MonoBehaviour
{
    private Text text;
    private string originalText;
    public float scoreToShow = 0;
    public float incrementDelay;
    private bool started;
	
	void Awake ()
    {
        text = GetComponent<Text>();
        originalText = text.text;
	}
	
	void Start ()
    {
        started = true;
        StartCoroutine(UpdateText());    
	}

    void Update()
    {
        // Appends the float directly, so a whole value such as 12 prints as "12".
        text.text = originalText + scoreToShow;
    }

    IEnumerator UpdateText()
    {
        while (true)
        {
            // Ends up true only when the shown number differs from the high score.
            var condition = false;
            if (ScoreHandler.instance.highScore > scoreToShow)
            {
                condition = scoreToShow < ScoreHandler.instance.highScore;
            }

            if (ScoreHandler.instance.highScore < scoreToShow)
            {
                condition = scoreToShow > ScoreHandler.instance.highScore;
            }

            if (incrementDelay > 0)
            {
                while (condition)
                {
                    // Each if assigns the comparison to condition. After an upward step, the
                    // second test resets it to false and the inner loop exits; the outer loop
                    // re-enters on a later frame. Downward steps keep condition true until the
                    // target is reached.
                    if (condition = scoreToShow < ScoreHandler.instance.highScore)
                    {
                        scoreToShow += 1;
                    }

                    if (condition = scoreToShow > ScoreHandler.instance.highScore)
                    {
                        scoreToShow -= 1;
                    }
                    yield return new WaitForSeconds(incrementDelay);
                }
            }
            else
            {
                scoreToShow = ScoreHandler.instance.highScore;
            }

            yield return new WaitForEndOfFrame();
        }
    }
    void OnEnable()
    {
        if (ScoreHandler.instance != null)
        {
            scoreToShow = ScoreHandler.instance.highScore;
        }
        // A deactivation stopped the coroutine and Start runs only once, so a re-enable restarts it.
        if (started)
            StartCoroutine(UpdateText());
    }
}
