/*
 * Sends gameplay analytics to Firebase Analytics: an app-open event when the component starts,
 * then named events for match start and end, tutorial start and end, and each completed tutorial
 * step. Each public method builds a Parameter array where the event carries values, passes it to
 * FirebaseAnalytics.LogEvent, and writes a Debug.Log line before and after that call. As a
 * Singleton, callers reach it through the static instance.
 */
using UnityEngine;
using ZenleRix;
using Firebase.Analytics;

public class AnalyticsManager : Singleton<AnalyticsManager> {
 

    // Use this for initialization
    void Start () {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
    }

    public void LogOnGameStarted(int id, int isCash, float entryCash, int entryPoints)
    {
        Debug.Log("Trying to send: On Game Started");
        // The parameter keys used here are the names the values appear under in the analytics
        // reports. IsCash is sent as an int, not a bool.
        Parameter[] gameStartedParameters = {
            new Parameter("ID", id),
            new Parameter("IsCash", isCash),
            new Parameter("EntryCash", entryCash),
            new Parameter("EntryPoints", entryPoints)
        };

        FirebaseAnalytics.LogEvent("MatchStart", gameStartedParameters);
        Debug.Log("Successfully sent: On Game Started !");
    }

    public void LogOnGameEnded(int id, float gameTime, int score)
    {
        Debug.Log("Trying to send: On Game Ended");
        Parameter[] gameEndedParameters =
        {
            new Parameter("ID", id),
            new Parameter("GameTime", gameTime),
            new Parameter("Score", score),
        };

        FirebaseAnalytics.LogEvent("MatchEnd", gameEndedParameters);
        Debug.Log("Successfully sent: On Game Ended !");
    }

    public void LogOnTutorialStarted()
    {
        Debug.Log("Trying to send: On Tutorial Started");
        FirebaseAnalytics.LogEvent("TutorialStart");
        Debug.Log("Successfully sent: On Tutorial Started !");
    }

    public void LogOnTutorialEnded()
    {
        Debug.Log("Trying to send: On Tutorial Ended");
        FirebaseAnalytics.LogEvent("TutorialEnd");
        Debug.Log("Successfully sent: On Tutorial Ended !");
    }

    public void LogOnTutorialStepCompleted(int step, float stepTime)
    {
        Debug.Log("Trying to send: On Tutorial Step ("+step+") Completed");
        Parameter[] stepParameters =
        {
            new Parameter("StepTime", stepTime)
        };
        // The step number is part of the event name, so step 3 logs as "TutorialStep3", and each
        // step becomes its own event. StepTime is the only parameter.
        FirebaseAnalytics.LogEvent("TutorialStep" + step, stepParameters);
        Debug.Log("Successfully sent: On Tutorial Step (" + step + ") Completed !");
    }
}
