/*
 * Wraps a singleton game-services plugin so the rest of the game sees connect and disconnect as C#
 * events, plus a few leaderboard and achievement calls. Start subscribes to the plugin's
 * connection events and logs in again if the last session ended connected. The hook methods then
 * raise onConnect or onDisconnect and record the outcome in PlayerPrefs for the next start. Score
 * reads and writes follow one platform rule: on Android the board holds played time in
 * thousandths, and on other platforms in whole seconds.
 */
using UnityEngine;

public class EDGameServicesManager : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key that holds 1 after a connect and 0 after a disconnect; a missing key reads
	/// as 0, so a fresh install does not auto-login.
	/// </summary>
	string PP_KEY_AUTOLOGIN = "gameservices.autlogin";

	public event EDGSMEventHandler onConnect;
	public event EDGSMEventHandler onDisconnect;

	public void OnConnect(EDGSMEvent e) {
		if (onConnect != null) {
			onConnect(this, e);
		}
	}

	public void OnDisconnect(EDGSMEvent e) {
		if (onDisconnect != null) {
			onDisconnect(this, e);
		}
	}

	void Start() {

		SA_Singleton<UM_GameServiceManager>.instance.addEventListener("player_connected", new DataEventHandlerFunction(Hook_HandleConnect));
		SA_Singleton<UM_GameServiceManager>.instance.addEventListener("player_disconnected", new DataEventHandlerFunction(Hook_HandleDisconnect));

		//if ended open autoLogin
		if(PlayerPrefs.GetInt(PP_KEY_AUTOLOGIN) == 1) { 
			Debug.Log("Game Services Manager: AUTO LOGIN NORMAL");
			Login();
		}
	}

	public void Hook_HandleDisconnect(CEvent e) {
		Debug.Log("Game Services Manager: player Disconnected");
		OnDisconnect(new EDGSMEvent() { manager = this });
		PlayerPrefs.SetInt(PP_KEY_AUTOLOGIN, 0);
	}

	public void Hook_HandleConnect(CEvent e) {
		Debug.Log("Game Services Manager: player Connected");
		OnConnect(new EDGSMEvent() { manager = this });
		// Storing 1 here is what makes Start call Login on the next launch.
		PlayerPrefs.SetInt(PP_KEY_AUTOLOGIN, 1);
	}

	public void Login() {
		Debug.Log("Game Services Manager: logging in");
		SA_Singleton<UM_GameServiceManager>.instance.Connect();

		// If the plugin reports connected as soon as Connect returns, subscribers are told at
		// once; the player_connected hook can also raise onConnect, so handlers may run more than
		// once per login.
		if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED) { 
			OnConnect(new EDGSMEvent() { manager = this });
		}
	}

	public void Logout() {
		Debug.Log("Game Services Manager: logging out");
		SA_Singleton<UM_GameServiceManager>.instance.Diconnect();

		if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.DISCONNECTED) { 
			OnDisconnect(new EDGSMEvent() { manager = this });
		}
	}

	public bool IsConnected() {
		return SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED;
	}

	public bool IsConnecting() {
		return SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTING;
	}

	public void ShowLeaderBoards() {
		SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardsUI();
	}

	public void ShowLeaderBoard(string boardId) {
		SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI(boardId);
	}

	public void ShowAchievements() {
		SA_Singleton<UM_GameServiceManager>.instance.ShowAchivmentsUI();
	}

	/// <summary>
	/// Returns 0 when not connected. On Android the integer division by 1000 undoes the scaling in
	/// SetScore, so a stored 45500 reads back as 45.
	/// </summary>
	public long GetScore(string boardId){
		if(IsConnected()){
			if(Application.platform == RuntimePlatform.Android) {
				return SA_Singleton<UM_GameServiceManager>.instance.GetCurrentPlayerScore(boardId)/1000;
			}else{
				return SA_Singleton<UM_GameServiceManager>.instance.GetCurrentPlayerScore(boardId);
			}
		}
		return 0;
	}

	public long GetRank(string boardId) {
		if(IsConnected()){
			
			return SA_Singleton<UM_GameServiceManager>.instance.GetCurrentPlayerRank(boardId);
			
		}
		return 0;
	}
	
	
	public void SetScore(EDGame Game, bool reoccuring = false){
		if(IsConnected()){
			// A one-off submission is made once per game, guarded by scoreSubmitted; reoccuring
			// submissions skip that guard.
			if(reoccuring || !Game.scoreSubmitted){
				if(Application.platform == RuntimePlatform.Android) {
					// Example: 45.5 s played submits 45500 on Android and 45 elsewhere, because
					// the cast truncates the fraction.
					SetScore(EDResolve.GetLeaderBoardId(Game.gameMode, Game.gameDifficulty), (long)(Game.GetPlayedTime()*1000f));
				}else{

					//MAIN IN SECONDS
					SetScore(EDResolve.GetLeaderBoardId(Game.gameMode, Game.gameDifficulty), (long)Game.GetPlayedTime());

				}

				// After a reoccuring submission the flag is left false, so a later one-off
				// submission for the same game still goes through.
				Game.scoreSubmitted = !reoccuring;
			}
		}
			
	}
	
	public void SetScore(string boardId, long score){
		Debug.Log("Submitting score "+boardId+" "+score);
		SA_Singleton<UM_GameServiceManager>.instance.SubmitScore(boardId, score);
	}
}
