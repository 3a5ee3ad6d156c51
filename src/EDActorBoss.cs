/*
 * A boss actor that, once initialised, posts a fallen-in-battle notice before it dies. On death it
 * asks the units behaviour on its home floor to remove the boss. Hire prices come from the game's
 * boss cost scaling.
 */
using UnityEngine;

public class EDActorBoss : EDActorBase {
	
	public Sprite portraitSprite;
	public GameObject room;
	
	void Start () {
		Init();
	}
	
	public void Init () {
		base.Init();
		this.onDeath +=new EDActorDeathEventHandler(this.Hook_Death);
		beforeDeath+= delegate(System.Object sender, EDActorDeathEvent e) {
			Game.Notify(this,DescriptiveName()+" has fallen in battle!",string.Empty,false,null);	
		};
	}
	
	public void Update () {
		base.Update();
	}
	
	public void Hook_Death(System.Object Sender, EDActorDeathEvent e) {
		if (Home != null) {
			Debug.Log ("Boss Hook Death");
			EDFloorBehaviourUnits floorUnits = Home.Floor.GetComponent<EDFloorBehaviourUnits>();
			if (floorUnits != null) {
				floorUnits.RemoveBoss();
			}
		}
	}
	
	/// <summary>
	/// Prices the boss at its current level. The overload below prices any chosen level using the
	/// same base stat cost.
	/// </summary>
	public int StatCostScaled ()
	{
		return Game.BossHireCost(StatCost(), StatLevel());
	}
	
	public int StatCostScaled (int level)
	{
		return Game.BossHireCost(StatCost(), level);
	}
}
