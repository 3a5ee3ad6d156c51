/*
 * Shows a fill level by scaling along the chosen axis; SetState clamps negatives to 0 and leaves
 * the other axes at 1.
 */
using System.Linq;
using UnityEngine;

public enum WOMBAT_AXIS
{
	X,
	Y
	
}

public class WombatGauge : WombatElement
{

	public WOMBAT_AXIS axis;
	
	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public bool IsFull()
	{
		if(axis == WOMBAT_AXIS.X)
		{
			// Full means exactly 1; any other scale, 1.2 included, reports not full.
			return this.transform.localScale.x == 1f;
		}
		else if(axis == WOMBAT_AXIS.Y)
		{
			return this.transform.localScale.y == 1f;
		}
		return false;
	}
	
	public void SetState(float n)
	{
		if(axis == WOMBAT_AXIS.X)
		{
			this.transform.localScale = new Vector3(Mathf.Max(n, 0f), 1f, 1f);
		}
		else if(axis == WOMBAT_AXIS.Y)
		{
			this.transform.localScale = new Vector3(1f, Mathf.Max(n, 0f), 1f);
		}
	}
}
