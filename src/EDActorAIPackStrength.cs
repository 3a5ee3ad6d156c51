/*
 * Adds atkMod to each hit this actor deals, once for every friend within packRange whose tag
 * equals packName. limit caps how many friends count, and 0 means no cap. For example, three
 * tagged friends with atkMod 1 and limit 2 add 2.
 */
using UnityEngine;

public class EDActorAIPackStrength : EDActorAI
{

	public string packName = "wolf";
	public float packRange = 1.5f;
	public float atkMod = 1f;
	public int limit = 0;
	public ED_DAMAGE_TYPE damageType;




	// Constructor
	void Awake () { Init(); }
	void Update () { }




	// Interface
	public void Init()
	{
		base.Init();

		actor.beforeGiveDamage += delegate (object Sender, EDActorDamageEvent e) 
		{
			int count = 0;
			foreach(EDActorBase friend in actor.GetFriendsInRange(packRange))
			{
				if(friend.gameObject.tag == packName)
				{
					e.damage += atkMod;
					count ++;
					if(limit > 0 && count == limit)
						break;
				}
			}
		};
	}
}
