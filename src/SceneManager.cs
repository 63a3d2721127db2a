/*
 * Loads scenes, either at once or after a fade-out, once the target scene can be loaded from the
 * stream. The static LoadScene finds a SceneManager in the scene and only records the request on
 * it. That instance's Update then polls each frame until the scene is ready. While it waits it
 * points LoadingStatusGUI at the scene, then starts the SceneTransition fade and loads the level
 * when the fade completes. With no SceneManager present, the load happens immediately.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	bool isLoading;
	bool fading;
	bool destroyMusic;
	string nextScene;
	
	public float faderSpeed = 1.0f;

	#region Class methods

	public static void LoadScene( string scene )
	{
		LoadScene( scene, false );
	}

	/// <summary>
	/// With destroyMusic set, the MenuMusic component is destroyed just before the level loads, on
	/// both the deferred and the immediate path.
	/// </summary>
	public static void LoadScene( string scene, bool destroyMusic )
	{
		SceneManager manager = (SceneManager) FindObjectOfType( typeof(SceneManager) );
		if ( manager != null )
		{
			manager.LoadSceneInternal( scene, destroyMusic );
		}
		else
		{
			if ( destroyMusic == true )
			{
				MenuMusic menuMusic = (MenuMusic) FindObjectOfType( typeof(MenuMusic) );
				Destroy( menuMusic );
			}
			
			LoadLevel( scene );
		}
	}

	#endregion
	
	#region Monobehaviour events
	void Start()
	{
	}

	void Update()
	{
		if ( isLoading == true )
		{
			// The fade starts only once; after that, fading stays true and this branch keeps
			// refreshing the status GUI instead.
			if ( fading == false  &&  IsLevelReady( nextScene ) == true )
			{
				FadeOut();
			}
			else
			{
				LoadingStatusGUI status = (LoadingStatusGUI) FindObjectOfType( typeof(LoadingStatusGUI) );
				if ( status != null )
				{
					status.statusScene = nextScene;
					status.showSceneStatus = true;
				}
			}

			if ( fading == true )
			{
				SceneTransition transition = (SceneTransition) GetComponent( typeof(SceneTransition) );

				// With no SceneTransition on this object, the level loads in the same frame that
				// FadeOut set fading.
				if ( !transition  ||  ( transition  &&  transition.completed ) )
				{
					if ( destroyMusic == true )
					{
						MenuMusic menuMusic = (MenuMusic) FindObjectOfType( typeof(MenuMusic) );
						Destroy( menuMusic );
					}

					LoadLevel( nextScene );
				}
			}
		}
	}
	#endregion
	
	#region Instance Methods

	/// <summary>
	/// Only records the request; Update does all the work on later frames.
	/// </summary>
	void LoadSceneInternal( string scene, bool destroyMusic )
	{
		nextScene = scene;
		this.destroyMusic = destroyMusic;

		isLoading = true;
	}

	void FadeOut()
	{
		fading = true;

		SceneTransition transition = (SceneTransition) GetComponent( typeof(SceneTransition) );
		if ( transition != null )
		{
			transition.transitionType = TransitionType.FadeOut;
			transition.speed = faderSpeed;
			
			// The transition is cleared before triggered is set, so the fade starts fresh with the
			// new type and speed.
			transition.Clear();
			
			transition.triggered = true;
		}
	}
	#endregion
	
	#region Protected/Private Methods

	static void LoadLevel(string sceneName)
	{
		// If the scene cannot be loaded yet, this returns without loading and without any error.
		if (Application.CanStreamedLevelBeLoaded(sceneName))
		{
			Application.LoadLevel(sceneName);
		}
	}
	
	public static bool IsLevelReady(string sceneName)
	{
		return Application.CanStreamedLevelBeLoaded(sceneName);
	}
	#endregion
}
