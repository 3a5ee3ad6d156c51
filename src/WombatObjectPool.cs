using System;
using UnityEngine;

public class WombatObjectPoolMember : MonoBehaviour
{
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
