/*
 * Event arguments that carry the EDFloor an event refers to.
 */
using UnityEngine;

public class EDFloorEvent : System.EventArgs {
	
	public EDFloor Floor;
	
	public EDFloorEvent()
	{
	}
}
