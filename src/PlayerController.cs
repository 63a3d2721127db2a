using UnityEngine;

/// <summary>
/// The player's balloon: it keeps the score, rings and multiplier of the level and ends it.
/// </summary>
public class PlayerController : BalloonController
{
    public LevelObjectives levelObjectives;

    internal int score;
    internal int rings;
    internal int[] ringsCollected = new int[4];
    internal int scoreMultiplier = 1;
    internal int highestMultiplier;
    internal int balloonsPopped;
    internal bool hasBeenPopped;

    public void MultiplierRaised()
    {
        scoreMultiplier++;
        if (scoreMultiplier > highestMultiplier)
        {
            highestMultiplier = scoreMultiplier;
        }
        AchievementWatcher watcher = Director.achievementWatcher;
        if (watcher)
        {
            watcher.MultiplierRaised(scoreMultiplier);
        }
    }

    public override void SetPopped()
    {
        base.SetPopped();
        if (popped)
        {
            hasBeenPopped = true;
        }
    }

    /// <summary>
    /// Ends the level and scores it; goalReached tells whether the player left through the goal.
    /// </summary>
    public void BroadcastCompleteLevel(bool goalReached)
    {
        LevelStatus status = Director.levelStatus;
        status.levelEnded = true;
        status.objectsCanMove = false;
        levelObjectives.goalReached = goalReached;
        levelObjectives.SetScore(status.isArcade);
    }
}
