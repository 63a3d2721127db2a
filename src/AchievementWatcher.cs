/*
 * Awards achievements from gameplay events and shows each new one as a timed on-screen banner with
 * a sound. Start sorts the indices of game.achievements into lists by type, and keeps a single
 * index for each per-level type only when that achievement's quantity equals the current level
 * number. Event methods such as BalloonPopped or CupAwarded update the profile's counters and
 * compare them with each candidate's quantity. When a threshold is met they call AwardAchievement,
 * which marks the profile and queues the index. Update takes one queued index at a time once the
 * previous banner's timer runs out, and OnGUI draws the current one while that timer is positive.
 */
using System.Collections;
using UnityEngine;

public class AchievementWatcher : MonoBehaviour
{
    public GUISkin skin;
    public AudioClip achievementSound;

    private Game game;
    private Profile profile;
    private PlayerController playerController;
    private LevelStatus levelStatus;

    /// <summary>
    /// Each list holds indices into game.achievements and is filled once in Start. The event
    /// methods walk these lists to test thresholds.
    /// </summary>
    private ArrayList balloonsPoppedAchievements;
    private ArrayList ringsCollectedAchievements;
    private ArrayList cupAchievements;
    private ArrayList multiplierAchievements;
    private ArrayList bonusLevelAchievements;

    /// <summary>
    /// Holds the index of the matching achievement, or -1 when none applies. The award methods test
    /// for -1 before indexing.
    /// </summary>
    private int allRingsAchievement = -1;
    private int noRingsAchievement = -1;
    private int noPopAchievement = -1;
    private int noDeflateAchievement = -1;
    private int shopCreditAchievement = -1;

    /// <summary>
    /// Index of the achievement on the banner. It is only read while showTimer is positive.
    /// </summary>
    private int showAchievement;
    internal float showTimer;
    /// <summary>
    /// Indices waiting for their banner turn, in the order they were earned.
    /// </summary>
    private Queue achievementQueue = new Queue();

    private void Start()
    {
        // References come from Director, so Director must be filled before this Start runs.
        // levelStatus.levelNum is read here, so the per-level picks reflect the level loaded at
        // startup.
        game = Director.game;
        profile = Director.profile;
        playerController = Director.playerController;
        levelStatus = Director.levelStatus;

        balloonsPoppedAchievements = new ArrayList();
        ringsCollectedAchievements = new ArrayList();
        cupAchievements = new ArrayList();
        multiplierAchievements = new ArrayList();
        bonusLevelAchievements = new ArrayList();

        for (int i = 0; i < game.achievements.Length; ++i)
        {
            switch (game.achievements[i].type)
            {
                case AchievementType.ObtainMultiplier:
                    multiplierAchievements.Add(i);
                    break;
                case AchievementType.ObtainHeliumCups:
                case AchievementType.ObtainNeonCups:
                case AchievementType.ObtainArgonCups:
                case AchievementType.ObtainKryptonCups:
                case AchievementType.ObtainXenonCups:
                    cupAchievements.Add(i);
                    break;
                case AchievementType.PopEnemyBalloons:
                    balloonsPoppedAchievements.Add(i);
                    break;
                case AchievementType.CollectGreenRings:
                case AchievementType.CollectBlueRings:
                case AchievementType.CollectGoldRings:
                case AchievementType.CollectPurpleRings:
                    ringsCollectedAchievements.Add(i);
                    break;
                case AchievementType.AllRings:
                    // For per-level types the quantity field holds a level number, so only the
                    // achievement for the current level is kept. If several match, the last one in
                    // the array wins.
                    if (levelStatus.levelNum == game.achievements[i].quantity)
                    {
                        allRingsAchievement = i;
                    }
                    break;
                case AchievementType.ZeroRings:
                    if (levelStatus.levelNum == game.achievements[i].quantity)
                    {
                        noRingsAchievement = i;
                    }
                    break;
                case AchievementType.NoPopping:
                    if (levelStatus.levelNum == game.achievements[i].quantity)
                    {
                        noPopAchievement = i;
                    }
                    break;
                case AchievementType.NoDeflating:
                    if (levelStatus.levelNum == game.achievements[i].quantity)
                    {
                        noDeflateAchievement = i;
                    }
                    break;
                case AchievementType.EarnShopCredits:
                    // This type is not tied to a level. If several exist, the last one in the
                    // array is kept.
                    shopCreditAchievement = i;
                    break;
                case AchievementType.UnlockBonusLevels:
                    bonusLevelAchievements.Add(i);
                    break;
            }
        }
    }

    private void Update()
    {
        if (showTimer > 0f)
        {
            showTimer -= Time.deltaTime;
            // The timer ticks a second time once the level has ended, so a banner runs out twice
            // as fast after that point.
            if (levelStatus.levelEnded)
            {
                showTimer -= Time.deltaTime;
            }
            if (showTimer < 0f)
            {
                showTimer = 0f;
            }
        }
        // A new banner starts only when the last one has fully expired. Awards made in the same
        // frame therefore show one after another, seven seconds each, or less once the level has
        // ended.
        if ((achievementQueue.Count > 0) && (showTimer <= 0f))
        {
            showTimer = 7f;
            showAchievement = (int)achievementQueue.Dequeue();
            AudioSource.PlayClipAtPoint(achievementSound, Vector3.zero);
        }
    }

    private void OnGUI()
    {
        if (showTimer > 0f)
        {
            // Layout is in thousandths of screen height around the screen centre, so y 335 to 425
            // sits in the lower half of a screen 1000 units tall.
            float hratio = Screen.height * 0.001f;
            // falpha scales only the horizontal scale, so the banner widens in over the first
            // second and narrows out over the last. At showTimer 6.5 it is 0.5, and at 0.25 it is
            // 0.25.
            float falpha = 1f;
            if (showTimer > 6f)
            {
                falpha *= 7f - showTimer;
            }
            if (showTimer < 1f)
            {
                falpha *= showTimer;
            }
            if (falpha > 0f)
            {
                GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f),
                                            Quaternion.identity, new Vector3(hratio * falpha, hratio, 1f));
                GUI.skin = skin;
                GUI.Label(new Rect(-565f, 335f, 1130f, 90f), string.Empty, "textArea");
                GUI.Label(new Rect(-545f, 348f, 64f, 64f), game.achievements[showAchievement].icon, "textArea");
                GUI.Label(new Rect(-470f, 340, 1015f, 40f), "Earned Achievement", "earnedAchievement");
                GUI.Label(new Rect(-470f, 380f, 1015f, 40f), game.achievements[showAchievement].name, "earnedAchievement");
            }
        }
    }

    public void BalloonPopped()
    {
        // The pop is added to the profile total first, so a threshold equal to the new total is
        // met on this call.
        if (profile)
        {
            ++profile.balloonsPopped;
            foreach (int achievementIndex in balloonsPoppedAchievements)
            {
                if (!profile.hasAchievement[achievementIndex] &&
                     profile.balloonsPopped >= game.achievements[achievementIndex].quantity)
                {
                    AwardAchievement(achievementIndex);
                }
            }
        }
    }
    
    public void RingCollected(RingType ringType)
    {
        if (profile)
        {
            // The per-colour total is indexed by the enum value, so RingType values must match
            // positions in ringsCollected.
            ++profile.ringsCollected[(int)ringType];

            // Compares the player's ring count for this level with the level's totalRings. The
            // test is skipped when no all-rings achievement targets this level.
            if ((allRingsAchievement >= 0) && !profile.hasAchievement[allRingsAchievement] &&
                playerController.rings >= game.levels[levelStatus.levelNum].totalRings)
            {
                AwardAchievement(allRingsAchievement);
            }

            foreach (int achievementIndex in ringsCollectedAchievements)
            {
                // Non-short-circuit | joins the type matches; | binds tighter than &&, so the
                // not-owned and count tests apply to every colour.
                if (((ringType == RingType.Green) && (game.achievements[achievementIndex].type == AchievementType.CollectGreenRings)) |
                    ((ringType == RingType.Blue) && (game.achievements[achievementIndex].type == AchievementType.CollectBlueRings)) |
                    ((ringType == RingType.Gold) && (game.achievements[achievementIndex].type == AchievementType.CollectGoldRings)) |
                    ((ringType == RingType.Purple) && (game.achievements[achievementIndex].type == AchievementType.CollectPurpleRings)) &&
                    !profile.hasAchievement[achievementIndex] &&
                    profile.ringsCollected[(int)ringType] >= game.achievements[achievementIndex].quantity)
                {
                    AwardAchievement(achievementIndex);
                }
            }
        }
    }

    public void NoRingsCollected()
    {
        // These one-shot awards keep no counter. The caller decides that the condition holds, and
        // this only checks that the level has such an achievement and the profile does not own it
        // yet.
        if ((profile != null) && (noRingsAchievement >= 0) && !profile.hasAchievement[noRingsAchievement])
        {
            AwardAchievement(noRingsAchievement);
        }
    }

    public void NeverPopped()
    {
        if ((profile != null) && (noPopAchievement >= 0) && !profile.hasAchievement[noPopAchievement])
        {
            AwardAchievement(noPopAchievement);
        }
    }

    public void NeverDeflated()
    {
        if ((profile != null) && (noDeflateAchievement >= 0) && !profile.hasAchievement[noDeflateAchievement])
        {
            AwardAchievement(noDeflateAchievement);
        }
    }

    public void ShopCreditAwarded()
    {
        if ((profile != null) && (shopCreditAchievement >= 0) && !profile.hasAchievement[shopCreditAchievement])
        {
            AwardAchievement(shopCreditAchievement);
        }
    }

    public void BonusLevelUnlocked()
    {
        if (profile)
        {
            // Counts the unlocked entries 8 through 11 of profile.levelStatus, then awards each
            // candidate whose quantity is at most that count. For example, three unlocked entries
            // meet quantities 1 to 3.
            int bonusLevelCount = 0;
            for (int i = 8; i < 12; ++i)
            {
                if (profile.levelStatus[i].unlocked)
                {
                    ++bonusLevelCount;
                }
            }
            foreach (int achievementIndex in bonusLevelAchievements)
            {
                if (!profile.hasAchievement[achievementIndex] &&
                    bonusLevelCount >= game.achievements[achievementIndex].quantity)
                {
                    AwardAchievement(achievementIndex);
                }
            }
        }
    }

    public void MultiplierRaised(int newMultiplier)
    {
        // Only a new personal best is stored and tested, so repeating a lower or equal multiplier
        // does nothing.
        if (profile && (newMultiplier > profile.highestMultiplier))
        {
            profile.highestMultiplier = newMultiplier;
            foreach (int achievementIndex in multiplierAchievements)
            {
                if (!profile.hasAchievement[achievementIndex] &&
                    newMultiplier >= game.achievements[achievementIndex].quantity)
                {
                    AwardAchievement(achievementIndex);
                }
            }
        }
    }

    public void CupAwarded(CupRank cupType)
    {
        if (profile)
        {
            int cupCount = profile.GetCupCount(cupType);
            foreach (int achievementIndex in cupAchievements)
            {
                // The cup rank selects one achievement type, and cupCount + 1 is compared with its
                // quantity. For example, GetCupCount returning 2 meets a quantity of 3.
                if ((((cupType == CupRank.Blue) && (game.achievements[achievementIndex].type == AchievementType.ObtainHeliumCups)) |
                    ((cupType == CupRank.Bronze) && (game.achievements[achievementIndex].type == AchievementType.ObtainNeonCups)) |
                    ((cupType == CupRank.Silver) && (game.achievements[achievementIndex].type == AchievementType.ObtainArgonCups)) |
                    ((cupType == CupRank.Gold) && (game.achievements[achievementIndex].type == AchievementType.ObtainKryptonCups)) |
                    ((cupType == CupRank.Platinum) && (game.achievements[achievementIndex].type == AchievementType.ObtainXenonCups))) &&
                    !profile.hasAchievement[achievementIndex] &&
                    (cupCount + 1) >= game.achievements[achievementIndex].quantity)
                {
                    AwardAchievement(achievementIndex);
                }
            }
        }
    }

    /// <summary>
    /// Callers check profile and ownership first, because this method dereferences profile
    /// directly. The stat submitted to Kongregate is the profile's achievement count after this one
    /// is marked.
    /// </summary>
    public void AwardAchievement(int i)
    {
        achievementQueue.Enqueue(i);
        profile.hasAchievement[i] = true;
        Kongregate.Stats.Submit("AchievementsEarned", profile.GetAchievementCount());
    }
}
