/*
 * Carries a hire request from a panel: the prefab to spawn, its gold cost, its name, and a trap
 * flag that defaults to false.
 */
using UnityEngine;
using System;

public class EDHireUnitEvent : EventArgs
{
	public GameObject actorPrefab;
	public int cost;
	public bool isTrap;
	public string actorName;

	public EDHireUnitEvent(GameObject prefab, int c, string name, bool trap = false)
	{
		actorPrefab = prefab;
		cost = c;
		isTrap = trap;
		actorName = name;
	}
}
