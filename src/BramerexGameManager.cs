/*
 * Runs the game's state between menu, play and game over, and ties each play session to an
 * optional Skillz match. Awake publishes the singleton and fills the scoring values; Start either
 * drops a first-time player into a game with the tutorial, or shows the front page and launches
 * Skillz. StartGame rebuilds the board, raises GameStarted and stamps the start time. GameOver
 * turns that stamp into a duration, logs it for a match, raises GameEnded and shows the game-over
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;

public class BramerexGameManager : MonoBehaviour, SkillzMatchDelegate
{
    /// <summary>
    /// Assigned in Awake, so other components should read it from Start or later.
    /// </summary>
    public static BramerexGameManager instance;
    /// <summary>
    /// Set only in OnMatchWillBegin and cleared in GameOver; while it is null, start and end
    /// analytics are skipped.
    /// </summary>
    SkillzSDK.Match _currentMatch;
    /// <summary>
    /// StartGame stores the start time here and GameOver overwrites it with the duration: a start
    /// at 12.0 and an end at 102.0 leave 90.0.
    /// </summary>
    float _elapsedMatchTime;
    
    public enum GameState { menu, game, gameover, shop }

    public event System.Action GameStarted;
    public event System.Action GameEnded;

    public GameState gameState;

	public readonly Dictionary<string, int> parameters = new Dictionary<string, int> ();

    public bool IsPlaying => gameState == GameState.game;
    /// <summary>
    /// Null entries are skipped, so destroyed pieces left in the spawner list do not throw.
    /// </summary>
    public bool IsAnyTetrimoMoving => TetrimoSpawner.instance.spawnedTetrimos.Any((tetrimo => tetrimo != null && tetrimo.isMoving));
    public bool IsAnyTetrimoOnGrid => TetrimoSpawner.instance.spawnedTetrimos.Any((tetrimo => tetrimo != null && tetrimo.isOnGrid));
    public bool canPointerDown { get; set; }
    public bool WasLastTurnClearLine { get; set; }

    public enum GameOverReason { Moves = 0, Time = 1 }

    private void Awake()
    {
        Application.targetFrameRate = 60;
        instance = this;
        // Filled in Awake so that code reading these values from Start already finds them.
        parameters["place_bonus"] = 10;
        parameters["points_per_block"] = 20;
        parameters["clear_line_bonus"] = 100;
        parameters["combo_bonus"] = 200;
        parameters["streak_bonus"] = 150;
        parameters["match_timer"] = 90;
        parameters["remove_amount"] = 3;
    }

    void Start()
    {
		// Initialize tutorial
        if (!TutorialManager.instance.HasTutorialEverBeenShown) {
            StartGame();
            TutorialManager.instance.ShowTutorial();
        } else {
			GUIManager.instance.frontPage.SetActive(true);
        
			// Initialize Skillz
			SkillzCrossPlatform.LaunchSkillz(this);
        }
    }

    void OnApplicationQuit()
    {
        // If the app quits during a match, the current score is still reported as final.
        if (SkillzCrossPlatform.IsMatchInProgress())
        {
            SkillzCrossPlatform.ReportFinalScore(ScoreHandler.instance.score);
        }
    }

    public void GameOver(GameOverReason reason)
    {
        // Repeat calls after the game has ended return here, so sound, events and logging happen
        // once per game.
        if (gameState != GameState.game) return;

        _elapsedMatchTime = Time.time - _elapsedMatchTime;        

        if (_currentMatch != null) 
            AnalyticsManager.instance.LogOnGameEnded(_currentMatch.ID ?? 0, _elapsedMatchTime, ScoreHandler.instance.score);

        // Cleared so that a later game outside a match is not logged against this one.
        _currentMatch = null;

        gameState = GameState.gameover;

        SoundsManager.instance.PlayGameOverSound();

        if (GameEnded != null)
            GameEnded();
        GUIManager.instance.gameOverGUI.Show(reason);
    }
    /// <summary>
    /// Passing false for resetScore keeps the current score while the board is rebuilt.
    /// </summary>
    public void StartGame(bool resetScore = true, bool resetOneMoreChance = true) 
    {
        ResetGame(resetScore);

        gameState = GameState.game;
        canPointerDown = true;
        WasLastTurnClearLine = false;

        if (GameStarted != null) GameStarted();

        _elapsedMatchTime = Time.time;

        if (_currentMatch != null)
            AnalyticsManager.instance.LogOnGameStarted(_currentMatch.ID ?? 0,
                _currentMatch.IsCash == true ? 1 : 0, _currentMatch.EntryCash ?? 0, _currentMatch.EntryPoints ?? 0);
    }
    public void ResetGame(bool resetScore = true)
    {
        SoundsManager.instance.PlayGameStartSound();


        if (resetScore)
        {
            ScoreHandler.instance.reset();
        }
        // The grid is cleared before its counters are recomputed, so the counters match the empty
        // board.
        Grid.instance.ClearGrid();
        Grid.instance.RefreshGridCounters();
        TetrimoSpawner.instance.Reset(true);
        GUIManager.instance.gameOverGUI.gameObject.SetActive(false);
        GUIManager.instance.frontPage.SetActive(false);
    }

    public void OnMatchWillBegin(SkillzSDK.Match matchInfo)
    {
        // Stored before StartGame so that StartGame logs the start with this match's data.
        _currentMatch = matchInfo;

		// Skillz will start a new match
		// Code should do whatever is necessary to begin the game
        StartGame();

        FirebaseAnalytics.SetUserId(SkillzCrossPlatform.GetPlayer().ID.Value.ToString());
        FirebaseAnalytics.SetUserProperty("UserName", SkillzCrossPlatform.GetPlayer().DisplayName);
    }

	public void OnSkillzWillExit()
	{
	}
}
