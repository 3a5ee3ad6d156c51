/*
 * Drives the end-of-game screen. Set fills the stats panel, swaps in a victory or loss cut scene
 * and caption, plays the matching clip and shows either the submit-score button or the submitted
 * label depending on the score service connection. Submitting while offline subscribes
 * Hook_GMSConnect and starts a login; that hook sends the score and unsubscribes itself. The
 * view's own audio source starts silent and disabled, and from Set onward Update fades it in.
 */
using System;
using UnityEngine;

public class EDUIGameOverView : WombatElement {
	public GameObject cutSceneVictoryPrefab;
	public GameObject cutSceneLossPrefab;
	
	public AudioClip audioVictory;
	public AudioClip audioDefeat;
	
	private WombatSlideOut captionVictory;
	private WombatSlideOut captionGameOver;
	private EDUIGameStatsPanel gameStats;
	private WombatButton buttonQuit;
	private WombatButton buttonPlayAgain;
	private WombatButton buttonSubmitScore;
	private WombatLabel labelSubmitted;
	
	private EDCutSceneBase cutScene = null;
	private EffectShake shake;
	private AudioSource audioSource;
	
	public EDUIGameOverView() : base() {
		
	}
	
	void Awake(){
		Setup();
	}
	
	void Start(){
		Init();
	}
	
	public void Init(){
		base.Init();
	}
	
	/// <summary>
	/// Fades in by 0.1 per second once Set enables the source, reaching 0.5 about five seconds
	/// after starting from 0.
	/// </summary>
	void Update(){
		if(audioSource != null && audioSource.enabled && audioSource.volume < 0.5f){
			audioSource.volume += (Time.deltaTime * 0.1f);
		}
	}
	
	public void Setup(){
		base.Setup();
		
		captionVictory = FindChild<WombatSlideOut>("caption-victory");
		captionGameOver = FindChild<WombatSlideOut>("caption-game-over");
		gameStats = FindChild<EDUIGameStatsPanel>("game-stats");
		
		buttonQuit = FindChild<WombatButton>("button-quit");
		buttonPlayAgain = FindChild<WombatButton>("button-play-again");
		buttonSubmitScore = FindChild<WombatButton>("button-submit");
		labelSubmitted = FindChild<WombatLabel>("label-submitted");
		
		shake = GetComponent<EffectShake>();
		audioSource = GetComponent<AudioSource>();
		
		// Each caption plays a motion sound before it shows, then shakes the view and plays the
		// open sound once shown.
		captionVictory.onShow += delegate(System.Object sender, WombatElementEvent e) {
			shake.ShakeFor(0.5f, 0.99f);
			manager.AudioOpen();
		};
		
		captionVictory.beforeShow += delegate(System.Object sender, WombatElementEvent e) {
			manager.AudioMotion();
		};
		
		captionGameOver.onShow += delegate(System.Object sender, WombatElementEvent e) {
			shake.ShakeFor(0.5f, 0.99f);
			manager.AudioOpen();
		};
		
		captionGameOver.beforeShow += delegate(System.Object sender, WombatElementEvent e) {
			manager.AudioMotion();
		};
		
		buttonQuit.onClick += delegate(System.Object sender, WombatInputEvent e) {
			EDTools.LoadSceneWithLoadingScreen("menu");
		};
		
		buttonPlayAgain.onClick += delegate(System.Object sender, WombatInputEvent e) {
			// A new game starts with the current game's difficulty and mode.
			EDGame G = (EDGame)manager.Game;
			
			EDTools.InitNewGame(G.gameDifficulty, G.gameMode);
		};
		
		buttonSubmitScore.onClick += delegate(System.Object sender, WombatInputEvent e) {
			EDGame G = (EDGame)manager.Game;
			
			if(G.GetGMSManager().IsConnected()){
				G.GetGMSManager().SetScore(G);
				
				buttonSubmitScore.Close();
				labelSubmitted.Show();
			} else {
				// Hook_GMSConnect sends the score once the login connects; the button is hidden
				// now so it cannot be pressed again meanwhile.
				G.GetGMSManager().onConnect += Hook_GMSConnect;
				G.GetGMSManager().Login();
				
				buttonSubmitScore.Close();
			}
		};
		
		// Kept silent here so only Set starts the fade-in.
		audioSource.enabled = false;
		audioSource.volume = 0.0f;
	}
	
	public void Hook_GMSConnect(object sender, EDGSMEvent e){
		EDGame G = (EDGame)manager.Game;
		
		e.manager.SetScore(G);
		// Unsubscribes so a later connect does not submit the score again.
		e.manager.onConnect -= Hook_GMSConnect;
		
		labelSubmitted.Show();
	}
	
	public void Set(bool victory){
		EDGame G = (EDGame)manager.Game;
		
		gameStats.SetStats();
		
		// Calling Set again replaces the previous cut scene.
		if(cutScene != null){
			Destroy(cutScene.gameObject);
		}
		
		if(victory){
			cutScene = ((GameObject)Instantiate(cutSceneVictoryPrefab)).GetComponent<EDCutSceneVictory>();
			captionGameOver.Close();
			captionVictory.Show();
			
			if(audioVictory != null){
				manager.audio.PlayOneShot(audioVictory);
			}
		} else {
			cutScene = ((GameObject)Instantiate(cutSceneLossPrefab)).GetComponent<EDCutSceneLoss>();
			captionGameOver.Show();
			captionVictory.Close();
			
			if(audioDefeat != null){
				manager.audio.PlayOneShot(audioDefeat);
			}
		}
		
		if(!G.GetGMSManager().IsConnected()){
			buttonSubmitScore.Show();
			labelSubmitted.Close();
		} else {
			buttonSubmitScore.Close();
			labelSubmitted.Show();
		}
		
		cutScene.transform.parent = transform;
		// Places the cut scene so its collider's height hangs down from the top edge, e.g. top 5
		// and height 3 give y 2, with z just below the view's z.
		cutScene.transform.position = new Vector3(0, manager.top - cutScene.collider2D.bounds.size.y, transform.position.z - 0.01f);
		
		audioSource.enabled = true;
	}
}
