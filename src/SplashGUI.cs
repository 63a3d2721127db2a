/*
 * Shows a logo splash and loads the start menu once splashTime runs out. OnGUI maps a virtual
 * space 1000 units tall, centred on the screen, so every rect is placed relative to the centre.
 * Until the timer expires, Update clears the SceneTransition component on the same object once it
 * reports completed.
 */
using UnityEngine;

public class SplashGUI : MonoBehaviour
{
    public GUISkin skin;
    public Texture2D logo;
    public float splashTime;
    private float splashTimer;
    public Texture2D backdrop;
    private bool activating;
    private bool activated;
    private string errorMsg;
    private bool switchModes;
    
    void Start()
    {
        splashTimer = splashTime;
    }

    void Update()
    {
        SceneTransition transition = (SceneTransition)GetComponent(typeof(SceneTransition));
        
        splashTimer -= Time.deltaTime;
        if (splashTimer < 0.0f)
        {
            SceneManager.LoadScene("StartMenu");
        }
        else if (transition.completed)
        {
            transition.Clear();
        }
        
    }
    
    void OnGUI()
    {
        // The scale maps 1000 virtual units to the screen height; at 720 px it is 0.72, so the
        // 600-unit logo draws 432 px wide.
        float scale = Screen.height / 1000.0f;
        GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0),
            Quaternion.identity, new Vector3(scale, scale, 1.0f));
        
        if (skin) {
            GUI.skin = skin;
        } else {
            Debug.Log("GUI skin object missing.");
        }
        
        GUI.DrawTexture(new Rect(-300, -340, 600, 600), logo);
        GUI.Label(new Rect(-300, 260, 600, 80), "Presents", "levelTitle");
    }
}
