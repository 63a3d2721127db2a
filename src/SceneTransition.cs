using UnityEngine;

/// <summary>
/// A full-screen fade. Once triggered, progress runs from 0 to 1 at speed per second and the
/// transition is completed; FadeOut darkens the screen, FadeIn clears it.
/// </summary>
public class SceneTransition : MonoBehaviour
{
    public TransitionType transitionType;
    public float speed = 1f;
    public bool triggered;
    public bool completed;

    private float progress;

    private void Update()
    {
        if (triggered && !completed)
        {
            progress += speed * Time.deltaTime;
            if (progress >= 1f)
            {
                progress = 1f;
                completed = true;
            }
        }
    }

    private void OnGUI()
    {
        if (!triggered)
        {
            return;
        }
        float alpha = (transitionType == TransitionType.FadeOut) ? progress : 1f - progress;
        if (alpha > 0f)
        {
            Color oldColor = GUI.color;
            GUI.depth = -100;
            GUI.color = new Color(0f, 0f, 0f, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
            GUI.color = oldColor;
        }
    }

    public void Clear()
    {
        triggered = false;
        completed = false;
        progress = 0f;
    }
}
