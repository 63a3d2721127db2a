using UnityEngine;

// Attach this to your Unity scene to initialize the Kongregate APIs
// (or, just call Kongregate.Initialize() wherever you need it.)
public class KongregateInitializer : MonoBehaviour
{
	void Start()
	{
		// Ensure that this GameObject is never destroyed because
		// javascript will need to SendMessage to it.
		DontDestroyOnLoad(transform.gameObject);
		Kongregate.Initialize();
	}
	
	// These are receivers for callbacks from the api initialization.
	void OnApiLoaded(string userInfo)                  { Kongregate.OnApiLoaded(userInfo); }
	void OnKongregateUserSignedIn(string userInfo)     { Kongregate.OnKongregateUserSignedIn(userInfo); }
}
