using System;
using UnityEngine;
using ZenleRix;

/// <summary>
/// Keeps the current score and the best scores. The best ever, today's best and the number of
/// games are kept in PlayerPrefs; today's best counts only on the day it was made.
/// </summary>
public class ScoreHandler : Singleton<ScoreHandler>
{
    const string HIGH_SCORE_KEY = "high_score";
    const string TODAY_HIGH_SCORE_KEY = "today_high_score";
    const string TODAY_HIGH_SCORE_DATE_KEY = "today_high_score_date";
    const string NUMBER_OF_GAMES_KEY = "number_of_games";

    public HighscorePopup highscorePopup;

    public int score;
    public int highScore;
    public int todayHighScore;
    public int numberOfGames;
    public bool highscoreScoredInThisSession;
    public bool todayHighscoreScoredInThisSession;

    public event Action Increased;

    private static string Today => DateTime.Now.ToString("yyyy-MM-dd");

    protected override void Awake()
    {
        base.Awake();
        highScore = PlayerPrefs.GetInt(HIGH_SCORE_KEY, 0);
        numberOfGames = PlayerPrefs.GetInt(NUMBER_OF_GAMES_KEY, 0);
        todayHighScore = PlayerPrefs.GetString(TODAY_HIGH_SCORE_DATE_KEY, "") == Today ? PlayerPrefs.GetInt(TODAY_HIGH_SCORE_KEY, 0) : 0;
    }

    /// <summary>
    /// Starts a game: the score and both flags go back, and the high-score popup may show again.
    /// </summary>
    public void reset()
    {
        score = 0;
        highscoreScoredInThisSession = false;
        todayHighscoreScoredInThisSession = false;
        numberOfGames++;
        PlayerPrefs.SetInt(NUMBER_OF_GAMES_KEY, numberOfGames);
        highscorePopup.Reset();
    }

    public void IncreaseScore(int points)
    {
        score += points;

        if (score > highScore)
        {
            highScore = score;
            highscoreScoredInThisSession = true;
            PlayerPrefs.SetInt(HIGH_SCORE_KEY, highScore);
            highscorePopup.PopUp();
        }

        if (score > todayHighScore)
        {
            todayHighScore = score;
            todayHighscoreScoredInThisSession = true;
            PlayerPrefs.SetInt(TODAY_HIGH_SCORE_KEY, todayHighScore);
            PlayerPrefs.SetString(TODAY_HIGH_SCORE_DATE_KEY, Today);
        }

        Increased?.Invoke();
    }
}
