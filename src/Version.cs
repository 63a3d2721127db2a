/*
 * Holds the build label strings shown on the start menu.
 */
using UnityEngine;

public static class Version
{
    internal static string versionString = "Ver. 1.1.0.22";
    internal static string versionName = "March 3 2012";
}
