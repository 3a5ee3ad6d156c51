/*
 * Gives derived UI components typed lookup of a named child's component, returning null when
 * absent, and of the parent's component.
 */
using UnityEngine;

public class WombatBase : MonoBehaviour
{
	public WombatBase()
	{
	}
	
	public T FindChild<T>(string childName) where T : WombatBase
	{
		Transform targetTr = transform.Find (childName);
		if(targetTr != null)
		{
			return targetTr.GetComponent<T>();
		}
		return null;
	}
	
	public T Parent<T>() where T : WombatBase
	{
		return transform.parent.GetComponent<T>();
	}
}
