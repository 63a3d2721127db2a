using UnityEngine;

/// <summary>
/// Finds the scene's main objects when they are read, so no scene has to carry a Director and no
/// start order matters.
/// </summary>
public static class Director
{
    public static Game game { get { return (Game)Object.FindObjectOfType(typeof(Game)); } }

    public static Profile profile { get { return (Profile)Object.FindObjectOfType(typeof(Profile)); } }

    public static PlayerController playerController { get { return (PlayerController)Object.FindObjectOfType(typeof(PlayerController)); } }

    public static LevelStatus levelStatus { get { return (LevelStatus)Object.FindObjectOfType(typeof(LevelStatus)); } }

    public static AchievementWatcher achievementWatcher { get { return (AchievementWatcher)Object.FindObjectOfType(typeof(AchievementWatcher)); } }
}
