/*
 * Calls Init from Start and stores the actor cast to EDActorHero in Hero.
 */
using UnityEngine;

public class EDHeroAI : EDActorAI 
{
	public EDActorHero Hero;
	
	void Start () 
	{
		Init ();
	}

	public new void Init()
	{
		base.Init();
		Hero = (EDActorHero)actor;
	}
}
