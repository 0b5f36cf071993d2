/*
 * Keeps one persistent object that configures Google Play Games to request an ID token, activates
 * it as the Social platform and signs in. The result is stored in bIsSignIn, which other scripts
 * reach through the static Instance.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlayManager : MonoBehaviour {

    static PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().RequestIdToken().Build();
    [HideInInspector] public bool bIsSignIn = false;
    public static GooglePlayManager Instance = null;
    [HideInInspector] public string rankID = "YOUR_LEADERBOARD_ID";
    static bool bIsHaveUsed = false;

    void Awake ()
    {
        // bIsHaveUsed is static, so a second copy, such as one created when the scene reloads,
        // skips setup and leaves Instance pointing at the first object.
        if (bIsHaveUsed == false)
        {
            DontDestroyOnLoad(gameObject);

            bIsHaveUsed = true;
            Instance = this;
            SignIn();
        }
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

  
    public void SignIn()
    {
        // Configuration and activation must come before Authenticate, because Social.Active only
        // routes to Play Games after Activate.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // The callback runs later, so bIsSignIn stays false until authentication reports success.
        Social.Active.localUser.Authenticate((bool success) => {
            if (success)
                bIsSignIn = true;

            else
                bIsSignIn = false;
        });
    }


}
