/*
 * Wraps the Facebook Unity SDK for the game. It initializes the SDK on awake, logs in with read
 * permissions, and keeps the user's ID, token and first name in static fields. The public Do*
 * methods give access to share, invite and friend-request calls. Results from both login calls go
 * to HandleResult, which on success reads the identity and runs LogInSuccessfull to save the login
 * flag in PlayerPrefs and notify GameManager and the clan GUI. On resume from pause, the SDK is
 * initialized if needed and FB.ActivateApp is called again.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using System;

public class FacebookManager : TSingleton<FacebookManager> 
{
	/// <summary>
	/// PlayerPrefs key where every completed invite flow stores DateTime.Now as a string. It is
	/// public and static, so it can be read without an instance.
	/// </summary>
	public static string Key_Invite = "LastInviteDay";

    /// <summary>
    /// Holds the callback from the latest DoInvite call. A second DoInvite before the first request
    /// completes overwrites it, so only the newer callback runs.
    /// </summary>
    private Action OnInviteCallback;

    /// <summary>
    /// Static, so the values are shared across instances. userID and accessToken are set by GetIdFB
    /// and nameFB by GettingNameCallback. Logout clears only nameFB.
    /// </summary>
    public static string userID;
    public static string accessToken;
    public static string nameFB;
    /// <summary>
    /// True from a read-permission login request until HandleResult runs. The publish-permission
    /// login does not set it.
    /// </summary>
    public bool                 isLogging = false;
    
    string lastResponse = string.Empty;


    static InitDelegate cp = null;

    string status       = "Ready";

    protected string LastResponse {
        get { return lastResponse; }
        set { lastResponse = value; }
    }

    protected string Status {
        get { return status; }
        set { status = value; }
    }

    override protected void OnAwake()
    {
        CallFBInit();
    }

    void Start() 
    {
    }

    private void CallFBInit()
    {
        // If the SDK is already initialized, only the activation is logged. Otherwise Init runs
        // asynchronously and OnInitComplete finishes the work.
        if (FB.IsInitialized) 
        {
            FB.ActivateApp();
        } 
        else 
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
    }

    private void OnInitComplete() 
    {
        if (FB.IsInitialized) 
        {
            FB.ActivateApp();
        } 
        // When a token already exists after Init, login is requested again. This sends the session
        // through HandleResult and refreshes the cached identity.
        if (FB.IsLoggedIn)
        {
            CallFBLogin();
        }
    }

    private void OnHideUnity(bool isGameShown) 
    {
        ToolDebug.Log("Is game showing? " + isGameShown);
    }

    private void CallFBLogin() 
    {
        List<string> perms = new List<string>();
        
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");

        // Completion is delivered to HandleResult.
        FB.LogInWithReadPermissions(perms, HandleResult);
        isLogging = true;
    }

    private void CallFBLoginForPublish() 
    {
        List<string> perms = new List<string>();
        perms.Add("publish_actions");
        FB.LogInWithPublishPermissions(perms, HandleResult);
    }

    protected void HandleResult( IResult result ) 
    {
        isLogging = false;
        // FB.IsLoggedIn is checked before the result itself. Any result, even null or an error,
        // therefore counts as success while a session exists.
        if (FB.IsLoggedIn)
        {
            GetIdFB();
            LogInSuccessfull();
        }
        else if (result == null) 
        {
            LastResponse = "Null Response\n";
            ToolDebug.Log(LastResponse);
        }            

        else if (!string.IsNullOrEmpty (result.Error)) 
        {
            Status       = "Error - Check log for details";
            LastResponse = "Error Response:\n" + result.Error;
            ToolDebug.Log(result.Error);
        }           
        else if (result.Cancelled) 
        {
            Status       = "Cancelled - Check log for details";
            LastResponse = "Cancelled Response:\n" + result.RawResult;
            ToolDebug.Log(result.RawResult);
        }
        else if (!string.IsNullOrEmpty (result.RawResult)) 
        {
            Status       = "Success - Check log for details";
            LastResponse = "Success Response:\n" + result.RawResult;

            GetIdFB();
            LogInSuccessfull();
        }           
        else 
        {
            LastResponse = "Empty Response\n";
            ToolDebug.Log(LastResponse);
        }
    }  

    private void GetIdFB()
    {
        // Both success paths in HandleResult call this. The first name is fetched asynchronously
        // by GetUserName, so nameFB can still hold an older value when LogInSuccessfull runs right
        // after.
        userID = AccessToken.CurrentAccessToken.UserId;
        accessToken = AccessToken.CurrentAccessToken.TokenString;
        GetUserName();
    }

    private void GetPicture(string id)
    {
        // The picture texture arrives in ProfilePhotoCallback.
        FB.API( "/" + id + "/picture", HttpMethod.GET, ProfilePhotoCallback );
    }

    private void CallFBLogout()
    {
        // LogOutSuccessfull runs right after FB.LogOut, without waiting for any callback.
        FB.LogOut();
        LogOutSuccessfull();
    }

    private void ShareFB(string level, string score)
    {
        // When not logged in, nothing is shared; only a login is started. DoShare must be called
        // again after login.
        if (!FB.IsLoggedIn)
        {
            CallFBLogin(); 
            ToolDebug.Log("not logged, logging");
        }
        else
        {
            // Level and score are inserted into the link as given. For example, level "12" and
            // score "3400" give a link ending in "/12/?score=3400".
            string uriString = "http://scores.example/share_link/ball_collapse/" + level + "/?score=" + score;
            System.Uri uriShare = new System.Uri( uriString );

            // Only the link argument is set; the text fields are empty and the callback is null,
            // so the result of the share is not observed.
            FB.FeedShare(
                string.Empty, 
                uriShare, 
                string.Empty,
                string.Empty, 
                string.Empty, 
                null,
                string.Empty, 
                null
            );
        }
    }

    private void GetUserName()
    {
        // Only first_name is requested, and GettingNameCallback reads that single key.
        FB.API( "/me?fields=first_name", HttpMethod.GET, GettingNameCallback );
    }

    private void GettingNameCallback(IGraphResult result)
    {
        // nameFB changes only when the call reports no error; otherwise it keeps its previous
        // value.
        if ( string.IsNullOrEmpty( result.Error ))
        {
            IDictionary dict = result.ResultDictionary as IDictionary;
            nameFB = dict["first_name"].ToString();
        }
    }

    private void GetFriendsPicture()
    {
        FB.API( "me/friends?fields=picture", HttpMethod.GET, RequestFriendsCallback );
    }

    private void RequestFriendsCallback(IGraphResult result)
    {
        if ( !string.IsNullOrEmpty( result.RawResult ) ) 
        {
            IDictionary<string, object> graph = result.ResultDictionary;
            if ( graph.ContainsKey( "data" ) )
            {
                // The response must hold a list of friend dictionaries, each with id and picture
                // keys. The casts throw if the shape differs.
                List<object> friends = (List<object>)graph[ "data" ];
                if(friends.Count > 0){
                    string userIdFaceBook = string.Empty;
                    for(int i = 0; i < friends.Count; i++){
                        var friend = (Dictionary<string, object>)(friends[i]);
                        userIdFaceBook = string.Empty + friend["id"];
                        var picture = (Dictionary<string, object>)friend["picture"];
                    }

                }
            }

            // Errors are logged only when the raw result was non-empty, because this check sits
            // inside that branch.
            if ( !string.IsNullOrEmpty( result.Error))
            {
                ToolDebug.Log(result.Error);
            }
        }
    }

    private void RequestFriends()
    {
        FB.AppRequest(
            "Come play this great game!",
            callback: (result) =>
            {
                // Only a result that is neither cancelled nor in error records the invite time and
                // runs OnInviteCallback.
                if(!result.Cancelled && string.IsNullOrEmpty(result.Error))
                {
                    PlayerPrefs.SetString(Key_Invite, DateTime.Now.ToString());
                    if(OnInviteCallback != null) OnInviteCallback();
                }
            }
        );
    }

    private void InviteFriends(List<string> recipients)
    {
        FB.AppRequest(
            "I just opened " + TSingleton<GameManager>.Instance.player.openLevel + " level! Can you beat it?",
            recipients: recipients,
            data: string.Empty,
            title: "Friend Smash Challenge!",
            callback: (result) =>
            {
                if(!result.Cancelled && string.IsNullOrEmpty(result.Error))
                {
                    PlayerPrefs.SetString(Key_Invite, DateTime.Now.ToString());
                    if(OnInviteCallback != null) OnInviteCallback();
                }
            }
        );
    }

    private void AppInviteCallback(IAppInviteResult result)
    {
        // Unlike the app-request callbacks, this one checks only Cancelled and not Error.
        if(!result.Cancelled)
        {
            PlayerPrefs.SetString(Key_Invite, DateTime.Now.ToString());
            if(OnInviteCallback != null) OnInviteCallback();
        }
    }

    private void ProfilePhotoCallback( IGraphResult result )
    {
        if ( string.IsNullOrEmpty( result.Error ) && result.Texture != null)
        {
            Sprite s = new Sprite();
            s = Sprite.Create(result.Texture, new Rect(0f, 0f, 50f, 50f), new Vector2(0f, 0f), 1f);   
        }
    }

    /// <summary>
    /// Clears the saved login flag and the cached name, then notifies GameManager and the clan GUI.
    /// userID and accessToken keep their values.
    /// </summary>
    void LogOutSuccessfull()
    {
        SaveLogFB(0);
        nameFB = string.Empty;
        TSingleton<GameManager>.Instance.loginFB = false;
        TSingleton<GUI_ClanManager>.Instance.LogOutFacebook();


    }

    void LogInSuccessfull()
    {
        SaveLogFB(1);
        TSingleton<GameManager>.Instance.BonusFirstLoginFB();
        // The clan GUI is told only if its singleton exists. It receives the accessToken cached by
        // GetIdFB.
        if(null != TSingleton<GUI_ClanManager>.Instance)
        TSingleton<GUI_ClanManager>.Instance.ConnectFacebook(accessToken);

        // The level-win panel is notified only when the game state is Win.
        if (TSingleton<GameManager>.Instance.gameState == GameState.Win)
        {
            TSingleton<GUIManager>.Instance.playScene.levelWin.LoginSuccessful();
        }
    }

    void SaveLogFB(int value)
    {
        // Stores 1 after login and 0 after logout.
        PlayerPrefs.SetInt("login_facebook", value);
    }

    public void DoShare(string level, string score)
    {
        ShareFB(level,score);
    }

    public void DoLogginFB()
    {
        CallFBLogin();
    }

    public void DoLogoutFB()
    {
        CallFBLogout();
    }

    public void DoGetFriendsFB()
    {
        GetFriendsPicture();
    }

    public void DoInvite(Action callback)
    {
        // The callback is stored before the request starts, because the request's completion reads
        // this field.
        OnInviteCallback = callback;
        RequestFriends();
    }

    public void DoInvite(List<string> friends, Action callback)
    {
        OnInviteCallback = callback;
        InviteFriends(friends);
    }


    public void LogEvent(string packageName)
    {
        FB.LogAppEvent(packageName);
    }

    public string GetToken()
    {
        return accessToken;
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus false means the app is resuming. This Init passes no hide callback and skips
        // the login check done in OnInitComplete.
        if(!pauseStatus)
        {
            if (FB.IsInitialized) 
            {
                FB.ActivateApp();
            } 
            else 
            {
                FB.Init(delegate(){
                    FB.ActivateApp();}, null);
            }
        }
    }
}
