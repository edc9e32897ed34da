/*
 * Builds a set of robot clan users and teams on the server and stores them in a JSON resource.
 * Start loads the stored RobotJson. The create, update, team and join steps each send one
 * NetworkManager request per item and raise countUser, and each response callback lowers it and
 * records the result in robotData. When countUser drops to zero after a response, SaveAsset writes
 * robotData back to disk. Teams need stored users, and joins need teams filled in from create
 * replies, so the steps must run in that order, each after the previous one has saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class RobotClans : MonoBehaviour {

	/// <summary>
	/// Appended to Application.dataPath; LoadAsset reads the same file back by the name Robots
	/// through Resources.
	/// </summary>
	private const string SavePath="/Resources/Robots.json";
	private const string Prefix_Device_Id="robotid";
	private const string Version="v1.0";
	public CountryData countryData;
	public string[] robot_Names;
	public Sprite[] avatars;
	int[] 		required_levels=new int[]{10,20,30,40,50,60,70};
	[System.Serializable]
	public class RobotJson{
		public List <TeamUserObject> 	team_users;
		public List <TeamObject> 		team_infos;
		public RobotJson() {
			team_users=new List <TeamUserObject>();
			team_infos=new List <TeamObject>();
		}
	}

	public RobotJson 		robotData;
	/// <summary>
	/// Counts requests still waiting for a reply, and also numbers new robot device ids. For
	/// example, three names raise it to 3 and give ids robotid001v1.0 to robotid003v1.0; the third
	/// reply brings it back to 0 and saves.
	/// </summary>
	int countUser=0;
	void Start () {
		LoadAsset ();
	}
	private void CreateRandomRobotUser(){
		for (int i=0;i<robot_Names.Length;i++) {
			countUser++;
			CreateUser (robot_Names[i]);
		}
	}
	private void UpdateRandomRobotUser(){
		for (int i = 0; i < robotData.team_users.Count; i++) {
			countUser++;
			TeamUserObject user = robotData.team_users [i];
			user.helped = Random.Range (10, 30);
			user.max_level = Random.Range (50, 200);
			UpdateRobotUser (user.id,user.helped,user.max_level);
		}
	}

	private void CreateRobotRandomTeam(){
		robotData.team_infos = new List<TeamObject> ();
		for (int i = 0; i < robotData.team_users.Count; i++) {
			TeamUserObject user = robotData.team_users [i];
			// A placeholder team holding only the country is added before the request, so later
			// users from the same country are skipped; the reply replaces it in UpdateTeamInfo by
			// matching the country.
			TeamObject team = GetTeamCountry (user.country);
			if (team == null) {
				countUser++;
				TeamObject newTeam = new TeamObject ();
				newTeam.country = user.country;
				robotData.team_infos.Add (newTeam);
				CreateTeam (user);
			}
		}
	}
	private void JoinRobotRandomTeam(){
		for (int i = 0; i < robotData.team_users.Count; i++) {
			TeamUserObject user = robotData.team_users [i];
			TeamObject team = GetTeamCountry (user.country);
			// The owner of each country's team is skipped; team.id and team_owner come from the
			// create reply stored by UpdateTeamInfo.
			if (team != null && !user.id.Equals(team.team_owner.id)) {
				countUser++;
				JoinTeam (user.id,team.id);
			}
		}
	}
	private void UpdateRobotUser(string id,int help,int level){
		TSingleton<NetworkManager>.Instance.UpdateRobotUser (id, help, level, ResponeUpdateRobotUser);
	}

	private void CreateTeam(TeamUserObject user){ 
		CountryCode cc =GetCountryCode (user.country);
		// The team is named after the country, requires level 10 and uses the name of the
		// country's icon sprite.
		TSingleton<NetworkManager>.Instance.CreateRobotTeam (user.id, user.country, 10, cc.icon.name, cc.code, user.country, ResponeCreateRobotTeam);
	}
	private void JoinTeam(string user_id,string team_id){
		TSingleton<NetworkManager>.Instance.JoinTeam (user_id,team_id,ResponeCreateRobotTeam);
	}
	private void CreateUser(string name){
		// Each robot gets a random country and avatar; D3 pads the counter to three digits.
		CountryCode cc = countryData.countries [Random.Range(0,countryData.countries.Length)];
		TSingleton<NetworkManager>.Instance.CreateRobotUser(name,avatars [Random.Range (0, avatars.Length)].name,
			Prefix_Device_Id + countUser.ToString("D3")+Version,cc.code,cc.name, ResponeRobotUser);
	}

	private void ResponeRobotUser(string result) {	
		ResponeTeamUser respone = JsonUtility.FromJson<ResponeTeamUser> (result);
		countUser--;
		if(respone.status==ClanConfiguare.Status_Success){
			robotData.team_users.Add (respone.teamuser);
			Debug.Log (countUser);
		}else{
			Debug.Log ("FAIL Robot Create User");	
		}
		if (countUser <= 0) {
			SaveAsset ();
		}
	}
	private void ResponeUpdateRobotUser(string result) {	
		ResponseJson respone = JsonUtility.FromJson<ResponseJson> (result);
		countUser--;
		if(respone.status==ClanConfiguare.Status_Success){
			Debug.Log (countUser);
		}else{
			Debug.Log ("FAIL Robot Update User");	
		}
		if (countUser <= 0) {
			SaveAsset ();
		}
	}
	/// <summary>
	/// Also handles join replies.
	/// </summary>
	private void ResponeCreateRobotTeam(string result) {
		countUser--;
		Debug.Log (countUser);
		ResponeTeam respone = JsonUtility.FromJson<ResponeTeam> (result);
		if(respone.status==ClanConfiguare.Status_Success){
			UpdateTeamInfo(respone.team_info);
		}else{
			Debug.Log ("FAIL Robot Create Team");	
		}
		if (countUser <= 0) {
			SaveAsset ();
		}
	}
	private void UpdateTeamInfo(TeamObject team){
		for (int i = 0; i < robotData.team_infos.Count; i++) {
			if(team.country.Equals(robotData.team_infos[i].country)){
				robotData.team_infos[i]=team;
				break;
			}
		}
	}

	private TeamObject GetTeamCountry(string country){
		for (int i = 0; i < robotData.team_infos.Count; i++) {
			if(country.Equals(robotData.team_infos[i].country)){
				return robotData.team_infos[i];
			}
		}
		return null;
	}
	private CountryCode GetCountryCode(string name){
		for (int i = 0; i < countryData.countries.Length; i++) {
			if(name.Equals(countryData.countries[i].name)){
				return countryData.countries[i];
			}
		}
		// When no name matches, it falls back to the entry at index 1.
		return countryData.countries[1];
	}
	private void LoadAsset(){
		TextAsset json=(TextAsset)Resources.Load("Robots");
		// A missing or empty resource starts an empty data set.
		if (null == json || string.Empty.Equals(json.text)) {
			robotData=new RobotJson();
		} else {
			robotData=JsonUtility.FromJson<RobotJson>(json.text);
		}
	}
	private void SaveAsset(){
		string jsonString = JsonUtility.ToJson(robotData);
		// FileMode.Create overwrites any existing file.
		using (FileStream fs = new FileStream(Application.dataPath + SavePath, FileMode.Create))
		{
			using (StreamWriter writer = new StreamWriter(fs))
			{
				writer.Write(jsonString);
			}
		}	
	}
}
