using UnityEngine;

/// <summary>
/// The game's data: its achievements, its levels (0-7 the campaign, 8-11 the bonus levels) and the
/// icons the menus show.
/// </summary>
public class Game : MonoBehaviour
{
    public class Achievement
    {
        public string name;
        public AchievementType type;
        /// <summary>
        /// How many are needed; for the level-specific kinds, the level number.
        /// </summary>
        public int quantity;
        public int bonusPoints;
        public Texture2D icon;

        public Achievement(string name, AchievementType type, int quantity, int bonusPoints)
        {
            this.name = name;
            this.type = type;
            this.quantity = quantity;
            this.bonusPoints = bonusPoints;
        }
    }

    public class Level
    {
        public string levelName;
        public string sceneName;
        public string description;
        public string unlockDescription;
        public Texture2D thumbnail;
        public bool isTimed;
        public float timeGiven;
        public int totalRings;
        /// <summary>
        /// The score for each cup from Blue to Platinum, rising.
        /// </summary>
        public int[] cupScores;

        /// <summary>
        /// Values are stored as passed, with no check. thumbnail is left null for the caller to
        /// set.
        /// </summary>
        public Level(string levelName, string sceneName, string description, string unlockDescription,
                     bool isTimed, float timeGiven, int totalRings, int[] cupScores)
        {
            this.levelName = levelName;
            this.sceneName = sceneName;
            this.description = description;
            this.unlockDescription = unlockDescription;
            this.isTimed = isTimed;
            this.timeGiven = timeGiven;
            this.totalRings = totalRings;
            this.cupScores = cupScores;
        }
    }

    /// <summary>
    /// For ZeroRings, AllRings, NoPopping and NoDeflating, quantity is the zero-based level number,
    /// so 0 means Level 1.
    /// </summary>
    public Achievement[] achievements = {
        new Achievement("Score Multiplier x5", AchievementType.ObtainMultiplier, 5, 500),
        new Achievement("First Helium Cup", AchievementType.ObtainHeliumCups, 1, 100),
        new Achievement("First Neon Cup", AchievementType.ObtainNeonCups, 1, 200),
        new Achievement("First Argon Cup", AchievementType.ObtainArgonCups, 1, 300),
        new Achievement("First Krypton Cup", AchievementType.ObtainKryptonCups, 1, 400),
        new Achievement("First Xenon Cup", AchievementType.ObtainXenonCups, 1, 500),
        new Achievement("Pop 10 Enemy Balloons", AchievementType.PopEnemyBalloons, 10, 300),
        new Achievement("Collect 50 Green Rings", AchievementType.CollectGreenRings, 50, 200),
        new Achievement("Collect 25 Blue Rings", AchievementType.CollectBlueRings, 25, 300),
        new Achievement("Collect 10 Gold Rings", AchievementType.CollectGoldRings, 10, 400),
        new Achievement("Collect 5 Purple Rings", AchievementType.CollectPurpleRings, 5, 500),
        new Achievement("Level 1 Without Rings", AchievementType.ZeroRings, 0, 250),
        new Achievement("Every Ring in Level 1", AchievementType.AllRings, 0, 250),
        new Achievement("Earn a Shop Credit", AchievementType.EarnShopCredits, 1, 300),
        new Achievement("Level 1 Without Popping", AchievementType.NoPopping, 0, 250),
        new Achievement("Level 1 Without Deflating", AchievementType.NoDeflating, 0, 250),
        new Achievement("Unlock a Bonus Level", AchievementType.UnlockBonusLevels, 1, 500)
    };

    /// <summary>
    /// The index is the level number the scenes use: 0 to 7 are the campaign, and 8 + n / 2 is the
    /// bonus level for campaign level n. That is why Bonus 1 asks for Levels 1 and 2 (numbers 0 and
    /// 1). Each sceneName is registered as a scene by the host, and untimed levels carry timeGiven
    /// 0.
    /// </summary>
    public Level[] levels = {
        new Level("Level 1", "Level1", "Float through the park.", "", false, 0f, 10, new int[] { 500, 1000, 2000, 3000, 4000 }),
        new Level("Level 2", "Level2", "Mind the wind.", "Reach the goal of Level 1.", false, 0f, 12, new int[] { 600, 1200, 2400, 3600, 4800 }),
        new Level("Level 3", "Level3", "Snowmen throw snowballs.", "Reach the goal of Level 2.", true, 120f, 14, new int[] { 700, 1400, 2800, 4200, 5600 }),
        new Level("Level 4", "Level4", "Icicles fall from above.", "Reach the goal of Level 3.", false, 0f, 16, new int[] { 800, 1600, 3200, 4800, 6400 }),
        new Level("Level 5", "Level5", "Lava bubbles below.", "Reach the goal of Level 4.", true, 150f, 18, new int[] { 900, 1800, 3600, 5400, 7200 }),
        new Level("Level 6", "Level6", "Balloons everywhere.", "Reach the goal of Level 5.", false, 0f, 20, new int[] { 1000, 2000, 4000, 6000, 8000 }),
        new Level("Level 7", "Level7", "Through the caves.", "Reach the goal of Level 6.", true, 180f, 22, new int[] { 1100, 2200, 4400, 6600, 8800 }),
        new Level("Level 8", "Level8", "The last climb.", "Reach the goal of Level 7.", true, 200f, 24, new int[] { 1200, 2400, 4800, 7200, 9600 }),
        new Level("Bonus 1", "Bonus1", "A bonus flight.", "Collect every ring in Levels 1 and 2.", true, 90f, 30, new int[] { 1500, 3000, 4500, 6000, 7500 }),
        new Level("Bonus 2", "Bonus2", "A bonus flight.", "Collect every ring in Levels 3 and 4.", true, 90f, 30, new int[] { 1500, 3000, 4500, 6000, 7500 }),
        new Level("Bonus 3", "Bonus3", "A bonus flight.", "Collect every ring in Levels 5 and 6.", true, 90f, 30, new int[] { 1500, 3000, 4500, 6000, 7500 }),
        new Level("Bonus 4", "Bonus4", "A bonus flight.", "Collect every ring in Levels 7 and 8.", true, 90f, 30, new int[] { 1500, 3000, 4500, 6000, 7500 })
    };

    /// <summary>
    /// Indexed by CupRank, by RingType, and by objective (8 balloons popped, 9 the multiplier).
    /// </summary>
    public Texture2D[] cupIcons = new Texture2D[6];
    public Texture2D[] ringIcons = new Texture2D[4];
    public Texture2D[] objectiveIcons = new Texture2D[10];

    /// <summary>
    /// Minutes and seconds, as 2:05.
    /// </summary>
    public static string FormatTime(float seconds)
    {
        // The cast drops the fraction toward zero: 125.9 gives 125, shown as 2:05. Minutes are not
        // capped, so 3600 shows 60:00. A negative time puts the minus sign after the colon, so -5
        // gives 0:-05.
        int wholeSeconds = (int)seconds;
        return (wholeSeconds / 60).ToString() + ":" + (wholeSeconds % 60).ToString("00");
    }
}
