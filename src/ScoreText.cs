/*
 * Shows a counter that eases toward ScoreHandler's score every frame. The counter resets to zero
 * whenever BramerexGameManager raises GameStarted.
 */
using TMPro;
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    [SerializeField] private float _fillSpeed;
    private const float _fillSpeedConst = 50f;

    private TMP_Text text;
    private float scoreToShow = 0;

    void Awake ()
    {
        text = GetComponent<TMP_Text>();
    }
	
	void Start ()
    {
        BramerexGameManager.instance.GameStarted += OnGameStarted;

        // Handles a game that was already running before this subscription was made.
        if (BramerexGameManager.instance.IsPlaying)
        {
            OnGameStarted();
        }
	}

    void OnDestroy ()
    {
        if (BramerexGameManager.instance != null)
        {
            BramerexGameManager.instance.GameStarted -= OnGameStarted;
        }
    }

    void OnGameStarted ()
    {
        scoreToShow = 0;
    }

	void Update ()
    {
        if (ScoreHandler.instance == null)
        {
            return;
        }

        // Speed grows with the gap: 50 plus the remaining difference per second. For example, a
        // score of 1000 with 0 shown moves at 1050 units per second.
        _fillSpeed = _fillSpeedConst + (ScoreHandler.instance.score - scoreToShow);
        scoreToShow = Mathf.MoveTowards(scoreToShow, ScoreHandler.instance.score, _fillSpeed * Time.deltaTime);
        // Rounds only for display; scoreToShow keeps its fractional progress between frames.
        text.text = Mathf.Round(scoreToShow).ToString();
    }
}
