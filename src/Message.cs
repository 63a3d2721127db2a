using UnityEngine;

/// <summary>
/// A result message for the player; type tells what kind of news it is.
/// </summary>
public class Message
{
    public int type;
    public string text;

    public Message(int type, string text)
    {
        this.type = type;
        this.text = text;
    }
}
