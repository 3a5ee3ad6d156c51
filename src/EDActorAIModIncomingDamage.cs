/*
 * Multiplies incoming damage of the chosen damageType by mod through beforeDamage. For example, a
 * mod of 0.5 halves fire damage.
 */
using UnityEngine;

public class EDActorAIModIncomingDamage : EDActorAI
{

	public ED_DAMAGE_TYPE damageType;
	public float mod = 1.0f;




	// Constructor
	void Awake () { Init(); }
	void Update () { }




	// Interface
	public void Init()
	{
		base.Init();

		actor.beforeDamage += delegate (object Sender, EDActorDamageEvent e) 
		{
			if(e.damageType == damageType) e.damage *= mod;
		};
	}
}
