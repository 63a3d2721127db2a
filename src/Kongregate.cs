using UnityEngine;

// Provides access to the Kongregate API
public class Kongregate
{
    // Control flags that record the status of various APIs
    private static bool _isApiLoaded;

    // Stats that the static class will publicly expose
    private static int _userId;
    private static string _userName;
    private static string _gameAuthToken;

    // A simple API for submitting values for known stats... 
    // Invokes 'kongregate.stats.submit(key,value)' in javascript
    public static KongregateStats Stats = new KongregateStats();

    // Just want to know if you should call this API?
    public static bool IsApiLoaded()
    {
        return _isApiLoaded;
    }

    // Exposed user information
    public static int UserId { get { return _userId; } }
    public static string UserName { get { return _userName; } }
    public static string GameAuthToken { get { return _gameAuthToken; } }

    // A function used to initialize and load all Kongregate APIs
    public static void Initialize()
    {
        // Without the portal's support script nothing runs, no callback arrives, and the API stays
        // unloaded.
        Application.ExternalEval (
            "if(typeof(kongregateUnitySupport) != 'undefined'){" +
            " kongregateUnitySupport.initAPI('KongregateInitializer', 'OnApiLoaded');" +
            "};");
    }

    // Callback received when the user information should have been loaded
    public static void OnApiLoaded(string userInfo)
    {
        _isApiLoaded = true;
        // Later sign-ins send user info again in the same "id|name|token" form through the
        // initializer object.
        Application.ExternalEval("kongregate.services.addEventListener('login', function()"+
            "{" +
            "   var services = kongregate.services;" +
            "   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
            "   kongregateUnitySupport.getUnityObject().SendMessage('KongregateInitializer', 'OnKongregateUserSignedIn', params);"+
            "});");
        OnKongregateUserSignedIn(userInfo);
    }

    // Callback received when the user is known or updated...
    public static void OnKongregateUserSignedIn(string userInfo)
    {
        // Expects at least three fields; fewer throws. A non-numeric id leaves UserId at 0.
        string[] values = userInfo.Split('|');
        int.TryParse(values[0], out _userId);
        _userName = values[1];
        _gameAuthToken = values[2];
    }

    public static void LoggedExternalCall(string function, params object[] args)
    {
        // Calls made before the API loads are dropped silently.
        if (IsApiLoaded())
        {
            Application.ExternalCall(function, args);
        }
    }
}
