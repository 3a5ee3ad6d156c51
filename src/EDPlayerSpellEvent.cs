/*
 * Carries a spell and its cooldown delay; a delay of zero signals the spell is ready again.
 */
using UnityEngine;
using System;

public class EDPlayerSpellEvent : EventArgs {
	public EDPlayerSpellBase spell;
	public float delay;

	public EDPlayerSpellEvent(EDPlayerSpellBase spell, float delay) {
		this.spell = spell;
		this.delay = delay;
	}
}
