using UnityEngine;

/// <summary>
/// A player's progress: each level's status, earned achievements and lifetime counters. It stays
/// across scene loads.
/// </summary>
public class Profile : MonoBehaviour
{
    public class LevelRecord
    {
        public bool unlocked;
        public int highScore;
        public int highRings;
        public CupRank cupRank;
    }

    public string playerName;
    public LevelRecord[] levelStatus;
    public bool[] hasAchievement;
    public int[] ringsCollected = new int[4];
    public int balloonsPopped;
    public int highestMultiplier;
    public int shopCredits;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (levelStatus == null)
        {
            Game game = Director.game;
            levelStatus = new LevelRecord[game.levels.Length];
            for (int i = 0; i < levelStatus.Length; i++)
            {
                levelStatus[i] = new LevelRecord();
            }
            levelStatus[0].unlocked = true;
            hasAchievement = new bool[game.achievements.Length];
        }
    }

    /// <summary>
    /// Counts the levels whose best cup is this rank or higher.
    /// </summary>
    public int GetCupCount(CupRank rank)
    {
        int count = 0;
        foreach (LevelRecord record in levelStatus)
        {
            if (record.cupRank >= rank)
            {
                count++;
            }
        }
        return count;
    }

    public int GetAchievementCount()
    {
        int count = 0;
        foreach (bool earned in hasAchievement)
        {
            if (earned)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The levels' high scores plus the bonus points of earned achievements.
    /// </summary>
    public int GetCampaignScore(Game game)
    {
        int score = 0;
        foreach (LevelRecord record in levelStatus)
        {
            score += record.highScore;
        }
        for (int i = 0; i < hasAchievement.Length; i++)
        {
            if (hasAchievement[i])
            {
                score += game.achievements[i].bonusPoints;
            }
        }
        return score;
    }

    public int GetCampaignScore()
    {
        return GetCampaignScore(Director.game);
    }

    /// <summary>
    /// Deletes the player's save file.
    /// </summary>
    public static void Delete(string playerName)
    {
        FileSystemFactory.GetFileSystem().DeleteFile(playerName + ".sav");
    }
}
