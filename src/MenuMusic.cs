using UnityEngine;

/// <summary>
/// Keeps the menu music playing across scene loads; destroying this component stops it.
/// </summary>
public class MenuMusic : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (audio)
        {
            audio.Stop();
        }
    }
}
