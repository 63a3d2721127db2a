/*
 * Draws a level-select screen with Unity's immediate-mode GUI in a virtual space 1000 units high,
 * centred on the screen. Awake finds the Game and Profile objects, creating a profile from a
 * template if none exists, caches the campaign score and starts on the highest unlocked level.
 * OnGUI redraws every frame from currentLevel and showCupScores: a profile panel, the selected
 * level's panel, arrows that step currentLevel, and an optional cup-score overlay. Buttons hand
 * scene names to SceneManager.LoadScene or quit the application.
 */
using UnityEngine;
	
	/// <summary>
	/// In edit mode Awake skips its lookups, so game stays null and OnGUI draws only the backdrop,
	/// title and bottom buttons.
	/// </summary>
	[ExecuteInEditMode]
	public class LevelSelectGUI : MonoBehaviour
	{
		public GUISkin skin;
		
		public Texture2D backdrop;
		
		public GameObject profileTemplate;
		
		public Texture2D mysteryLevelThumbnail;
		
		public Texture2D unlockIcon;
		
		private Game game;
		private Profile profile;
		/// <summary>
		/// Index shared by game.levels and profile.levelStatus; only Awake and the arrow buttons
		/// change it.
		/// </summary>
		private int currentLevel;
		
		public Texture2D[] cupIcons;		// Cup thumbnails, indexed by cup rank
		
		public bool showCupScores;			// Display the score needed to earn each cup
		
		private int campaignScore;			// Campaign score before playing the currently displayed match
		
		public void Awake()
		{
			// The lookups run only in play mode, so editor previews never create a profile object.
			if (Application.isPlaying)
			{
				// If there is no profile, create one
				game = (Game)FindObjectOfType(typeof(Game));
				
				profile = (Profile)FindObjectOfType(typeof(Profile));
				
				if (!profile)
				{
					// The template must carry a Profile component, since the result of
					// GetComponent is used without a check.
					GameObject newProfile = (GameObject)Instantiate(profileTemplate);
					profile = (Profile)newProfile.GetComponent(typeof(Profile));
					profile.playerName = "B.A.Loon";
				}
				
				// Computed once here, so the displayed score does not change while this screen
				// stays open.
				campaignScore = profile.GetCampaignScore(game);
			}
			
			// Runs in both modes; with no profile it returns 0.
			currentLevel = SelectHighestLevel();
		}
		
		private void Update()
		{
		}
		
		
		
		public void OnGUI()
		{
			// Setup scaling matrix
			float scale = Screen.height / 1000f;
			// Moves the origin to the screen centre and scales by height, so y runs from -500 to
			// 500. At 1080 pixels high the scale is 1.08, and x = -565 lands 610 pixels left of
			// centre.
			GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), Quaternion.identity, new Vector3(scale, scale, 1.0f)); 
			
			if (skin)
			{
				GUI.skin = skin;
			}
			else
			{
				Debug.Log("GUI skin object missing.");
			}
			
			/**
			 * BACKDROP
			 **/
			
			GUIStyle backdropStyle = new GUIStyle();
			backdropStyle.normal.background = backdrop;
			// 1777.8 is 1000 × 16/9, so the backdrop covers a 16:9 screen centred on the origin.
			GUI.Label(new Rect(-888.9f, -500, 1777.8f, 1000), string.Empty, backdropStyle);
			
			
			/**
			 * TITLE
			 **/
			GUI.Label(new Rect(-300, -425, 600, 80), "Select A Level");


			
			/**
			 * LEVEL DISPLAY
			 **/
			
			int levelIndex = currentLevel;
			
			if (game)
			{
				string buttonStyle = "button";
				string title = game.levels[levelIndex].levelName;
				Texture2D thumbnail = game.levels[levelIndex].thumbnail;
				// With no profile every level is treated as unlocked.
				bool unlocked = (profile) ? profile.levelStatus[levelIndex].unlocked : true;
				
				
				/**
				 * Profile Area
				 **/
				// Border
				GUI.Label(new Rect(-565, -320, 410, 660), string.Empty, "textArea");
				
				// Player Name
				GUI.Label(new Rect(-565, -320, 410, 60), profile.playerName, "levelTitle");

				// Score
				GUI.Label(new Rect(-545, -240, 185, 40), "Score", "score");
				// "#,##0" groups thousands, so 12345 shows as 12,345, with a culture-dependent
				// separator.
				GUI.Label(new Rect(-360, -240, 185, 40), campaignScore.ToString("#,##0"), "scoreRight");
				
				// Cups
				for (CupRank i = CupRank.Blue; i <= CupRank.Platinum; i++)
				{
					int cups = profile.GetCupCount(i);
					GUIContent cup = new GUIContent(cups.ToString(), game.cupIcons[(int)i]);
					
					// Each row is offset 40 units per step of the rank's numeric value.
					GUI.Label(new Rect(-545, -240 + ((int)i * 40), 80, 36), cup, "score");
				}
				
				// Rings Collected
				for (RingType i = RingType.Green; i <= RingType.Purple; i++)
				{
					int rings = profile.ringsCollected[(int)i];
					GUIContent ringScore = new GUIContent(rings.ToString("#,##0"), game.ringIcons[(int)i]);
					
					GUI.Label(new Rect(-375, -183 + ((int)i * 40), 200, 36), ringScore, "scoreRight");
				}
				
				// Balloons Popped
				GUIContent poppedStat = new GUIContent(profile.balloonsPopped.ToString("#,##0"), game.objectiveIcons[8]);
				
				GUI.Label(new Rect(-545, 20, 140, 36), poppedStat, "score");
				
				// Multipler
				GUIContent multiplierStat = new GUIContent("x" + profile.highestMultiplier.ToString(), game.objectiveIcons[9]);
				
				GUI.Label(new Rect(-375, 20, 200, 36), multiplierStat, "scoreRight");
				
				// Balloon Shop button
				if (GUI.Button(new Rect(-545, 200, 370, 60), "Balloon Shop", "smallButton"))
				{
					SceneManager.LoadScene("BalloonShop", false);
				}
				
				// Achievements button
				if (GUI.Button(new Rect(-545, 270, 370, 60), "Achievements", "smallButton"))
				{
					SceneManager.LoadScene("ShowAchievements", false);
				}
				
				
				/**
				 * Level Area
				 **/
				if (!unlocked)
				{
					// Locked levels get the disabled style and the mystery thumbnail instead of
					// their own.
					buttonStyle = "disabledButton";
					thumbnail = mysteryLevelThumbnail;
				}
				
				// Border
				GUI.Label(new Rect(-145, -320, 700, 660), string.Empty, "textArea");
				
				// Title
				GUI.Label(new Rect(-125, -320, 660, 60), title, "levelTitle");

				if (unlocked)
				{
					// Thumbnail
					GUI.Label(new Rect(-125, -240, 320, 200), thumbnail);
					
					// Description
					GUI.Label(new Rect(200, -260, 330, 200), game.levels[levelIndex].description, "description");
					
					// Time Given
					if (game.levels[levelIndex].isTimed)
					{
						GUI.Label(new Rect(-125, -50, 660, 40), "Time Given: " + Game.FormatTime(game.levels[levelIndex].timeGiven), "scoreCentered");
					}
					else
					{
						GUI.Label(new Rect(-125, -50, 660, 40), "Untimed", "scoreCentered");
					}
					
					if (profile)
					{
						// High score
						GUI.Label(new Rect(-125, 0, 660, 40), "Your High Score: " + profile.levelStatus[levelIndex].highScore.ToString("#,##0"), "scoreCentered");
						
						// Rings collected
						GUI.Label(new Rect(-125, 40, 660, 40), "Rings Collected: " + profile.levelStatus[levelIndex].highRings.ToString() + "/" + game.levels[levelIndex].totalRings, "scoreCentered");
						
						// Cups Earned
						for (int cup = 0; cup < (int)profile.levelStatus[levelIndex].cupRank; ++cup)
						{
							// A cupRank of N draws cupIcons[1] through cupIcons[N], skipping slot
							// 0. For example, rank 3 puts icons at x = 55, 119 and 183.
							GUI.Label(new Rect(55 + (cup * 64), 80, 64, 64), cupIcons[cup + 1]);
						}
					}
					
					// Show Cup Scores button
					if (!showCupScores)
					{
						if (GUI.Button(new Rect(55, 150, 300, 60), "Cup Scores", "smallButton"))
						{
							// The overlay below checks this flag later in the same OnGUI pass, so
							// it appears at once.
							showCupScores = true;
						}
					}
					else
					{
						// While the overlay is open the control is drawn as a label, so it cannot
						// be clicked again.
						GUI.Label(new Rect(55, 150, 300, 60), "Cup Scores", "smallButton");
					}
					
					// Play button
					if (GUI.Button(new Rect(-15, 230, 460, 100), "Play", buttonStyle))
					{
						// Loads the level only when it is unlocked or when no profile exists.
						if (profile == null || profile.levelStatus[levelIndex].unlocked == true)
						{
							SceneManager.LoadScene(game.levels[levelIndex].sceneName, true);
						}
					}
				}
				else
				{
					// Moving onto a locked level closes any open cup-score overlay.
					showCupScores = false;
					
					// Thumbnail
					GUI.Label(new Rect(-125, -160, 640, 480), thumbnail);
					
					// To Unlock Description
					GUI.Label(new Rect(-125, 100, 660, 40), game.levels[levelIndex].unlockDescription, "description");
				}
				
				// Previous
				if (levelIndex - 1 >= 0)
				{
					// levelIndex is a copy, so the change takes effect on the next OnGUI pass. The
					// arrows step one level at a time, whether or not that level is locked.
					if (GUI.Button(new Rect(-125, 230, 100, 100), "<"))
					{
						currentLevel--;
					}
				}
				
				// Next
				if (levelIndex + 1 < game.levels.Length)
				{
					if (GUI.Button(new Rect(445, 230, 100, 100), ">"))
					{
						currentLevel++;
					}
				}
			}
			
			/**
			 * Switch players, Quit
			 **/
			
			// Change player
			if (GUI.Button(new Rect(25, 365, 320, 60), "Change Player", "smallButton"))
			{
				SceneManager.LoadScene("PlayerSelect", false);
			}
			
			// Quit
			if (GUI.Button(new Rect(365, 365, 200, 60), "Quit", "smallButton"))
			{
				Application.Quit();
			}
			
			/**
			 * Cup Scores Area
			 **/
			if (showCupScores && game)
			{
				
				// Borders
				GUI.Label(new Rect(-145, -250, 700, 480), string.Empty, "textArea");
				GUI.Label(new Rect(-145, -250, 700, 480), string.Empty, "textArea");
				GUI.Label(new Rect(-145, -250, 700, 480), string.Empty, "textArea");
				
				// Title
				GUI.Label(new Rect(-145, -250, 700, 60), "Cup Scores", "levelTitle");
				
				// Five cup tiers: icons 1 to 5 and cupScores 0 to 4. A tier shows as earned when
				// the level's cupRank exceeds its index, so rank 2 marks tiers 0 and 1.
				for (int cupType = 0; cupType < 5; ++cupType)
				{
					string achievementStyle;
					
					if (profile != null && (int)profile.levelStatus[levelIndex].cupRank > cupType)
					{
						achievementStyle = "earnedAchievement";
					}
					else
					{
						achievementStyle = "unearnedAchievement";
					}
					
					// Cup Icon
					GUI.Label(new Rect(-125, -170 + (cupType * 64), 64, 64), cupIcons[cupType + 1], "textArea");
					
					// Cup Name
					GUI.Label(new Rect(-50, -158 + (cupType * 64), 300, 40), ((CupRank)(cupType + 1)).ToString() + " Cup", achievementStyle);
					
					// Score for cup
					GUI.Label(new Rect(270, -158 + (cupType * 64), 250, 40), game.levels[levelIndex].cupScores[cupType].ToString("#,##0"), achievementStyle);
				}
				
				// Back button
				if (GUI.Button(new Rect(105, 160, 200, 60), "Back", "smallButton"))
				{
					// Closing the overlay leaves currentLevel unchanged.
					showCupScores = false;
				}
			}
		}
		
		
		
		// Finds the next unlocked level. Default to current level.
		private int SelectNextLevel(int current)
		{
			// Scans forward for an unlocked level. If current is 2, level 3 is locked and level 4
			// is unlocked, it returns 4; if none is found, it returns current.
			int index = current + 1;
			
			if (profile)
			{
				for (; index < profile.levelStatus.Length; ++index)
				{
					if (profile.levelStatus[index].unlocked)
					{
						return index;
					}
				}
				
				return current;
			}
			else
			{
				// Without a profile it returns current + 1 with no upper bound check.
				return index;
			}
		}
		
		
		// Finds the previous unlocked level. Default to current level.
		private int SelectPrevLevel(int current)
		{
			// Mirror of SelectNextLevel, scanning backwards and keeping current when nothing
			// earlier is unlocked.
			int index = current - 1;
			
			if (profile)
			{
				for (; index >= 0; --index)
				{
					if (profile.levelStatus[index].unlocked)
					{
						return index;
					}
				}
				
				return current;
			}
			else
			{
				// Without a profile the result is clamped at 0.
				if (index < 0)
					index = 0;
				
				return index;
			}
		}
		
		
		// Finds the highest unlocked level.
		private int SelectHighestLevel()
		{
			if (profile)
			{
				// The scan starts at index 7, so levelStatus must hold at least eight entries. It
				// returns 0 when nothing is unlocked or there is no profile.
				for (int index = 7; index >= 0; --index)
				{
					if (profile.levelStatus[index].unlocked)
					{
						return index;
					}
				}
			}
			
			return 0;
		}
	}
