/*
 * Writes the finished game's totals into the end-of-game labels. The game reference is cached in
 * Init, which runs in Start, so SetStats must be called only after this panel has started; each
 * call reads the game's current counters again.
 */
using UnityEngine;

public class EDUIGameStatsPanel : WombatElement {
	private WombatLabel labelTimePlayed;
	private WombatLabel labelGold;
	private WombatLabel labelHeroesKilled;
	private WombatLabel labelCreaturesHired;
	private WombatLabel labelBossesHired;
	private WombatLabel labelFloorsBuilt;
	private WombatLabel labelTownDestroyed;
	private WombatLabel labelScore;
	
	private EDGame Game;

	public EDUIGameStatsPanel() : base() {
		
	}
	
	void Start(){
		Init();
	}
	
	void Awake(){
		Setup();
	}
	
	public void Setup(){
		base.Setup();
		
		labelTimePlayed = FindChild<WombatLabel>("label-time-played-value");
		labelGold = FindChild<WombatLabel>("label-gold-value");
		labelHeroesKilled = FindChild<WombatLabel>("label-heroes-killed-value");
		labelCreaturesHired = FindChild<WombatLabel>("label-creatures-hired-value");
		labelBossesHired = FindChild<WombatLabel>("label-bosses-hired-value");
		labelFloorsBuilt = FindChild<WombatLabel>("label-floors-built-value");
		labelTownDestroyed = FindChild<WombatLabel>("label-town-destroyed-value");
		
		labelScore = FindChild<WombatLabel>("label-score-value");
	}
	
	public void Init(){
		base.Init ();
		
		// Cached once here; SetStats depends on it being set.
		Game = (EDGame)manager.Game;
	}
	
	public void SetStats(){
		// Play time is formatted by EDTools.FormatPlayTime, not shown raw.
		labelTimePlayed.SetText(EDTools.FormatPlayTime(Game.GetPlayedTime()));
		labelGold.SetText(Game.statGold);
		labelHeroesKilled.SetText(Game.statHeroesKilled);
		labelCreaturesHired.SetText(Game.statCreaturesHired);
		labelBossesHired.SetText(Game.statBossesHired);
		labelFloorsBuilt.SetText(Game.statFloorsBuilt);
		// The only non-numeric stat; it shows "Yes" or "No".
		labelTownDestroyed.SetText(Game.statTownDestroyed ? "Yes" : "No");
		labelScore.SetText(Game.GetScore());
	}
}
