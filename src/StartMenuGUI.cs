/*
 * Draws the title menu with immediate-mode GUI in a centred virtual space 1000 units tall. Buttons
 * load the player-select, random-level or credits scene, or quit. Clear Data opens a confirmation
 * panel. While confirmingClearData is set, MutableButton draws each menu button as an inert label,
 * so only the panel's Yes and No respond. Yes deletes the WebPlayer profile, and either button
 * closes the panel.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StartMenuGUI : MonoBehaviour
{
    public GUISkin skin;
    public Texture2D backdrop;
    public Texture2D logo;
    public GameObject profileTemplate;
    /// <summary>
    /// Set by the Clear Data button and reset by both panel buttons; it is read on every OnGUI
    /// pass.
    /// </summary>
    public bool confirmingClearData;
   
    void Update()
    {
    }
    
    void OnGUI()
    {
        float scale = Screen.height / 1000.0f;
        GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0),
            Quaternion.identity, new Vector3(scale, scale, 1.0f));
        
        if (skin) {
            GUI.skin = skin;
        } else {
            Debug.Log("GUI skin object missing.");
        }
        
        GUIStyle backdropStyle = new GUIStyle();
        backdropStyle.normal.background = backdrop;
        // The backdrop spans 1777.8 units, the 16:9 width for the 1000-unit height, centred on the
        // origin.
        GUI.Label(new Rect(-888.9f, -500, 1777.8f, 1000), string.Empty, backdropStyle);
        
        GUI.DrawTexture(new Rect(-350, -450, 700, 450), logo);
        
        if (MutableButton(new Rect(-550, 145, 530, 100), "Normal Mode", "button")) {
            SceneManager.LoadScene("PlayerSelect", false);
        }
        
        if (MutableButton(new Rect(20, 145, 530, 100), "Arcade Mode", "button")) {
            SceneManager.LoadScene("RandomLevel", true);
        }
        
        if (MutableButton(new Rect(365, 280, 200, 60), "Credits", "smallButton")) {
            SceneManager.LoadScene("Credits", true);
        }

        if (MutableButton(new Rect(-100, 265, 200, 60), "Quit", "smallButton")) {
            Application.Quit();
        }

        if (MutableButton(new Rect(-565, 280, 200, 60), "Clear Data", "smallButton")) {
            confirmingClearData = true;
        }
        
        GUI.Label(new Rect(200, 385, 365, 40), Version.versionString, "scoreRight");
        GUI.Label(new Rect(200, 425, 365, 40), Version.versionName, "scoreRight");
        GUI.Label(new Rect(-665, 345, 1330, 40), "(c) 2012 Example Studio, ltd", "smallLabel");
        GUI.Label(new Rect(-665, 385, 1330, 40), "All rights reserved", "smallLabel");
        
        // The panel is drawn after the menu so that it appears on top of it.
        if (confirmingClearData)
        {
            GUI.Label(new Rect(-565, -350, 1130, 600), string.Empty, "textArea");
            GUI.Label(new Rect(-565, -350, 1130, 600), string.Empty, "textArea");
            GUI.Label(new Rect(-125, -320, 250, 60), "Confirm Clear", "levelTitle");
            GUI.Label(new Rect(-300, -200, 600, 150), "All progress will be lost. Do you really want to clear data?",
                "description");
            if (GUI.Button(new Rect(-200, 000, 400, 100), "Yes", "button"))
            {
                confirmingClearData = false;
                Profile.Delete("WebPlayer");
            }
            if (GUI.Button(new Rect(-200, 120, 400, 100), "No", "button"))
            {
                confirmingClearData = false;
            }
        }
    }
   
    /// <summary>
    /// Keeps the layout unchanged while the panel is open: the same rect and style are drawn as a
    /// label, which never reports a click.
    /// </summary>
    bool MutableButton(Rect rect, string text, string style)
    {
        if (!confirmingClearData)
        {
            return GUI.Button(rect, text, style);
        }
        else
        {
            GUI.Label(rect, text, style);
            return false;
        }
    }
}
