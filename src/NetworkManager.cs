/*
 * Sends JSON POST requests to the clans, feedback and analytics endpoints of one server. Each
 * public method fills a serializable request object, JsonUtility turns it into a body, and
 * PostRequest runs as a coroutine on this singleton. PostRequest waits frame by frame until the
 * request finishes or the timeout passes, then either reports a network error to the clan GUI or
 * hands the raw response text to the caller's callback. Requests do not wait for one another, so
 * callbacks can arrive in any order, and callers that chain calls must do it from inside the
 * callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Body for the robot user update; JsonUtility writes its public fields, plus any it inherits, as
/// JSON keys with exactly these names.
/// </summary>
[System.Serializable]
public class RequestUpdateRobotUser : JsonBody{
	public string teamuser_id;
	public int max_level;
	public int helped;
}

/// <summary>
/// Carries the same fields CreateTeam sets plus the country name and code.
/// </summary>
[System.Serializable]
public class RequestRobotTeam : JsonBody{
	public string teamuser_id;
	public int required_level;
	public string icon;
	public string team_name;
	public string country_name;
	public string country_code;
}

public class NetworkManager : TSingleton<NetworkManager> {
	/// <summary>
	/// Every endpoint path below starts with a slash and is appended directly, so this base must
	/// not end in a slash.
	/// </summary>
	public string serverUrl = "https://profiles.example";
	
	void Start () {
		
	}
	
	/// <summary>
	/// Coroutine behind every request. isNotify is passed to the GUI error handler and is false for
	/// sync and analytics calls. responseHandle may be null, in which case a successful reply is
	/// dropped.
	/// </summary>
	IEnumerator PostRequest(string url,string bodyJsonString,System.Action<string> responseHandle,bool isNotify = true){
		UnityWebRequest request = new UnityWebRequest (url,"POST");
		// The body is sent as UTF-8 bytes with a JSON content type.
		byte[] bodyRaw = new System.Text.UTF8Encoding ().GetBytes (bodyJsonString);
		request.uploadHandler = new UploadHandlerRaw (bodyRaw);
		request.downloadHandler = new DownloadHandlerBuffer ();
		request.SetRequestHeader ("Content-Type", "application/json");
		request.Send ();
		float elapsedTime = 0.0f;
		bool isError=false;
		// Polls once per frame. elapsedTime adds Time.deltaTime, which is scaled game time, so the
		// timeout counts game seconds: with a timeout of 10 at 60 frames per second, the abort
		// comes after about 600 frames.
		while (!request.isDone){
			elapsedTime+=Time.deltaTime;
			if (elapsedTime>=ClanConfiguare.TimeOut) {
				isError=true;
				// On timeout the request is aborted and freed, and the loop stops with isError set
				// so the error path is taken.
				request.Abort();
				request.Dispose();
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
		// The || short-circuits, so a timed-out request, already disposed, is never asked for
		// isError.
		if (isError || request.isError) {
			TSingleton<GUI_ClanManager>.Instance.NetworkError(isNotify);
		} else {
			if(responseHandle!=null){
				// The callback receives the response body as plain text; parsing it and checking
				// any status is left to the caller.
				responseHandle(request.downloadHandler.text);
			}
		}
		request.Dispose();
	}

	void LogResult(string result){
		ToolDebug.Log(result);
	}
	#region CLANS Network
	/// <summary>
	/// Registers a user for this device: the id comes from SystemInfo, the OS is fixed to android
	/// and the push id is read from OneSignalController.
	/// </summary>
	public	void CreateUser(string name,string icon,System.Action<string> responseHandle){
		RequestTeamUser 	requestUser=new RequestTeamUser();
		requestUser.device_id=SystemInfo.deviceUniqueIdentifier;
		requestUser.device_os="android";
		requestUser.fullname=name;
		requestUser.onesignal_user_id=OneSignalController.onesignal_id;
		requestUser.icon=icon;
		StartCoroutine(PostRequest(serverUrl+"/clans/teamuser/create/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	private string GetVersion(){
	
		// Suffix for feedback text; a model "Model X" and version 1.2 give " (Model X v1.2)".
		return " ("+SystemInfo.deviceModel+" v"+Application.version+")";
	}
	public void GetUser(string user_id,string device_id,System.Action<string> responseHandle){
		RequestGetUser 		requestUser=new RequestGetUser();
		requestUser.teamuser_id=user_id;
		requestUser.device_id=device_id;
		StartCoroutine(PostRequest(serverUrl+"/clans/teamuser/get/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	public void GetListTeam(bool isWorld,string search_key,System.Action<string> responseHandle){
		RequestListTeam 		requestUser=new RequestListTeam();
		// The world flag is sent as an int: true becomes 1, false becomes 0.
		requestUser.is_global=isWorld?1:0;
		requestUser.search_key=search_key;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/list/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	public void JoinTeam(string user_id,string team_id,System.Action<string> responseHandle){
		RequestJoinTeam requestUser=new RequestJoinTeam();
		requestUser.teamuser_id=user_id;
		requestUser.team_id=team_id;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/join/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	public void LeaveTeam(string user_id,string team_id,System.Action<string> responseHandle){
		RequestJoinTeam requestUser=new RequestJoinTeam();
		requestUser.teamuser_id=user_id;
		requestUser.team_id=team_id;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/leave/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	public void CreateTeam(string user_id,string name,int level,string icon,System.Action<string> responseHandle){
		RequestTeam requestUser=new RequestTeam();
		requestUser.teamuser_id=user_id;
		requestUser.team_name=name;
		requestUser.required_level=level;
		requestUser.icon=icon;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/create/", JsonUtility.ToJson (requestUser),responseHandle));
	}

	public void GetListPlayer(bool isWorld,System.Action<string> responseHandle){
		// The player list reuses the team list request with an empty search key.
		GetListTeam(isWorld,string.Empty,responseHandle);
	}
	public void DeleteTeam(string team_id,System.Action<string> responseHandle){
		RequestFromUserID requestUser=new RequestFromUserID();
		requestUser.teamuser_id=team_id;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/delete/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	/// <summary>
	/// Links a Facebook token to the user and uploads the per-level high scores together with this
	/// device's id.
	/// </summary>
	public void ConnectFacebook(string user_id,string fb_token, LevelScoreObject[] level_scores,System.Action<string> responseHandle){
		RequestFacebook requestUser=new RequestFacebook();
		requestUser.teamuser_id=user_id;
		requestUser.fb_token=fb_token;
		requestUser.device_id=SystemInfo.deviceUniqueIdentifier;
		requestUser.highscores= level_scores;
		StartCoroutine(PostRequest(serverUrl+"/clans/facebook/connect/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	/// <summary>
	/// is_global is passed through as an int, unlike GetListTeam, which converts a bool.
	/// </summary>
	public void LB_Players(int is_global,System.Action<string> responseHandle){
		RequestLearderboard learder = new RequestLearderboard ();
		learder.is_global = is_global;
		StartCoroutine(PostRequest (serverUrl+"/clans/leaderboard/topuser/", JsonUtility.ToJson (learder), responseHandle));
	}
	public void LB_Teams(int is_global,System.Action<string> responseHandle){
		RequestLearderboard learder = new RequestLearderboard ();
		learder.is_global = is_global;
		StartCoroutine(PostRequest (serverUrl+"/clans/leaderboard/topteam/", JsonUtility.ToJson (learder), responseHandle));
	}
	public void LB_Friends(string device_id,string user_id,System.Action<string> responseHandle){
		RequestGetUser getFriends= new RequestGetUser();
		getFriends.device_id=device_id;
		getFriends.teamuser_id=user_id;
		StartCoroutine(PostRequest (serverUrl+"/clans/leaderboard/myfriends/", JsonUtility.ToJson (getFriends), responseHandle));	
	}
	public void Ask_Gift(string user_id,System.Action<string> responseHandle){
		RequestFromUserID requestUser=new RequestFromUserID();
		requestUser.teamuser_id=user_id;
		StartCoroutine(PostRequest(serverUrl+"/clans/activity/ask_gift/", JsonUtility.ToJson (requestUser),responseHandle));
	}

	public void ListTeamGift(string user_id,System.Action<string> responseHandle){
		RequestFromUserID request= new RequestFromUserID();
		request.teamuser_id=user_id;
		StartCoroutine(PostRequest (serverUrl+"/clans/activity/my_team_gift_list/", JsonUtility.ToJson (request), responseHandle));	
	}
	public void HelpGift(string user_id,string gift_id,System.Action<string> responseHandle){
		RequestHelp request= new RequestHelp();
		request.teamuser_id=user_id;
		request.gift_request_id=gift_id;
		StartCoroutine(PostRequest (serverUrl+"/clans/activity/help_gift/", JsonUtility.ToJson (request), responseHandle));	
	}
	public void ListYourGifts(string user_id,System.Action<string> responseHandle){
		RequestFromUserID request= new RequestFromUserID();
		request.teamuser_id=user_id;
		StartCoroutine(PostRequest (serverUrl+"/clans/activity/my_help_gift_list/", JsonUtility.ToJson (request), responseHandle));	
	}
	/// <summary>
	/// Marks a gift as received, naming the requesting user, the gift request and the helper.
	/// </summary>
	public void ReceiveGift(string user_id,string gift_id,string helper_id,System.Action<string> responseHandle){
		RequestReceive request= new RequestReceive();
		request.teamuser_id=user_id;
		request.gift_request_id=gift_id;
		request.help_user_id=helper_id;
		StartCoroutine(PostRequest (serverUrl+"/clans/activity/mark_received_gift/", JsonUtility.ToJson (request), responseHandle));	
	}
	/// <summary>
	/// Sends the same device id, OS and push id fields as CreateUser, alongside the user id.
	/// </summary>
	public void LogOutFacebook(string user_id,System.Action<string> responseHandle){
		RequestLogOut request= new RequestLogOut();
		request.teamuser_id=user_id;
		request.device_id=SystemInfo.deviceUniqueIdentifier;
		request.device_os="android";
		request.onesignal_user_id=OneSignalController.onesignal_id;
		StartCoroutine(PostRequest (serverUrl+"/clans/facebook/logout/", JsonUtility.ToJson (request),responseHandle));
	}
	public void SyncData(string user_id,string fb_token, LevelScoreObject[] level_scores,System.Action<string> responseHandle){
		RequestFacebook sync= new RequestFacebook();
		sync.teamuser_id=user_id;
		sync.fb_token=fb_token;
		sync.device_id=SystemInfo.deviceUniqueIdentifier;
		sync.highscores= level_scores;
		// Same body as ConnectFacebook but a different path, and isNotify is false.
		StartCoroutine(PostRequest (serverUrl+"/clans/user/sync/", JsonUtility.ToJson (sync), responseHandle,false));	
	}
	public void GetTeamMembers(string user_id,System.Action<string> responseHandle){
		RequestFromUserID 		requestUser=new RequestFromUserID();
		requestUser.teamuser_id=user_id;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/members/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	public void GetFriendsInvite(string user_id,System.Action<string> responseHandle){
		RequestGetUser getFriends= new RequestGetUser();
		getFriends.teamuser_id=user_id;
		getFriends.device_id=SystemInfo.deviceUniqueIdentifier;
		StartCoroutine(PostRequest (serverUrl+"/clans/facebook/invite_list/", JsonUtility.ToJson (getFriends), responseHandle));	
	}
	public void GetFriendsByLevel(string user_id,int level,System.Action<string> responseHandle){
		RequestFriendLevel getFriends= new RequestFriendLevel();
		getFriends.teamuser_id=user_id;
		getFriends.device_id=SystemInfo.deviceUniqueIdentifier;
		getFriends.level_id=level;
		StartCoroutine(PostRequest (serverUrl+"/clans/highscore/level_friends/", JsonUtility.ToJson (getFriends), responseHandle));	
	}
	/// <summary>
	/// Feedback takes no callback; the server's reply is only logged through LogResult.
	/// </summary>
	public void SendFeedback(string email,string content){
		RequestFeedback request= new RequestFeedback();
		request.device_id=SystemInfo.deviceUniqueIdentifier;
		request.email=email;
		request.content=content+GetVersion();
		StartCoroutine(PostRequest (serverUrl+"/users/feedback/", JsonUtility.ToJson (request),LogResult));	
	}
	#endregion

	#region Robot CLANS Network
	/// <summary>
	/// Robot users use the same create endpoint as real users. The device id is supplied by the
	/// caller, the push id is empty, and country code and name are added.
	/// </summary>
	public void CreateRobotUser(string name,string icon,string device_id,string country_code,string country_name,System.Action<string> responseHandle){
		RequestCreateRobot	requestUser=new RequestCreateRobot();
		requestUser.device_id=device_id;
		requestUser.device_os="android";
		requestUser.fullname=name;
		requestUser.onesignal_user_id="";
		requestUser.icon=icon;
		requestUser.country_code=country_code;
		requestUser.country_name=country_name;
		StartCoroutine(PostRequest(serverUrl+"/clans/teamuser/create/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	/// <summary>
	/// Sets the helped count and max level for an existing user id.
	/// </summary>
	public void UpdateRobotUser(string user_id,int help,int max_level,System.Action<string> responseHandle){
		RequestUpdateRobotUser requestUser=new RequestUpdateRobotUser();
		requestUser.teamuser_id = user_id;
		requestUser.helped = help;
		requestUser.max_level = max_level;
		StartCoroutine(PostRequest(serverUrl+"/clans/teamuser/update/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	/// <summary>
	/// Same endpoint as CreateTeam, with country code and name added.
	/// </summary>
	public void CreateRobotTeam(string user_id,string name,int level,string icon,string country_code,string country_name,System.Action<string> responseHandle){
		RequestRobotTeam requestUser=new RequestRobotTeam();
		requestUser.teamuser_id=user_id;
		requestUser.team_name=name;
		requestUser.required_level=level;
		requestUser.icon=icon;
		requestUser.country_code=country_code;
		requestUser.country_name=country_name;
		StartCoroutine(PostRequest(serverUrl+"/clans/team/create/", JsonUtility.ToJson (requestUser),responseHandle));
	}
	#endregion
	#region Analytic
	/// <summary>
	/// Reports device details and the advertising id held by GameManager; isNotify is false and the
	/// reply is only logged.
	/// </summary>
	public void InitAnalytic(){
		AnalyticInit analytic = new AnalyticInit ();
		analytic.device_id = SystemInfo.deviceUniqueIdentifier;
		analytic.device_model = SystemInfo.deviceModel;
		analytic.device_name = SystemInfo.deviceName;
		analytic.ads_id = TSingleton<GameManager>.Instance.advertisingId;
		analytic.device_os = "android";
		analytic.device_os_version = SystemInfo.operatingSystem;
		StartCoroutine(PostRequest(serverUrl+"/detect/analytics/", JsonUtility.ToJson (analytic),LogResult,false));
	}
	public void SendAnalytic(string name,int value){
		AnalyticEvent analytic = new AnalyticEvent ();
		analytic.device_id = SystemInfo.deviceUniqueIdentifier;
		analytic.event_name = name;
		analytic.event_value = value;
		// This overload sends an empty parameter array; the other overload sends the caller's
		// array as given.
		analytic.event_params = new AnalyticParam[0];
		StartCoroutine(PostRequest(serverUrl+"/detect/event/", JsonUtility.ToJson (analytic),LogResult,false));		
	}
	public void SendAnalytic(string name,AnalyticParam[] event_params,int value){
		AnalyticEvent analytic = new AnalyticEvent ();
		analytic.device_id = SystemInfo.deviceUniqueIdentifier;
		analytic.event_name = name;
		analytic.event_value = value;
		analytic.event_params = event_params;
		StartCoroutine(PostRequest(serverUrl+"/detect/event/", JsonUtility.ToJson (analytic),LogResult,false));		
	}

	#endregion
}
