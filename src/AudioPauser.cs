/*
 * Pauses this object's audio while Time.deltaTime is zero, as when timeScale is 0, and plays it
 * again once time moves.
 */
using UnityEngine;

public class AudioPauser : MonoBehaviour
{
    private bool paused;

    private void Start()
    {
    }

    private void Update()
    {
        if ((Time.deltaTime <= 0f) && audio.isPlaying && !paused)
        {
            audio.Pause();
            paused = true;
        }
        else if ((Time.deltaTime > 0f) && paused && !audio.isPlaying)
        {
            paused = false;
            audio.Play();
        }
    }
}
