/*
 * Coroutine helpers. Get hands out one shared WaitForSeconds per distinct duration; each is
 * created on first request and cached in a static dictionary for reuse. WaitForRealSeconds polls
 * unscaled time once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Yielders
{
    private static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        // Keyed by the exact float, so 0.1f and 0.1000001f get separate cached entries.
        if (!waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waits.Add(seconds, wait);
        }
        return wait;
    }

    // Waits in unscaled time, so it runs on while the game is paused (timeScale 0).
    public static IEnumerator WaitForRealSeconds(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
    }
}
