/*
 * Drives the menu scenes the way a player would: it loads a scene, clicks buttons by caption, lets
 * engine time pass, and then checks the lines on screen, the current scene, the save file and the
 * music. Click takes two frames, so each screen change can be checked right away. Engine.Run
 * covers timed steps such as the splash delay, scene streaming and fades.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void SplashShowsTheLogoThenLoadsTheStartMenu()
    {
        Load("Splash");
        Assert.True(Shows("<logo>") && Shows("Presents"));
        // After 2.9 s the splash is still showing, and 0.2 s later the start menu is, so the
        // switch happens between 2.9 s and 3.1 s.
        Engine.Run(2.9f);
        Assert.Equal("Splash", Engine.scene);
        Engine.Run(0.2f);
        Assert.Equal("StartMenu", Engine.scene);
    }

    [Fact]
    public void NormalModeKeepsTheMenuMusicAndQuitQuits()
    {
        // PlayerSelect is registered as an empty scene so that Normal Mode has a scene to load.
        Engine.Register("PlayerSelect", () => { });
        Load("StartMenu");
        Assert.True(Shows("Ver. 1.1.0.22") && Shows("March 3 2012") && Shows("(c) 2012 Example Studio, ltd"));
        // Quit only sets Engine.quit, and the menu stays on screen for the next click.
        Click("Quit");
        Assert.True(Engine.quit);
        Click("Normal Mode");
        Engine.Run(1.5f);
        Assert.Equal("PlayerSelect", Engine.scene);
        // The menu music is expected to keep playing after the move into player select.
        Assert.True(Named<AudioSource>("MenuMusic").isPlaying);
    }

    [Fact]
    public void ClearDataAsksFirstThenDeletesTheWebPlayerSave()
    {
        // The save goes into the temporary persistent data folder that each test gets, and it is
        // written before the menu loads.
        string save = Path.Combine(Application.persistentDataPath, "WebPlayer.sav");
        File.WriteAllText(save, "progress");
        Load("StartMenu");
        Click("Clear Data");
        Assert.True(Shows("All progress will be lost. Do you really want to clear data?"));
        // While the confirmation is open, Quit is not a clickable button.
        Assert.False(Engine.Click("Quit"));
        // No must leave the file in place; only Yes deletes it and closes the dialog.
        Click("No");
        Assert.True(File.Exists(save));
        Click("Clear Data");
        Click("Yes");
        Assert.False(File.Exists(save));
        Assert.False(Shows("Yes"));
    }

    [Fact]
    public void LevelSelectBrowsesShowsCupScoresAndPlaysOnlyUnlockedLevels()
    {
        Load("LevelSelect");
        // The select opens on the first level with no rings collected; one step right shows a
        // locked level with its unlock hint, and Play is not offered there.
        Assert.True(Shows("B.A.Loon") && Shows("Level 1") && Shows("Untimed") && Shows("Rings Collected: 0/10"));
        Click(">");
        Assert.True(Shows("Level 2") && Shows("<mystery>") && Shows("Reach the goal of Level 1."));
        Assert.False(Engine.Click("Play"));
        Click("<");
        // The cup thresholds run from 500 for the Blue Cup up to 4,000 for the Platinum Cup.
        Click("Cup Scores");
        Assert.True(Shows("Blue Cup") && Shows("500") && Shows("Platinum Cup") && Shows("4,000"));
        Click("Back");
        Assert.False(Shows("Blue Cup"));
        Click("Play");
        Engine.Run(1.5f);
        Assert.Equal("Level1", Engine.scene);
    }

    [Fact]
    public void LevelSelectOpensOnTheHighestUnlockedCampaignLevelWithTheProfilesRecords()
    {
        Load("LevelSelect");
        Profile profile = Director.profile;
        // The profile is changed and then the scene is reloaded so that the select reads the new
        // records; with indexes 2 and 9 unlocked it opens on Level 3, which means index 9 is
        // passed over.
        profile.levelStatus[2].unlocked = true;
        profile.levelStatus[9].unlocked = true;
        profile.levelStatus[2].highScore = 3000;
        profile.levelStatus[2].cupRank = CupRank.Bronze;
        profile.balloonsPopped = 12;
        profile.highestMultiplier = 4;
        profile.hasAchievement[0] = true;
        Load("LevelSelect");
        Assert.True(Shows("Level 3") && Shows("Time Given: 2:00") && Shows("Your High Score: 3,000"));
        Assert.True(Shows("<BlueCup>") && Shows("<BronzeCup>") && !Shows("<SilverCup>"));
        Assert.True(Shows("3,500") && Shows("12") && Shows("x4"));
    }

    [Fact]
    public void AchievementsScreenListsEarnedOnesFirstEightToAPage()
    {
        Load("ShowAchievements");
        // The achievement is set after the scene loads, and one frame lets the screen redraw with
        // it counted as 1 of 17.
        Director.profile.hasAchievement[16] = true;
        Engine.Frame(Dt);
        Assert.True(Shows("B.A.Loon's Achievements (1/17)"));
        Assert.Equal("Label(earnedachievement): Unlock a Bonus Level", Engine.screen.Find(line => line.Contains("achievement)")));
        // Each page lists eight entries, so page 3 holds the last entry of 17 (8 + 8 + 1).
        Assert.Equal(8, Engine.screen.FindAll(line => line.Contains("points.")).Count);
        Click("3");
        Assert.Equal(1, Engine.screen.FindAll(line => line.Contains("points.")).Count);
        Assert.True(Shows("Locked: Level 1 Without Deflating"));
        Click("Back");
        Assert.Equal("LevelSelect", Engine.scene);
    }

    [Fact]
    public void SceneManagerWaitsForTheSceneToStreamThenFadesStopsTheMusicAndLoads()
    {
        Load("StartMenu");
        // The arcade scene is reported as half streamed, so the menu shows a 50% loading screen
        // and stays in StartMenu.
        Application.streamedBytes = 1000;
        Engine.streamProgress["RandomLevel"] = 0.5f;
        Click("Arcade Mode");
        Engine.Run(2f);
        Assert.Equal("StartMenu", Engine.scene);
        Assert.True(Shows("Loading...") && Shows("50%"));
        Assert.Contains(Engine.screen, line => line.StartsWith("Label(score): Loading."));
        // Once streaming reaches 1, a white fade shows within 0.5 s, and the next second brings
        // the new scene with the menu music stopped and the level flagged as arcade.
        Engine.streamProgress["RandomLevel"] = 1f;
        Engine.Run(0.5f);
        Assert.Equal("StartMenu", Engine.scene);
        Assert.True(Shows("<white>"));
        Engine.Run(1f);
        Assert.Equal("RandomLevel", Engine.scene);
        Assert.False(Named<AudioSource>("MenuMusic").isPlaying);
        Assert.True(Director.levelStatus.isArcade);
    }
}
