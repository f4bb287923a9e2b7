/*
 * Registers a quit handler at startup that always refuses, so requests to close the app are
 * cancelled.
 */
using UnityEngine;

public class PlayerQuit
{
    private static bool WantsToQuit()
    {
        Debug.Log("Player prevented from quitting");
        return false;
    }

    /// <summary>
    /// Unity calls this once on load, so no scene object is needed.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void RunOnStart()
    {
        Application.wantsToQuit += WantsToQuit;
    }
}
