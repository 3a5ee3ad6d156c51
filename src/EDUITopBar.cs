/*
 * Drives the in-game top bar: score and time labels, and buttons that pause or resume, mute or
 * unmute, switch between normal and double speed, and request the menu. Clicks only change game
 * state. The button sprites are updated in the handlers for the game's pause, mute and speed
 * events, so the bar also follows changes made elsewhere. Setup caches the child widgets, and Init
 * subscribes to both the game events and the button events.
 */
using UnityEngine;
using Vexe;

public class EDUITopBar : WombatElement
{
	public Sprite buttonStatePaused;
	public Sprite buttonStatePlaying;
	
	public Sprite buttonStateSoundOn;
	public Sprite buttonStateSoundOff;

	public Sprite buttonStateFastSpeed;
	public Sprite buttonStateNormalSpeed;
	
	public event WombatElementEventHandler onRequestMenu;

	private WombatLabel labelScore;
	private WombatLabel labelTime;
	
	private WombatButton buttonSound;
	private WombatButton buttonMenu;
	private WombatButton buttonPlay;
	private WombatButton buttonSpeed;
	
	private EDGame Game;
	
	void Start()
	{
		Init();
	}

	void Awake()
	{
		Setup();
	}
	
	void Update()
	{

	}

	public void OnRequestMenu(WombatElementEvent e)
	{
		if(this.onRequestMenu != null) this.onRequestMenu(this, e);
	}
	
	public void Init()
	{
		base.Init();
		
		Game = (EDGame) manager.Game;
		Game.onPauseChange += Hook_PauseChange;
		Game.onMuteChange  += Hook_MuteChange;
		Game.onSpeedChange += Hook_SpeedChange;
		
		this.buttonPlay.onClick += Hook_PlayClick;
		this.buttonSound.onClick += Hook_SoundClick;
		this.buttonMenu.onClick  += Hook_MenuClick;
		this.buttonSpeed.onClick += Hook_SpeedClick;
	}

	public void Setup()
	{
		base.Setup();
		
		this.labelScore = this.FindChild<WombatLabel>("label-score");
		this.labelTime  = this.FindChild<WombatLabel>("label-time");
		
		this.buttonSound = this.FindChild<WombatButton>("button-sound");
		this.buttonMenu  = this.FindChild<WombatButton>("button-menu");
		this.buttonPlay  = this.FindChild<WombatButton>("button-play");
		this.buttonSpeed = this.FindChild<WombatButton>("button-speed");
		
		this.Game = (EDGame) manager.Game;
	}

	public void UpdateTime(float t)
	{
		this.labelTime.SetText(EDTools.FormatPlayTime(t));
	}

	public void UpdateScore(int n)
	{
		this.labelScore.SetText(n.ToString());
	}
	
	public void Hook_PauseChange(object sender, EDGameEvent e)
	{
		// The button shows the playing sprite while paused and the paused sprite while running.
		this.buttonPlay.SetNewState(this.Game.Paused() ? buttonStatePlaying : buttonStatePaused);
	}
	
	public void Hook_PlayClick(object sender, WombatInputEvent e)
	{
		// Play, menu and speed clicks are ignored while a major overlay is open; sound clicks are
		// not.
		if(this.Game.GameUI.IsMajorOverlayOpen()) return;
		
		if(this.Game.Paused())
		{
			Game.Resume(true);
		}
		else
		{
			Game.Pause(0f, true);
		}
	}
		
	public void Hook_MuteChange(object sender, EDGameEvent e)
	{
		this.buttonSound.SetNewState(this.Game.Muted() ? buttonStateSoundOff : buttonStateSoundOn);
	}
		
	public void Hook_SoundClick(object sender, WombatInputEvent e)
	{
		if(this.Game.Muted())
		{
			this.Game.Unmute();
		}
		else
		{
			this.Game.Mute();
		}
	}

	public void Hook_MenuClick(object sender, WombatInputEvent e)
	{
		if(this.Game.GameUI.IsMajorOverlayOpen()) return;
		
		this.OnRequestMenu(new WombatElementEvent(this));
	}
	
	public void Hook_SpeedClick(object sender, WombatInputEvent e)
	{
		if(this.Game.GameUI.IsMajorOverlayOpen()) return;
		
		if(this.Game.IsNormalSpeed())
		{
			this.Game.SetSpeed(ED_GAME_SPEED.Double, true);
		}
		else
		{
			this.Game.SetSpeed(ED_GAME_SPEED.Normal, true);
		}
	}
	
	
	public void Hook_SpeedChange(object sender, EDGameEvent e)
	{
		this.buttonSpeed.SetNewState(this.Game.IsNormalSpeed() ? buttonStateNormalSpeed : buttonStateFastSpeed);
	}
}
