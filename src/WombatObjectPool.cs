/*
 * Reuses GameObjects per prefab name. Request hands out the first inactive member of that name, or
 * instantiates a new one from the matching prefab. It then activates the object and calls OnClaim
 * on its WombatObjectPoolMember, if it has one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// A member counts as released while its object is inactive; Request hands it out again.
public class WombatObjectPool
{
	private WombatObjectPoolPrefab[] prefabs;
	private Dictionary<string, List<GameObject>> members = new Dictionary<string, List<GameObject>>();
	
	public WombatObjectPool(WombatObjectPoolPrefab[] prefabs)
	{
		this.prefabs = prefabs;
		foreach(WombatObjectPoolPrefab p in prefabs) members[p.name] = new List<GameObject>();
	}
	
	public GameObject Request(string name)
	{
		// An unknown name throws KeyNotFoundException here, since lists exist only for names given
		// to the constructor.
		GameObject obj = members[name].Find (o => !o.activeSelf);
		if(obj == null)
		{
			obj = (GameObject)UnityEngine.Object.Instantiate (Array.Find (prefabs, p => p.name == name).prefab);
			members[name].Add (obj);
		}
		obj.SetActive (true);
		WombatObjectPoolMember member = obj.GetComponent<WombatObjectPoolMember>();
		if(member != null) member.OnClaim ();
		return obj;
	}
	
	public void Status()
	{
		foreach(KeyValuePair<string, List<GameObject>> pool in members)
		{
			int claimed = pool.Value.FindAll (o => o.activeSelf).Count;
			Debug.Log ("Pool " + pool.Key + ": " + pool.Value.Count + " members, " + claimed + " claimed, " + (pool.Value.Count - claimed) + " released");
		}
	}
}

public class WombatObjectPoolMember : MonoBehaviour
{
	/// <summary>
	/// Hooks for pooled objects; Request calls OnClaim after activation.
	/// </summary>
	public virtual void OnRelase()
	{
	}
	
	public virtual void OnClaim()
	{
	}
}
[Serializable]
public class WombatObjectPoolPrefab
{
	public string name;
	public GameObject prefab;
	
	public WombatObjectPoolPrefab ()
	{
	}
}
