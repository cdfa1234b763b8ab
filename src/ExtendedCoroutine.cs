/*
 * Wraps an enumerator so it runs as a nested coroutine on the given MonoBehaviour. isRunning is
 * true from the first step of Execute until the inner coroutine finishes.
 */
using UnityEngine;
using System.Collections;

public class ExtendedCoroutine
{
    public bool isRunning = false;
    private IEnumerator coroutine;
    private MonoBehaviour caller;
    public ExtendedCoroutine(MonoBehaviour caller, IEnumerator coroutine)
    {
        this.coroutine = coroutine;
        this.caller = caller;
    }

    public Coroutine Start()
    {
        return caller.StartCoroutine(Execute());
    }

    private IEnumerator Execute()
    {
        isRunning = true;
        yield return caller.StartCoroutine(coroutine);
        isRunning = false;
    }
}
