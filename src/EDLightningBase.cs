/*
 * Moves a lightning object in a straight line between two world points over travelTime and raises
 * onConnect on arrival. Once duration has passed after that, it raises onDone and destroys itself.
 * Until Set runs, state is 0 and Update does nothing.
 */
using UnityEngine;

public class EDLightningBase : EDGameEntity {

	public float travelTime = 0.1f;
	public float duration = 0.5f;
	public GameObject impactVisual;
	[HideInInspector]
	public EDActorBase targetActor;

	public event EDLightningEventHandler onConnect;
	public event EDLightningEventHandler onDone;

	private Vector3 from;
	private Vector3 to;
	private float startT;
	private int state = 0;

	// Set - strikes from a point to a point (world positions); onConnect when it reaches it, onDone after duration
	public void Set(Vector3 from, Vector3 to) {
		this.from = from;
		this.to = to;
		transform.position = from;
		startT = Time.time;
		state = 1;
	}

	void Update () {
		if (state == 1) {
			// With travelTime 0.1, 0.05s elapsed gives p 0.5, which is halfway; a travelTime of
			// zero or less arrives at once.
			float p = travelTime > 0 ? Mathf.Min((Time.time - startT) / travelTime, 1f) : 1f;
			transform.position = from + (to - from) * p;
			if (p >= 1f) {
				state = 2;
				startT = Time.time;
				if (onConnect != null) {
					onConnect(this, new EDLightningEvent(this));
				}
			}
		} else if (state == 2 && Time.time - startT >= duration) {
			state = 3;
			if (onDone != null) {
				onDone(this, new EDLightningEvent(this));
			}
			Destroy(gameObject);
		}
	}
}
