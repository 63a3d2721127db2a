/*
 * Scores finished levels by setting the player's score and rings, calling BroadcastCompleteLevel,
 * and collecting the level objectives' messages. Most tests enter a level through the level select
 * so that Director.profile is loaded. The assertions then check the profile records, the
 * achievement watcher's counters and the portal stats sent to the page. Within one test, each
 * Finish call works on the same profile, so a later finish sees the records that earlier ones set.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScoringTests : HostTest
{
    static List<string> Finish(int score, int rings, bool goalReached)
    {
        PlayerController player = Director.playerController;
        player.score = score;
        player.rings = rings;
        player.BroadcastCompleteLevel(goalReached);
        // Each message becomes its type and text joined by a space, which is the form the
        // assertions compare.
        var texts = new List<string>();
        foreach (Message message in player.levelObjectives.messages) texts.Add(message.type + " " + message.text);
        return texts;
    }

    [Fact]
    public void CompletingALevelEndsItAndScoresItIntoTheProfile()
    {
        Profile profile = PlayLevel(0);
        // The portal is marked as loaded directly so that the stats calls reach Engine.page.
        Kongregate.OnApiLoaded("7|Tester|token");
        // A score of 2000 with 3 rings on the first level unlocks the next level and earns the
        // Blue, Bronze and Silver cups, but no higher cup.
        List<string> messages = Finish(2000, 3, true);
        Assert.True(Director.levelStatus.levelEnded);
        Assert.False(Director.levelStatus.objectsCanMove);
        Assert.Equal(new[] { "0 You unlocked Level 2.", "1 That was your best score for this level!",
                             "4 That was your highest ring count for this level!", "7 You earned the Blue cup for this level!",
                             "8 You earned the Bronze cup for this level!", "9 You earned the Silver cup for this level!" }, messages);
        Assert.True(profile.levelStatus[1].unlocked);
        Assert.Equal(2000, profile.levelStatus[0].highScore);
        Assert.Equal(CupRank.Silver, profile.levelStatus[0].cupRank);
        Assert.True(profile.hasAchievement[1] && profile.hasAchievement[2] && profile.hasAchievement[3] && !profile.hasAchievement[4]);
        Assert.Contains("call kongregate.stats.submit(Level1BestCup, 3)", Engine.page);
        Assert.Contains("call kongregate.stats.submit(SilverCupsEarned, 1)", Engine.page);
        Assert.Contains("call kongregate.stats.submit(CampaignScore, " + profile.GetCampaignScore() + ")", Engine.page);
    }

    [Fact]
    public void ALevelIsScoredWithNoAchievementWatcherInTheScene()
    {
        Profile profile = PlayLevel(0);
        // The watcher is destroyed and one frame runs, so the scoring below has to work without
        // any watcher in the scene.
        Object.Destroy(Director.achievementWatcher.gameObject);
        Engine.Frame(Dt);
        Assert.Contains("9 You earned the Silver cup for this level!", Finish(2000, 0, true));
        Assert.Equal(CupRank.Silver, profile.levelStatus[0].cupRank);
        profile.levelStatus[1].highRings = 12;
        // With the next level's best ring count raised to 12 and 10 rings here, the bonus level
        // unlocks even without a watcher.
        Assert.Contains("0 AWESOME!!! You unlocked Bonus 1.", Finish(0, 10, true));
    }

    [Fact]
    public void TheNextLevelUnlocksOnlyOnTheGoalAndAReplayRepeatsNoMessage()
    {
        Profile profile = PlayLevel(0);
        // Finishing without reaching the goal unlocks nothing; reaching the goal unlocks Level 2
        // once.
        Assert.DoesNotContain("0 You unlocked Level 2.", Finish(100, 0, false));
        Assert.False(profile.levelStatus[1].unlocked);
        Assert.Contains("0 You unlocked Level 2.", Finish(100, 0, true));
        // A third identical finish yields no messages at all, because none of its records are new.
        Assert.Empty(Finish(100, 0, true));
    }

    [Fact]
    public void ABonusLevelNeedsEveryRingHereAndOnItsMate()
    {
        Profile profile = PlayLevel(0);
        // Ten rings here alone leave bonus index 8 locked.
        Finish(0, 10, true);
        Assert.False(profile.levelStatus[8].unlocked);
        // Once the paired level's best ring count is raised to 12, the same run unlocks the bonus
        // and sets achievement 16.
        profile.levelStatus[1].highRings = 12;
        Assert.Contains("0 AWESOME!!! You unlocked Bonus 1.", Finish(0, 10, true));
        Assert.True(profile.levelStatus[8].unlocked);
        Assert.True(profile.hasAchievement[16]);
    }

    [Fact]
    public void NewCupsOnABonusLevelEarnAShopCreditEach()
    {
        Profile profile = PlayLevel(8);
        // A score of 4500 on the first bonus level earns three new cups, worth one shop credit
        // each.
        Assert.Contains("1 AMAZING!!! You earned 3 shop credits!", Finish(4500, 0, true));
        Assert.Equal(3, profile.shopCredits);
        Assert.True(profile.hasAchievement[13]);
        // Repeating the same score earns no new cups, so the credits stay at 3.
        Finish(4500, 0, true);
        Assert.Equal(3, profile.shopCredits);
    }

    [Fact]
    public void AnArcadeRunSendsArcadeStatsAndLeavesTheProfileAlone()
    {
        Load("LevelSelect");
        Profile profile = Director.profile;
        Load("RandomLevel");
        Kongregate.OnApiLoaded("7|Tester|token");
        // The page list is cleared so that only the lines from the arcade finish remain.
        Engine.page.Clear();
        Assert.Empty(Finish(5000, 10, true));
        Assert.Equal(new[] { "call kongregate.stats.submit(ArcadeHighScore, 5000)", "call kongregate.stats.submit(ArcadeMostRings, 10)" }, Engine.page);
        Assert.False(profile.levelStatus[1].unlocked);
        Assert.All(profile.levelStatus, record => Assert.Equal(0, record.highScore));
        Assert.Equal(0, profile.GetAchievementCount());
    }

    [Fact]
    public void AchievementPopupsShowOneAtATimeAndEachIsAwardedOnce()
    {
        Profile profile = PlayLevel(0);
        Kongregate.OnApiLoaded("7|Tester|token");
        AchievementWatcher watcher = Director.achievementWatcher;
        // Eleven pops pass the ten-balloon achievement and multiplier 5 earns a second one, while
        // 6 adds nothing new, so AchievementsEarned is sent twice, with 1 and then 2.
        for (int i = 0; i < 11; i++) watcher.BalloonPopped();
        watcher.MultiplierRaised(5);
        watcher.MultiplierRaised(6);
        Assert.Equal(11, profile.balloonsPopped);
        Assert.Equal(6, profile.highestMultiplier);
        Assert.Equal(new[] { "call kongregate.stats.submit(AchievementsEarned, 1)", "call kongregate.stats.submit(AchievementsEarned, 2)" },
                     Engine.page.FindAll(call => call.Contains("AchievementsEarned")));
        // The popups queue: the first shows by 0.5 s and is still up at 6.9 s, the second shows by
        // 7.1 s, and both are gone by 14.2 s.
        Engine.Run(0.5f);
        Assert.True(Shows("Earned Achievement") && Shows("Pop 10 Enemy Balloons"));
        Engine.Run(6.4f);
        Assert.True(Shows("Pop 10 Enemy Balloons"));
        Engine.Run(0.2f);
        Assert.True(Shows("Score Multiplier x5"));
        Engine.Run(7.1f);
        Assert.False(Shows("Earned Achievement"));
    }

    [Fact]
    public void RingAchievementsWaitForTheirColoursCount()
    {
        Profile profile = PlayLevel(0);
        AchievementWatcher watcher = Director.achievementWatcher;
        // A single gold ring earns nothing; the achievement comes with the tenth one, which is
        // counted in ringsCollected[2].
        watcher.RingCollected(RingType.Gold);
        Assert.Equal(0, profile.GetAchievementCount());
        for (int i = 1; i < 10; i++) watcher.RingCollected(RingType.Gold);
        Assert.True(profile.hasAchievement[9]);
        Assert.Equal(1, profile.GetAchievementCount());
        Assert.Equal(10, profile.ringsCollected[2]);
    }

    [Fact]
    public void LevelAchievementsCountOnlyOnTheirLevel()
    {
        Profile profile = PlayLevel(1);
        // A popped finish on Level 2 earns nothing, while the same finish on Level 1 awards
        // achievements 11 and 15 but not 14.
        Director.playerController.SetPopped();
        Finish(0, 0, true);
        Assert.Equal(0, profile.GetAchievementCount());
        profile = PlayLevel(0);
        Director.playerController.SetPopped();
        Finish(0, 0, true);
        Assert.True(profile.hasAchievement[11] && profile.hasAchievement[15] && !profile.hasAchievement[14]);
    }
}
