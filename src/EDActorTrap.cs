/*
 * Trap actor that runs EDActorBase initialisation in Start and narrows the base visual accessors
 * to trap types, casting ED_UNIT_TRAP_ANIMATION to int.
 */
using UnityEngine;

public class EDActorTrap : EDActorBase {

	public Sprite portraitSprite;

	public bool isSupportStructure = false;

	public float modHeroMemorize = (0.3f);

	void Start()
	{
		this.Init ();
	}

	void Update()
	{
		base.Update ();
	}
	
	public void Init()
	{
		base.Init ();
	}
	
	public EDUnitTrap Visual()
	{
		return (EDUnitTrap)base.Visual ();
	}
	
	public void SetVisual(ED_UNIT_TRAP_ANIMATION v)
	{
		base.SetVisual ((int)v);
	}
}
