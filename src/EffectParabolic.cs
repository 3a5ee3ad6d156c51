using UnityEngine;

public class EffectParabolic : MonoBehaviour {

	public Vector2 force;
	public float forceTime = 0;

	private Rigidbody2D body;

	void Awake () {
		body = GetComponent<Rigidbody2D>();
	}

	// force is pushed into the object's body for forceTime frames; gravity then bends the path
	void Update () {
		if (forceTime > 0) {
			body.AddForce(force);
			forceTime--;
		}
	}
}
