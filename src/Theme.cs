/*
 * Publishes this scene's indoor and outdoor material arrays through static fields in Awake.
 * ThemedObject components read them in Start, which runs after Awake for objects in a loaded
 * scene. The integer constants name slots in those arrays.
 */
using UnityEngine;

public class Theme : MonoBehaviour
{
    public const int GreenRingHorizontal = 0;
    public const int GreenRingVertical = 1;
    public const int BlueRingHorizontal = 2;
    public const int BlueRingVertical = 3;
    public const int GoldRingHorizontal = 4;
    public const int GoldRingVertical = 5;
    public const int PurpleRingHorizontal = 6;
    public const int PurpleRingVertical = 7;
    public const int GoalRing = 8;
    public const int AirCapsule = 9;
    public const int NeonCapsule = 10;
    /// <summary>
    /// Static, so the last Theme to run Awake sets the arrays, and they remain until another Theme
    /// replaces them.
    /// </summary>
    public static Material[] currentOutdoorMaterials;
    public static Material[] currentIndoorMaterials;
    public Material[] outdoorMaterials;
    public Material[] indoorMaterials;
    
    void Awake()
    {
        currentIndoorMaterials = indoorMaterials;
        currentOutdoorMaterials = outdoorMaterials;
    }
}
