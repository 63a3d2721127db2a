using UnityEngine;
using System.Collections;
using static Kongregate;


public class LevelObjectives : MonoBehaviour {
	
	// link to this data data object for level result statistics
	
	public int levelNumber;						// # id of this level
	
	public int levelUnlockedForCompletion;		// # id of level to unlock if cleared with goal
	
	public int bonusLevelUnlocked;				// # id of level to unlock if all rings earned on level and levelBonusMate
	
	public int bonusLevelMate;					// # id of level to check for ring total if unlocking of a bonus level criteria
	
	internal int score; 			// # player's score
	internal int rings;				// # rings collected in game
	
	internal CupRank rank;			// cup score earned
	
	internal int[] ringsCollected;	// number of rings collected in this level (0-3)

	internal int highestMultiplier;	//for stats submission, player's highest point multiplier achieved on this level

	internal int balloonsPopped;	//for stats submission, number of balloons player popped on this level

	internal bool goalReached;		// true is player exited the level via goal or pad



	internal bool hasBeenPopped;			//Did the player pop any balloons on this level?
	internal bool hasBeenDeflated;			//Did the player let any the balloon deflate without reaching the goal?
	
	public ArrayList messages = new ArrayList();
	
	//Arcade mode only, is the game in Arcade mode?

	internal bool isArcade;

	public void SetScore(bool isArcade) {
		
		// called by playercontroller BroadcastCompleteLevel to record player performance statistics
		
		PlayerController player = Director.playerController;
		if (player != null) {
			this.score = player.score;
			this.rings = player.rings;
			this.ringsCollected = player.ringsCollected;
			this.highestMultiplier = player.highestMultiplier;
			this.balloonsPopped = player.balloonsPopped;
			
			this.hasBeenPopped = player.hasBeenPopped;
			this.hasBeenDeflated = player.hasBeenDeflated;

			this.isArcade = isArcade;
		}
		// Kept across the scene load so the results can still be read after the level is unloaded.
		DontDestroyOnLoad(this);
		ScoreLevel();
	}
	
	public void ScoreLevel() {
		
		// assess player's performance and grant rewards
		
		Profile profile = Director.profile;

		// Arcade runs touch no profile data and only submit arcade stats.
		if (!isArcade)
		{

			AchievementWatcher watcher = Director.achievementWatcher;

			if (profile != null)
			{
				Stats.SubmitNonZero("HighestScoreMultiplier", profile.highestMultiplier);
				Stats.SubmitNonZero("BalloonsPopped", profile.balloonsPopped);
				
				Stats.SubmitNonZero("GreenRingsCollected", profile.ringsCollected[0]);
				Stats.SubmitNonZero("BlueRingsCollected", profile.ringsCollected[1]);
				Stats.SubmitNonZero("GoldRingsCollected", profile.ringsCollected[2]);
				Stats.SubmitNonZero("PurpleRingsCollected", profile.ringsCollected[3]);
			}

			// Submit level-specific achievements/stats
			if (this.rings == 0 && this.goalReached)
			{
				if (watcher != null) watcher.NoRingsCollected();
				// Per-level stats exist only for the first eight levels and are named from one, so
				// level 0 reports as Level1.
				if (levelNumber < 8) Stats.Submit("Level" + (levelNumber+1).ToString() + "NoRings", 1);
			}
			
			if (!this.hasBeenPopped && this.goalReached)
			{
				if (watcher != null) watcher.NeverPopped();
				if (levelNumber < 8) Stats.Submit("Level" + (levelNumber+1).ToString() + "DontPop", 1);
			}
			
			if (!this.hasBeenDeflated && this.goalReached)
			{
				if (watcher != null) watcher.NeverDeflated();
				if (levelNumber < 8) Stats.Submit("Level" + (levelNumber+1).ToString() + "DontDeflate", 1);
			}

			messages.Clear();
			rank = RankScore(score);

			
			
			Game game = Director.game;
			int earnedShopCredit;
			if (profile != null) {
				earnedShopCredit = 0;
				// A negative or out-of-range id means this level unlocks nothing.
				if (levelUnlockedForCompletion >= 0 && levelUnlockedForCompletion < profile.levelStatus.Length) {
					// Only a cleared, still-locked target gives a message and stat, so replays do
					// not repeat them.
					if (!profile.levelStatus[levelUnlockedForCompletion].unlocked && goalReached) {
						Message message = new Message(0, "You unlocked " + game.levels[levelUnlockedForCompletion].levelName + ".");
						messages.Add(message);
						Stats.Submit("Level" + (levelUnlockedForCompletion+1).ToString() + "Unlocked", 1);	// Submit level unlock achievement
						profile.levelStatus[levelUnlockedForCompletion].unlocked = true;
					}
				}
				// levelNumber indexes levelStatus directly, so it must be inside that array.
				if (score > profile.levelStatus[levelNumber].highScore) {
					Stats.SubmitNonZero("Level" + (levelNumber+1).ToString() + "HighScore", score);

					Message message = new Message(1, "That was your best score for this level!");
					messages.Add(message);
					profile.levelStatus[levelNumber].highScore = score;
				}
				if (rings > profile.levelStatus[levelNumber].highRings) {
					Stats.SubmitNonZero("Level" + (levelNumber+1).ToString() + "MostRings", rings);

					Message message = new Message(4, "That was your highest ring count for this level!");
					messages.Add(message);
					profile.levelStatus[levelNumber].highRings = rings;
				}
				// Walks every rank above the stored best up to this run's rank, so a jump from
				// None to Silver yields a message for Blue, Bronze and Silver, and on a bonus
				// level three credits. If rank is not higher, the loop body never runs.
				for (CupRank otherRank = profile.levelStatus[levelNumber].cupRank + 1; otherRank <= rank; otherRank++) {
					if (levelNumber >= 8) earnedShopCredit += 1; // Each newly earned cup on a bonus level awards one shop credit
					// The message id shifts with the rank, so each cup tier gets its own message
					// type starting at 6 plus the rank value.
					Message message = new Message(6 + (int)otherRank, "You earned the " + otherRank + " cup for this level!");
					messages.Add(message);
					if (watcher != null) watcher.CupAwarded(otherRank);
				}
				// Checked after the loop because the loop reads the old stored cup as its start;
				// updating first would skip the newly earned cups.
				if (rank > profile.levelStatus[levelNumber].cupRank) {
					profile.levelStatus[levelNumber].cupRank = rank;
					Stats.SubmitNonZero("Level" + (levelNumber+1).ToString() + "BestCup", (int)rank);
					
					Stats.SubmitNonZero("BlueCupsEarned", profile.GetCupCount(CupRank.Blue));
					Stats.SubmitNonZero("BronzeCupsEarned", profile.GetCupCount(CupRank.Bronze));
					Stats.SubmitNonZero("SilverCupsEarned", profile.GetCupCount(CupRank.Silver));
					Stats.SubmitNonZero("GoldCupsEarned", profile.GetCupCount(CupRank.Gold));
					Stats.SubmitNonZero("PlatinumCupsEarned", profile.GetCupCount(CupRank.Platinum));
								
				}
				
				// check rings / exceptional performance for level bonus
				if (bonusLevelUnlocked >= 0 && bonusLevelUnlocked < profile.levelStatus.Length) {
					// Needs a full ring count on this level and a stored full count on the mate
					// level; bonusLevelMate is used as an index without a range check.
					if (!profile.levelStatus[bonusLevelUnlocked].unlocked && rings >= game.levels[levelNumber].totalRings
						&& profile.levelStatus[bonusLevelMate].highRings >= game.levels[bonusLevelMate].totalRings) {
						Message message = new Message(0, "AWESOME!!! You unlocked " + game.levels[bonusLevelUnlocked].levelName + ".");
						messages.Add(message);
						profile.levelStatus[bonusLevelUnlocked].unlocked = true;
						if (watcher != null) watcher.BonusLevelUnlocked();
						Stats.Submit("Level" + (bonusLevelUnlocked+1).ToString() + "Unlocked", 1);	// Submit level unlock achievement
					}
				}
				
				if (earnedShopCredit > 0) {
					Message message = new Message(1, "AMAZING!!! You earned " + earnedShopCredit + " shop credits!");
					messages.Add(message);
					profile.shopCredits += earnedShopCredit;
					if (watcher != null) {
						watcher.ShopCreditAwarded();
					}
				}
				
				int unlockLevelCounter = 0;
				// Levels 8 to 11 are the bonus levels; the stat is sent once the count reaches
				// four, which only happens on the last pass.
				for (int i=8;i<12;i++) {
					if (profile.levelStatus[i].unlocked) unlockLevelCounter++;
					
					if (unlockLevelCounter == 4) Stats.Submit("AllRingsCollected",1);
				}
				
				
				
				// Clearing level 7, the last of the first eight, counts as finishing the game.
				if (goalReached && levelNumber == 7) {
					Stats.Submit("GameCompleted",1);
				}
				
				
				Stats.SubmitNonZero("CampaignScore", profile.GetCampaignScore());
			}
			
		}
		else
		{
			messages.Clear();
			
			Stats.SubmitNonZero("ArcadeHighScore", score);
			Stats.SubmitNonZero("ArcadeMostRings", rings);
			Stats.SubmitNonZero("ArcadeHighestMultiplier", highestMultiplier);
			Stats.SubmitNonZero("ArcadeMostBalloonsPopped", balloonsPopped);
		}
	}
	
	/// <summary>
	/// Returns the highest cup whose threshold the score meets, scanning every entry, so cupScores
	/// is expected in rising order. With thresholds 100, 200, 300 and a score of 250 the result is
	/// rank 2. An unknown level or no Game gives None.
	/// </summary>
	private CupRank RankScore(int score) {
		Game game = (Game)FindObjectOfType(typeof(Game));
		CupRank rank = CupRank.None;
		if (game && (game.levels.Length > levelNumber)) {
			for (int c = 0; c < game.levels[levelNumber].cupScores.Length; c++) {
				if (score >= game.levels[levelNumber].cupScores[c]) {
					rank = (CupRank)(c + 1);
				}
			}
		}
		return rank;
	}
}
