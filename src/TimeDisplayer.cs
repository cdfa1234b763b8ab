/*
 * Shows the match clock from the timer's events, sets an animator flag near the end, and plays a
 * countdown beep at chosen whole seconds. The handlers are attached in Start and removed on
 * destroy. Start also draws the current value right away.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TimeDisplayer : MonoBehaviour {
	
	[SerializeField] TMP_Text _timeText = default(TMP_Text);

	private Animator _animator = null;
	[SerializeField] float _startBlinkingSeconds = 10f;
	private readonly List<int> _countedSeconds = new List<int>();

	private uint MatchDurationInSeconds { get { return MatchTimer.Instance.MatchDurationInSeconds; } }

	void Start() {

		_animator = GetComponent<Animator>();

		MatchTimer.Instance.Started += OnTimerStarted;
		MatchTimer.Instance.TimeLeftChanged += OnTimeLeftChanged;
		MatchTimer.Instance.Stopped += OnTimerStopped;

		OnTimeLeftChanged(MatchTimer.Instance.TimeLeft);
	}

	void OnDestroy() {
		if (MatchTimer.Instance != null) {
			MatchTimer.Instance.Started -= OnTimerStarted;
			MatchTimer.Instance.TimeLeftChanged -= OnTimeLeftChanged;
			MatchTimer.Instance.Stopped -= OnTimerStopped;
		}
	}

	void OnTimeLeftChanged(TimeSpan timeLeft) {

		// With a zero duration the text is left as it is and no beep plays.
		if (MatchDurationInSeconds == 0) {
			return;
		}
		// The display rounds up, so 59.2 seconds left shows as 01:00.
		var timeLeftToShow = TimeSpan.FromSeconds(Math.Ceiling(timeLeft.TotalSeconds));
		_timeText.text = timeLeftToShow.ToString(@"mm\:ss");

		// animations
		if (_animator != null) {
			_animator.SetBool("IsRunningOut", timeLeftToShow.TotalSeconds <= _startBlinkingSeconds);
		}

		// Truncates rather than rounds, so beep slots are whole seconds; the list, emptied when the
		// timer starts, makes each second beep once a match despite many ticks.
		int timeLeftInSeconds = (int)timeLeft.TotalSeconds;
		if (_countedSeconds.Exists(x => x == timeLeftInSeconds)) {
			return;
		}

		// Beeps through the last ten seconds and once near each third of the match. For a
		// 180-second match, 119 and 59 pass the 0.2 tolerance.
		bool shouldCountSeconds = timeLeftInSeconds <= 10
			|| Math.Abs(timeLeftInSeconds - MatchDurationInSeconds * 2f / 3f + 1f) < 0.2f
			|| Math.Abs(timeLeftInSeconds - MatchDurationInSeconds * 1f / 3f + 1f) < 0.2f;
		if (shouldCountSeconds) {
			SoundsManager.instance.PlayCountdown1();
			_countedSeconds.Add(timeLeftInSeconds);
		}
	}

	void OnTimerStarted() {
		_countedSeconds.Clear();
	}

	/// <summary>
	/// Clearing the flag stops a stopped clock from flashing.
	/// </summary>
	void OnTimerStopped() {
		if (_animator != null) {
			_animator.SetBool("IsRunningOut", false);
		}
	}
}
