using UnityEngine;

/// <summary>
/// The running level's settings and state; objects may move until the level ends.
/// </summary>
public class LevelStatus : MonoBehaviour
{
    public int levelNum;
    public bool isArcade;
    internal bool levelEnded;
    internal bool objectsCanMove = true;
}
