/*
 * Holds the flag that AudioScript reads: set when the speech menu is reached from the start scene.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public static bool FromStartScene = false;
}
