/*
 * Starts a batch of coroutines together on a host MonoBehaviour, then checks them once per frame
 * until none reports running, and then invokes a completion callback. ExecuteCoroutines must come
 * first, because the wait reads the batch it stores. Each new call replaces the batch being
 * watched.
 */
using System.Collections;
using UnityEngine;

public class CoroutineExecutor {
    ExtendedCoroutine[] coroutinesToRun;
    MonoBehaviour caller;

    public CoroutineExecutor(MonoBehaviour caller) {
        this.caller = caller;
    }

    public void ExecuteCoroutines(IEnumerator[] coroutines) {
        coroutinesToRun = new ExtendedCoroutine[coroutines.Length];
        for (int i = 0; i < coroutines.Length; i++) {
            coroutinesToRun[i] = new ExtendedCoroutine(caller, coroutines[i]);
        }
        foreach(ExtendedCoroutine extendedCoroutine in coroutinesToRun) {
            extendedCoroutine.Start();
        }
    }

    public Coroutine WaitForAllCoroutines(System.Action onCompletion) {
        return caller.StartCoroutine(WaitWhileAllCoroutinesFinish(onCompletion));
    }

    IEnumerator WaitWhileAllCoroutinesFinish(System.Action onCompletion) {
        while (!AllCoroutinesFinishedExecution()) {
            yield return new WaitForEndOfFrame();
        }
        onCompletion?.Invoke();
    }

    /// <summary>
    /// An empty batch counts as finished, so with one the callback fires on the first check without
    /// waiting a frame.
    /// </summary>
    bool AllCoroutinesFinishedExecution() {
        bool allCoroutinesFinishedExecution = true;
        foreach(ExtendedCoroutine extendedCoroutine in coroutinesToRun) {
            if (extendedCoroutine.isRunning)
                allCoroutinesFinishedExecution = false;
        }
        return allCoroutinesFinishedExecution;
    }
}
