/*
 * Moves a vector from start to end over the given seconds, calling the callback each frame; run it
 * as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class BramerexTweener
{
    public static IEnumerator LerpVector(float time, Vector3 startVector, Vector3 endVector, System.Action<Vector3> onVectorChanged)
    {
        float t = 0;
        while (t < 1)
        {
            // The last step passes endVector exactly rather than an overshoot.
            t += Time.deltaTime / time;
            if (t >= 1)
            {
                onVectorChanged(endVector);
                t = 1;
                break;
            }
            else
            {
                onVectorChanged(Vector3.Lerp(startVector, endVector, t));
                yield return new WaitForEndOfFrame();
            }
            
        }
    }
}
