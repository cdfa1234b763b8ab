/*
 * Shows the end-of-game summary. It picks the out-of-moves or out-of-time banner and fills each
 * statistic row from StatisticsManager counts multiplied by per-action bonus parameters. It shows
 * the current, today's and all-time scores, highlighting any record set this session, and runs an
 * eight-second countdown on the submit button. When the countdown ends or OnSubmit is called, the
 * panel closes and the front page returns. The score is then reported to the running
 * SkillzCrossPlatform match, or SkillzCrossPlatform is launched if none is in progress.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverGUI : MonoBehaviour
{
    [SerializeField] private GameObject _outOfMoves;
    [SerializeField] private GameObject _outOfTime;
    [SerializeField] private TextMeshProUGUI _placedBlocksLabel;
    [SerializeField] private TextMeshProUGUI _placedBlocks;
    [SerializeField] private TextMeshProUGUI _clearedBlocksBonusLabel;
    [SerializeField] private TextMeshProUGUI _clearedBlocksBonus;
    [SerializeField] private TextMeshProUGUI _clearedLinesLabel;
    [SerializeField] private TextMeshProUGUI _clearedLines;
    [SerializeField] private TextMeshProUGUI _combosLabel;
    [SerializeField] private TextMeshProUGUI _combos;
    [SerializeField] private TextMeshProUGUI _streaksLabel;
    [SerializeField] private TextMeshProUGUI _streaks;
    [SerializeField] private TextMeshProUGUI _currentScore;
    [SerializeField] private TextMeshProUGUI _bestToday;
    [SerializeField] private TextMeshProUGUI _bestAllTime;
    [SerializeField] private GameObject _bestScoreTodayIcon;
    [SerializeField] private GameObject _bestScoreIcon;

    /// <summary>
    /// Label texts as authored, used as string.Format templates with the count as argument {0}.
    /// UpdateValues relies on Start having cached them before it overwrites the labels.
    /// </summary>
    private string _placedBlocksLabelText;
    private string _clearedBlocksBonusLabelText;
    private string _clearedLinesLabelText;
    private string _combosLabelText;
    private string _streaksLabelText;
    private Animator _animator;

    /// <summary>
    /// Light green for a score text whose record was beaten this session; otherwise the text is
    /// white.
    /// </summary>
    Color highScoreColor = new Color32(165, 214, 167, 255);
    Color normalColor = Color.white;

    [SerializeField] private Image _submitButtonFill;

    private void Start()
    {
        _placedBlocksLabelText = _placedBlocksLabel.text;
        _clearedBlocksBonusLabelText = _clearedBlocksBonusLabel.text;
        _clearedLinesLabelText = _clearedLinesLabel.text;
        _combosLabelText = _combosLabel.text;
        _streaksLabelText = _streaksLabel.text;

        // Refreshes the summary whenever the score increases, including after the panel is shown.
        ScoreHandler.instance.Increased += UpdateValues;
    }

    public void Show(BramerexGameManager.GameOverReason endReason)
    {
        _outOfMoves.SetActive(endReason == BramerexGameManager.GameOverReason.Moves);
        _outOfTime.SetActive(endReason == BramerexGameManager.GameOverReason.Time);

        UpdateValues();

        gameObject.SetActive(true);
        // Looked up on every Show. The Run trigger starts the panel's animation.
        _animator = GetComponent<Animator>();
        _animator.SetTrigger("Run");

        // A manual OnSubmit deactivates the object, which stops this coroutine, so the timer does
        // not call OnSubmit a second time.
        StartCoroutine(Timer());
    }

    private void UpdateValues()
    {
        _placedBlocksLabel.text = string.Format(_placedBlocksLabelText, StatisticsManager.instance.PlacedBlocks.ToString("N0"));
        // Each row value is count times parameter; for example, 12 placed blocks with place_bonus
        // 5 shows 60. N0 formats with group separators and no decimals.
        _placedBlocks.text = (StatisticsManager.instance.PlacedBlocks * BramerexGameManager.instance.parameters["place_bonus"]).ToString("N0");

        // ClearedBlocks is a collection, so its Count is the number used.
        _clearedBlocksBonusLabel.text = string.Format(_clearedBlocksBonusLabelText, StatisticsManager.instance.ClearedBlocks.Count.ToString("N0"));
        _clearedBlocksBonus.text = (StatisticsManager.instance.ClearedBlocks.Count * BramerexGameManager.instance.parameters["points_per_block"]).ToString("N0");

        _clearedLinesLabel.text = string.Format(_clearedLinesLabelText, StatisticsManager.instance.ClearedLines.ToString("N0"));
        _clearedLines.text = (StatisticsManager.instance.ClearedLines * BramerexGameManager.instance.parameters["clear_line_bonus"]).ToString("N0");

        _combosLabel.text = string.Format(_combosLabelText, StatisticsManager.instance.Combos.ToString("N0"));
        _combos.text = (StatisticsManager.instance.Combos * BramerexGameManager.instance.parameters["combo_bonus"]).ToString("N0");

        _streaksLabel.text = string.Format(_streaksLabelText, StatisticsManager.instance.Streaks.ToString("N0"));
        _streaks.text = (StatisticsManager.instance.Streaks * BramerexGameManager.instance.parameters["streak_bonus"]).ToString("N0");

        _currentScore.text = ScoreHandler.instance.score.ToString("N0");
        _bestToday.text = ScoreHandler.instance.todayHighScore.ToString("N0");
        _bestAllTime.text = ScoreHandler.instance.highScore.ToString("N0");

        // Each record flag independently controls both the text colour and its icon.
        if (ScoreHandler.instance.highscoreScoredInThisSession)
        {
            _bestAllTime.color = highScoreColor;
            _bestScoreIcon.SetActive(true);
        }
        else
        {
            _bestAllTime.color = normalColor;
            _bestScoreIcon.SetActive(false);
        }
        if (ScoreHandler.instance.todayHighscoreScoredInThisSession)
        {
            _bestToday.color = highScoreColor;
            _bestScoreTodayIcon.SetActive(true);
        }
        else
        {
            _bestToday.color = normalColor;
            _bestScoreTodayIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Uses unscaled real time, so Time.timeScale does not affect the countdown. The fill drops
    /// linearly from 1 to 0; for example, 2 s into 8 s gives t 0.25 and a fill of 0.75.
    /// </summary>
    private IEnumerator Timer(float time = 8f)
    {
        var startTime = Time.realtimeSinceStartup;
        var endTime = startTime + time;
        while (Time.realtimeSinceStartup < endTime)
        {
            var t = (Time.realtimeSinceStartup - startTime) / time;

            _submitButtonFill.fillAmount = Mathf.Lerp(1f, 0f, t);
            yield return new WaitForEndOfFrame();
        }

        // The last loop frame stops short of t = 1, so the fill is set to exactly zero here.
        _submitButtonFill.fillAmount = 0f;
        OnSubmit();
    }

    public void OnSubmit()
    {
        gameObject.SetActive(false);
        GUIManager.instance.frontPage.gameObject.SetActive(true);

        // Inside a match the final score is reported; otherwise SkillzCrossPlatform is launched
        // with the game manager as its argument.
        if (SkillzCrossPlatform.IsMatchInProgress())
        {
            SkillzCrossPlatform.ReportFinalScore(ScoreHandler.instance.score);
        }
        else
        {
            SkillzCrossPlatform.LaunchSkillz(BramerexGameManager.instance);
        }
    }
}
