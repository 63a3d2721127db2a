// Stand-in for the Unity engine (not the engine itself): the immediate-mode GUI drawn as text. Each
// Label, Button and DrawTexture of a frame adds a line (kind, style, then text or texture name); empty
// labels are left out. A button returns true in the frame after the host clicks its caption.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = "texture"; }

        public static Texture2D whiteTexture { get { return new Texture2D(1, 1) { name = "white" }; } }
    }

    public class GUISkin : Object { }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();

        // Style names are not case-sensitive.
        public static implicit operator GUIStyle(string styleName) { return new GUIStyle { name = styleName.ToLowerInvariant() }; }
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static Matrix4x4 matrix;
        public static int depth;
        public static Color color = new Color(1f, 1f, 1f, 1f);
        internal static List<string> lines = new List<string>(), clickable = new List<string>();

        /// <summary>
        /// Every drawing call ends here with its position dropped: Unity draws at that rectangle,
        /// while this stub only records a text line.
        /// </summary>
        static void Add(string kind, GUIStyle style, string text, Texture image)
        {
            string words = ((text ?? "") + (image ? " <" + image.name + ">" : "")).Trim();
            if (words.Length == 0 && kind == "Label") return;
            lines.Add(kind + (style == null || style.name.Length == 0 ? "" : "(" + style.name + ")") + ": " + words);
        }

        public static void Label(Rect position, string text) { Add("Label", null, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Add("Label", style, text, null); }
        public static void Label(Rect position, GUIContent content) { Add("Label", null, content.text, content.image); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Add("Label", style, content.text, content.image); }
        public static void Label(Rect position, Texture image) { Add("Label", null, null, image); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Add("Label", style, null, image); }
        public static void DrawTexture(Rect position, Texture image) { Add("DrawTexture", null, null, image); }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Add("Button", style, text, null);
            clickable.Add(text);
            if (Engine.click != text) return false;
            Engine.click = null;
            return true;
        }
    }
}
