/*
 * Draws streaming web-player download progress every GUI pass, in a virtual coordinate space 1000
 * units high centred on the screen. It draws only while Application.streamedBytes is positive.
 * There are two optional panels. One shows overall progress, taken from the last level, in the
 * lower left. The other is a centred panel for the scene named in statusScene, which SceneManager
 * fills in while it waits for a level to stream. Each panel hides itself once its progress reaches
 * 100%.
 */
using UnityEngine;

public class LoadingStatusGUI : MonoBehaviour
{
	public bool showOverallStatus = true;

	public Texture2D barTexture;

	public bool showSceneStatus = false;
	public string statusScene;
	
	public GUISkin skin;

	const float _totalBytes = 20661774f;
	void OnGUI()
	{
		// The scale maps 1000 virtual units to the screen height, so 720 pixels gives 0.72.
		float scale = Screen.height / 1000.0f;
		
		// The origin moves to the screen centre, so every Rect below is measured from the middle
		// and a negative x lies left of centre.
		GUI.matrix = Matrix4x4.TRS( new Vector3( Screen.width / 2f, Screen.height / 2f, 0 ), Quaternion.identity, new Vector3( scale, scale, 1 ) );
		
		if ( skin )
		{
			GUI.skin = skin;
		}
		else
		{
			Debug.Log( "GUI skin object missing." );
		}

		GUI.depth = -10;

		int bytes = Application.streamedBytes;

		if (bytes > 0)
		{
			if (showOverallStatus)
			{
				// The progress of the last level index stands in for the whole download.
				float downloaded = Application.GetStreamProgressForLevel( Application.levelCount - 1 ) * 100.0f;

				if (downloaded < 100)
				{
					// This makes one to three dots cycling each second; at 4.5 seconds, 4.5 % 3 =
					// 1.5, truncated to 1, plus 1 gives two dots.
					var loaded = "Loading" + string.Empty.PadRight( (int)( Time.timeSinceLevelLoad % 3 ) + 1, '.' );
					GUI.Label( new Rect( -865,  400, 320,  80 ), string.Empty, "textArea" );
					GUI.Label( new Rect( -850, 415, 290,  40 ), loaded, "score" );
					GUI.Label( new Rect( -850, 415, 290,  40 ), downloaded.ToString( "#,##0" ) + "%", "scoreRight" );
					
					if ( barTexture != null ) 
					{
						// The bar grows to a full 290 units; at 50% it is 145 wide.
						var width = 290.0f * downloaded / 100.0f;
						GUI.DrawTexture( new Rect( -850, 460, width, 10 ), barTexture );
					}
				}
			}
			
			if ( showSceneStatus == true )
			{
				float downloaded = Application.GetStreamProgressForLevel( statusScene ) * 100.0f;
				if ( downloaded < 100 )
				{
					GUI.Label( new Rect( -300, -80, 600, 160 ), string.Empty, "textArea" );
					GUI.Label( new Rect( -300, -80, 600, 160 ), string.Empty, "textArea" );
					GUI.Label( new Rect( -200, -80, 400,  80 ), "Loading...", "LevelTitle" );
					GUI.Label( new Rect( -300,  10, 600,  40 ), downloaded.ToString( "#,##0" ) + "%", "scoreCentered" );
					if (barTexture != null) 
					{
						var width = 570.0f * downloaded / 100.0f;
						GUI.DrawTexture( new Rect( -285, 55, width, 10 ), barTexture );
					}
				}
			}
		}
	}
}
