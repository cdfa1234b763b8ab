using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Singleton countdown for a match. The end time is fixed when the game starts, and the time left
/// is recomputed from it every frame.
/// </summary>
public class MatchTimer : MonoBehaviour
{
    public static MatchTimer Instance { get; private set; }

    public event Action Started;

    public event Action<TimeSpan> TimeLeftChanged;

    public event Action Stopped;

    public event Action TimeElapsed;

    private uint _matchDurationInSeconds;

    public uint MatchDurationInSeconds { get => _matchDurationInSeconds; set => _matchDurationInSeconds = value; }

    public TimeSpan TimeLeft { get; private set; }

    public bool IsRunning { get; private set; }

    private float _endTime;

    void Awake()
    {
        // Checks for the Singleton instance of the Match Timer. If it doesn't find one, it takes the spot. If it finds one, it deletes itself so there is no complications.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Subscribes in Start instead of Awake so the game manager singleton already exists. If a game
    /// is already running, it starts at once so it does not miss the event.
    /// </summary>
    private void Start()
    {
        BramerexGameManager.instance.GameStarted += OnGameStarted;
        BramerexGameManager.instance.GameEnded += OnGameEnded;
        if (BramerexGameManager.instance.IsPlaying)
        {
            OnGameStarted();
        }
    }

    private void OnDestroy()
    {
        if (BramerexGameManager.instance != null)
        {
            BramerexGameManager.instance.GameStarted -= OnGameStarted;
            BramerexGameManager.instance.GameEnded -= OnGameEnded;
        }
        // Makes sure there is no Match Timer singleton left when this one is destroyed.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void OnGameStarted()
    {
        _matchDurationInSeconds = (uint)BramerexGameManager.instance.parameters["match_timer"];
        // Uses real time since startup, so Time.timeScale does not stretch or shrink the match.
        _endTime = Time.realtimeSinceStartup + _matchDurationInSeconds;

        TimeLeft = TimeSpan.FromSeconds(_matchDurationInSeconds);
        IsRunning = true;

        Started?.Invoke();
        TimeLeftChanged?.Invoke(TimeLeft);
    }

    private void OnGameEnded()
    {
        IsRunning = false;
        Stopped?.Invoke();
    }

    /// <summary>
    /// While a tutorial is shown, TimeLeft stops updating, but _endTime keeps its value. Real time
    /// still passes, so the paused time is lost when updates resume.
    /// </summary>
    private void Update()
    {
        // If the timer is not running or a tutorial is being shown stop the update.
        if (!IsRunning || TutorialManager.instance.isTutorialBeingShown)
        {
            return;
        }

        // Clamped at zero so a late frame reports 0 instead of a negative span.
        TimeLeft = TimeSpan.FromSeconds(Mathf.Max(0.0f, _endTime - Time.realtimeSinceStartup));
        TimeLeftChanged?.Invoke(TimeLeft);
        if (TimeLeft.Ticks > 0)
        {
            return;
        }

        // Clearing IsRunning first means GameOver runs only once, because later frames return
        // early.
        IsRunning = false;
        Stopped?.Invoke();

        TimeElapsed?.Invoke();
        BramerexGameManager.instance.GameOver(BramerexGameManager.GameOverReason.Time);
    }
}
