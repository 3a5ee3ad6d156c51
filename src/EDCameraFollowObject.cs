/*
 * Keeps the camera on a chosen actor. SetZoom fits the viewport to a 16:9 area with bars and sets
 * the orthographic size. Update centres the camera one unit above the actor and clamps x to the
 * WombatManager's left and right limits.
 */
using UnityEngine;

public class EDCameraFollowObject : MonoBehaviour {

	public EDActorBase actor;

	WombatManager manager;

	void Awake()
	{
		manager = GetComponent<WombatManager> ();
	}
	
	
	public void SetZoom(float size)
	{
		float targetAspect = 16.0f / 9.0f;
		float windowAspect = (float)Screen.width / (float)Screen.height;

		// For example, a 4:3 window gives 1.333 / 1.778 = 0.75, so the viewport is 75% high with
		// 12.5% bars above and below.
		float scaleHeight = windowAspect / targetAspect;
		Camera camera = GetComponent<Camera>();
		
		// if scaled height is less than current height, add letterbox
		if (scaleHeight < 1.0f) 
		{  
			Rect rect = camera.rect;
			
			rect.width = 1.0f;
			rect.height = scaleHeight;
			rect.x = 0;
			rect.y = (1.0f - scaleHeight) / 2.0f;
			
			camera.rect = rect;
		}
		else // add pillarbox
		{
			float scaleWidth = 1.0f / scaleHeight;
			
			Rect rect = camera.rect;

			rect.width = scaleWidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scaleWidth) / 2.0f;
			rect.y = 0;
			
			camera.rect = rect;
		}

		camera.orthographicSize = size;
	}

	void Update()
	{
		if (actor != null)
		{
			Vector3 camLowerLeftBound = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 10f));
			Vector3 camTopRightBound = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10f));
			                                                                                      
			float w = camTopRightBound.x - camLowerLeftBound.x;
		    float h = camTopRightBound.y - camLowerLeftBound.y;                                                                      

			Debug.Log (h + " " + manager.top);

			// Half the visible world width is added to left and subtracted from right, so the
			// view's edges, not its centre, stop at the limits.
			transform.position = new Vector3 (
				Mathf.Clamp(actor.transform.position.x, manager.left + (w/2f), manager.right - (w/2f)),
				actor.transform.position.y + 1f,
				transform.position.z);
		}
	}
}
