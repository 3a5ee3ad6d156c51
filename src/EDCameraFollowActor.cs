/*
 * Makes the main camera follow this actor when it is clicked. The hook registers a callback at
 * priority -10000, and the callback adds or reuses an EDCameraFollowObject, targets this actor and
 * zooms to size 2.
 */
using UnityEngine;

public class EDCameraFollowActor : MonoBehaviour {

	WombatManager manager;

	private EDActorBase actor;
	
	void Awake()
	{
		actor = GetComponent<EDActorBase> ();

		manager = Camera.main.GetComponent<WombatManager>();
		manager.onClick += Hook_Click;
	}
	
	void OnDestroy()
	{
		if (manager != null)
		{
			manager.onClick -= Hook_Click;
		}
	}
	
	public void Hook_Click(object sender, WombatInputEvent e) 
	{
		if (e.IsWithin (collider2D.bounds))
		{
			e.ValidateCallback (Callback_Click, -10000f);
		}
	}
	
	public void Callback_Click(WombatInputEvent e) 
	{
		EDCameraFollowObject follow = Camera.main.GetComponent<EDCameraFollowObject> ();
		if (follow == null)
		{
			follow = Camera.main.gameObject.AddComponent<EDCameraFollowObject>();
		}
		follow.actor = actor;
		follow.SetZoom (2f);
	}

	void Update()
	{

	}

}
