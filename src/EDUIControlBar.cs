/*
 * Runs the in-game control bar: it caches its labels, gauges, hero indicators and buttons in Setup
 * (Awake), then in Init (Start) wires four spell slots with unlock levels and hooks the hire-boss
 * and spellbook buttons. Game code pushes stats in through the UpdateStat methods and queries
 * slots and indicators through the getters. The hire-boss button follows a pending boss spawn:
 * ToggleHireBossButton stores it and Update hides the button again once it stops being valid.
 * Notifications are passed on to the child notify element.
 */
using System;
using wom.animated;
using UnityEngine;

using Object = UnityEngine.Object;

public class EDUIControlBar : WombatElement {
	private EDUISpellCastButton[] buttonsSpellCasting = null;
	private WombatButton buttonHireBoss = null;
	private WombatButton buttonSpellbook = null;
	
	private WombatLabel labelGold;
	private WombatLabel labelCrystals;
	private WombatLabel labelMana;
	private WombatLabel labelLevel;
	
	private WombatGauge gaugeMana;
	private WombatGauge gaugeHealth;
	private WombatGauge gaugeTownHealth;
	private WombatGauge gaugeExp;
	
	private EDUINotify notify;
	private EDUIHeroIndicatorButton heroIndicator0;
	private EDUIHeroIndicatorButton heroIndicator1;
	private EDUIHeroIndicatorButton heroIndicator2;
	private WombatLabel labelNotification;
	
	/// <summary>
	/// Pending spawn that the hire-boss button opens; it is cleared in UpdateHireBossButton once it
	/// is no longer valid.
	/// </summary>
	private EDBossSpawnPending PendingBossSpawn = null;
	
	/// <summary>
	/// Player level needed for each spell slot, by slot index; it must match the thresholds in
	/// UpdateStatLevel.
	/// </summary>
	private int[] lockLevels = null;
	
	private float notificationUpdate = 0f;
	private float notificationUntil = 0f;
	
	public EDUIControlBar() : base() {
		
	}
	
	/// <summary>
	/// Unity runs Awake before Start, so Setup has already built the slot array and lockLevels that
	/// Init fills and reads.
	/// </summary>
	void Start(){
		Init();
	}
	
	void Awake(){
		Setup();
	}
	
	void Update(){
		UpdateHireBossButton();
	}
	
	public void Setup(){
		base.Setup ();
		labelGold = FindChild<WombatLabel>("label-gold");
		labelCrystals = FindChild<WombatLabel>("label-crystals");
		labelMana = FindChild<WombatLabel>("label-mana");
		labelLevel = FindChild<WombatLabel>("label-level");
		labelNotification = FindChild<WombatLabel>("label-notification");
		
		gaugeHealth = FindChild<WombatGauge>("gauge-health");
		gaugeMana = FindChild<WombatGauge>("gauge-mana");
		gaugeTownHealth = FindChild<WombatGauge>("gauge-town-health");
		gaugeExp = FindChild<WombatGauge>("gauge-exp");
		
		heroIndicator0 = FindChild<EDUIHeroIndicatorButton>("hero-indicator-0");
		heroIndicator1 = FindChild<EDUIHeroIndicatorButton>("hero-indicator-1");
		heroIndicator2 = FindChild<EDUIHeroIndicatorButton>("hero-indicator-2");
		
		buttonHireBoss = FindChild<WombatButton>("button-hire-boss");
		
		buttonHireBoss.gameObject.SetActive(false);
		buttonsSpellCasting = new EDUISpellCastButton[4];
		
		notify = FindChild<EDUINotify>("notify");
		
		buttonSpellbook = FindChild<WombatButton>("button-spellbook");
		
		// Set here and not in Init because Init reads it while locking each slot.
		lockLevels = new int[]{2, 4, 8, 10};
	}
	
	public void Init(){
		base.Init();
		
		int n = 0;
		for(n = 0; n < 4; n++){
			buttonsSpellCasting[n] = FindChild<EDUISpellCastButton>("spell-slot-" + n);
			buttonsSpellCasting[n].Lock(lockLevels[n]);
		}
		
		// Passes slots 1 to 3 to slot 0's Group call.
		buttonsSpellCasting[0].Group(new EDUISlotButton[]{buttonsSpellCasting[1], buttonsSpellCasting[2], buttonsSpellCasting[3]});
		
		buttonHireBoss.onClick += Hook_HireBossClick;
		buttonSpellbook.onClick += Hook_SpellBookClick;
		
		// Starts the bar with no pending boss and the hire-boss button hidden.
		ToggleHireBossButton(null);
		
		labelNotification.Close();
	}
	
	/// <summary>
	/// Polled every frame from Update: a spawn that was valid when offered can expire, and this
	/// hides the button without the caller having to withdraw it.
	/// </summary>
	public void UpdateHireBossButton(){
		if(PendingBossSpawn != null && !PendingBossSpawn.Valid()){
			PendingBossSpawn = null;
			ToggleHireBossButton(null);
		}
	}
	
	/// <summary>
	/// True while a spawn is stored, even an invalid one, until the next Update clears it.
	/// </summary>
	public bool HireBossReady(){
		return PendingBossSpawn != null;
	}
	
	public void UpdateStatGold(int n){
		labelGold.SetText(n.ToString());
	}
	
	public void UpdateStatCrystals(int n){
		labelCrystals.SetText(n.ToString());
	}
	
	/// <summary>
	/// Gauge takes a ratio, e.g. 30 health of 120 max gives 0.25.
	/// </summary>
	public void UpdateStatHealth(float n, float max){
		gaugeHealth.SetState(n / max);
	}
	
	/// <summary>
	/// Value is passed to the gauge unscaled.
	/// </summary>
	public void UpdateStatTownHealth(float n){
		gaugeTownHealth.SetState(n);
	}
	
	/// <summary>
	/// Mana is read on a 0 to 100 scale: 37.6 sets the gauge to 0.376 and the label to "37".
	/// </summary>
	public void UpdateStatMana(float n){
		gaugeMana.SetState(n / 100f);
		labelMana.SetText(Mathf.FloorToInt(n).ToString());
	}
	
	/// <summary>
	/// Unlock runs on every call for each threshold met, e.g. level 5 unlocks slots 0 and 1;
	/// unlockAnim lets the caller skip the animation.
	/// </summary>
	public void UpdateStatLevel(int level, float exp, bool unlockAnim = true){
		labelLevel.SetText("Level " + level);
		gaugeExp.SetState(exp);
		
		if(level >= 2){
			buttonsSpellCasting[0].Unlock(unlockAnim);
		}
		
		if(level >= 4){
			buttonsSpellCasting[1].Unlock(unlockAnim);
		}
		
		if(level >= 8){
			buttonsSpellCasting[2].Unlock(unlockAnim);
		}
		
		if(level >= 10){
			buttonsSpellCasting[3].Unlock(unlockAnim);
		}
	}
	
	public void SetSpell(int slot, GameObject spell){
		// Only the upper bound is checked; a slot of 4 or more is ignored.
		if(slot < buttonsSpellCasting.Length){
			buttonsSpellCasting[slot].SetSpell(spell);
		}
	}
	
	public EDUISpellCastButton GetSpellCastButton(int slot){
		if(slot < buttonsSpellCasting.Length){
			return buttonsSpellCasting[slot];
		}
		
		return null;
	}
	
	/// <summary>
	/// Searches slots 0 to 3 in order and returns the first with a spell assigned that is unlocked,
	/// or null.
	/// </summary>
	public EDUISpellCastButton GetFirstLoadedSpellCastButton(){
		foreach(EDUISpellCastButton button in buttonsSpellCasting){
			if(button.spell != null && !button.locked){
				return button;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The pending spawn is stored even when it is not valid, but the button is shown only for a
	/// valid one; with no button, nothing is stored.
	/// </summary>
	public void ToggleHireBossButton(EDBossSpawnPending pending){
		if(buttonHireBoss != null){
			buttonHireBoss.gameObject.SetActive(pending != null && pending.Valid());
			PendingBossSpawn = pending;
		}
	}
	
	public void Hook_HireBossClick(object sender, WombatInputEvent e){
		EDGame G = (EDGame)manager.Game;
		
		// Hands the stored spawn to the hire-boss screen and switches off the matching hint.
		G.GameUI.ShowHireBossUI(PendingBossSpawn);
		
		G.DeactivateHint(EDHintManager.ID_HIRE_BOSS);
	}
	
	public void Hook_SpellBookClick(object sender, WombatInputEvent e){
		EDGame G = (EDGame)manager.Game;
		
		G.GameUI.ShowSpellBookUI();
	}
	
	public void Notify(string main, string sub = "", bool now = false, EDUINotifyCallback callback = null){
		notify.Notify(main, sub, now, callback);
	}
	
	public void NotifySuccess(string msg, string sub = "", bool now = false, EDUINotifyCallback callback = null){
		notify.NotifySuccess(msg, sub, now, callback);
	}
	
	/// <summary>
	/// Unlike the other two, failures default to now = true.
	/// </summary>
	public void NotifyFailure(string msg, string sub = "", bool now = true, EDUINotifyCallback callback = null){
		notify.NotifyFailure(msg, sub, now, callback);
	}
	
	public EDUINotify GetNotifyUI(){
		return notify;
	}
	
	/// <summary>
	/// Matches the slot by reference to the spell and toggles only the first match; a spell not in
	/// any slot changes nothing.
	/// </summary>
	public void ToggleSpellSelected(EDPlayerSpellBase spell, bool b){
		int n = 0;
		foreach(EDUISpellCastButton sButton in buttonsSpellCasting){
			if(sButton.GetSpell() == spell){
				ToggleSpellSelected(n, b);
				return;
			}
			
			n++;
		}
	}
	
	public void ToggleSpellSelected(int index, bool b){
		if(b){
			buttonsSpellCasting[index].Select();
		} else {
			buttonsSpellCasting[index].Deselect();
		}
	}
	
	/// <summary>
	/// Any n other than 0 or 1, including negatives, returns the third indicator.
	/// </summary>
	public EDUIHeroIndicatorButton GetHeroIndicator(int n){
		if(n == 0){
			return heroIndicator0;
		} else if(n == 1){
			return heroIndicator1;
		} else {
			return heroIndicator2;
		}
	}
	
	/// <summary>
	/// Needs an exact warning level match, checked in order 0, 1, 2; null when none match.
	/// </summary>
	public EDUIHeroIndicatorButton GetFirstHeroIndicatorWithAlert(int warningLevel = 1){
		if(heroIndicator0.warningLevel == warningLevel){
			return heroIndicator0;
		} else if(heroIndicator1.warningLevel == warningLevel){
			return heroIndicator1;
		} else if(heroIndicator2.warningLevel == warningLevel){
			return heroIndicator2;
		} else {
			return null;
		}
	}
	
	public WombatGauge GetTownHealthGauge(){
		return gaugeTownHealth;
	}
	
	public WombatButton GetHireBossButton(){
		return buttonHireBoss;
	}
}
