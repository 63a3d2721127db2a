/*
 * Plays the default animation and logs its clip name, then logs its playing state every frame.
 */
using UnityEngine;

public class AnimationDebugger : MonoBehaviour
{
    private void Start()
    {
        animation.Play();
        Debug.Log(animation.clip.name);
    }

    private void Update()
    {
        Debug.Log(animation.isPlaying);
    }
}
