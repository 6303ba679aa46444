/*
 * Plays the movie at the given path full screen on handheld devices.
 */
using UnityEngine;

public class StartMovie : MonoBehaviour
{
    public void StartTut(string name)
    {
        Handheld.PlayFullScreenMovie(name);
    }
}
