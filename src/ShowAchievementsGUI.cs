/*
 * Shows a paged list of achievements for a Profile, eight rows per page, over a full-screen
 * backdrop. Start looks up the Game and the Profile, and creates a Profile from profileTemplate
 * when none exists. OnGUI lists earned achievements first and locked ones after them. It then
 * draws page-number buttons that set page, and a Back button that loads LevelSelect through
 * SceneManager. Because Start only looks things up in play mode, OnGUI draws nothing in the
 * editor, where profile stays null.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ShowAchievementsGUI : MonoBehaviour
{
	public GUISkin skin;
	public Texture2D backdrop;

	public GameObject profileTemplate;

	Game game;
	Profile profile;

	int page = 0;

	void Start()
	{
		if ( Application.isPlaying == true )
		{
			game = (Game)FindObjectOfType( typeof(Game) );

			profile = (Profile)FindObjectOfType( typeof(Profile) );

			if ( profile == null )
			{
				// The new profile is given a fixed player name so the heading has something to
				// show.
				GameObject newProfile = (GameObject)Instantiate( profileTemplate );
				profile = (Profile)newProfile.GetComponent( typeof(Profile) );
				profile.playerName = "B.A.Loon";
			}
		}
	}

	void Update()
	{
	}

	void OnGUI()
	{
		if ( profile == null )
		{
			return;
		}

		// The scale and centred origin match LoadingStatusGUI, giving a virtual height of 1000
		// units.
		float scale = Screen.height / 1000.0f;

		GUI.matrix = Matrix4x4.TRS( new Vector3( Screen.width / 2f, Screen.height / 2f, 0 ), Quaternion.identity, new Vector3( scale, scale, 1 ) );

		if ( skin )
		{
			GUI.skin = skin;
		}
		else
		{
			Debug.Log( "GUI skin object missing." );
		}

		GUIStyle labelStyle = new GUIStyle();
		labelStyle.normal.background = backdrop;

		// A width of 1777.8 is 16:9 at a height of 1000, so the backdrop covers a widescreen view.
		GUI.Label( new Rect( -888.9f, -500, 1777.8f, 1000 ), string.Empty, labelStyle );

		GUI.Label( new Rect( -565, -450, 1130, 80 ), profile.playerName + "'s Achievements (" + profile.GetAchievementCount() + "/" + game.achievements.Length + ")" );
		GUI.Label( new Rect( -565, -370, 1130, 720 ), string.Empty, "textArea" );

		// The count starts negative to skip the earlier pages; on page 1 it starts at -8, so the
		// first eight listed entries only move it up to 0 before any row is drawn.
		int count = -page * 8;

		for( int i = 0; i < game.achievements.Length; i++ )
		{
			if ( profile.hasAchievement[ i ] == true )
			{
				if ( count >= 0 )
				{
					// Each row is 90 units below the previous one, so row 0 sits at -352 and row 7
					// at 278.
					GUI.Label( new Rect( -545, -352 + count * 90, 64, 64 ), game.achievements[ i ].icon, "textArea" );
					GUI.Label( new Rect( -470, -360 + count * 90, 1015, 40 ),   game.achievements[ i ].name, "earnedAchievement" );
					GUI.Label( new Rect( -470, -320 + count * 90, 1015, 40 ), "Received " + game.achievements[ i ].bonusPoints.ToString( "#,##0" ) + " points.", "earnedAchievement" );
				}
				count++;
			}

			// Once eight rows are filled, the loop stops early.
			if ( count >= 8 )
			{
				break;
			}
		}

		// Locked achievements continue from the count the earned loop left, so they follow the
		// earned ones across page boundaries.
		for( int i = 0; i < game.achievements.Length; i++ )
		{
			if ( profile.hasAchievement[ i ] == false )
			{
				if ( count >= 0 && count < 8 )
				{
					GUI.Label( new Rect( -545, -352 + count * 90, 64, 64 ), game.achievements[ i ].icon, "textArea" );
					GUI.Label( new Rect( -470, -360 + count * 90, 1015, 40 ), "Locked: " + game.achievements[ i ].name, "unearnedAchievement" );
					GUI.Label( new Rect( -470, -320 + count * 90, 1015, 40 ), "Awards " + game.achievements[ i ].bonusPoints.ToString( "#,##0" ) + " points.", "unearnedAchievement" );
				}
				count++;
			}

			if ( count >= 8 )
			{
				break;
			}
		}

		// The page count is the achievement count divided by eight, rounded up; 17 achievements
		// give 3 buttons.
		for( int i = 0; i < ( game.achievements.Length + 7 ) / 8; i++ )
		{
			string style;

			if ( i == page )
			{
				style = "smallButtonCurrent";
			}
			else
			{
				style = "smallButton";
			}

			// Buttons sit 70 units apart, starting at the left edge of the panel.
			if ( GUI.Button( new Rect( -565 + i * 70, 365, 60, 60 ), ( i + 1 ).ToString(), style ) )
			{
				page = i;
			}
		}

		if ( GUI.Button( new Rect( 415, 365, 150, 60 ), "Back", "smallButton" ) )
		{
			SceneManager.LoadScene( "LevelSelect" );
		}
	}
}
