/*
 * ExitAndFade adds an EffectFade at double speed and starts its fade-out. The object then rises at
 * speed s until dur seconds have passed, after which it is destroyed 2 seconds later.
 */
using UnityEngine;

public class EffectExitAndFade : MonoBehaviour {

	/// <summary>
	/// 0 is idle, 1 is rising until duration, and 2 is destroying.
	/// </summary>
	private int state = 0;
	private Vector3 motion;
	private float speed;
	private float duration;

	void Start () {
	
	}

	void Update () {
		if (state == 1) {
			if (Time.time < duration) {
				transform.position += Vector3.up * Time.deltaTime * speed;
			} else {
				state++;
			}
		} else if (state == 2) {
			Destroy (gameObject, 2);
		}
	}

	public void ExitAndFade(ED_DIRECTION dir, float dur = 1f, float s = 1f) {
		if (dir == ED_DIRECTION.Up) {
			motion = Vector3.up * Time.deltaTime * s;
		}
		speed = s;
		duration = Time.time + dur;
		EffectFade comp = gameObject.AddComponent<EffectFade>();
		comp.speed = s*2f;
		comp.FadeOut();
		state++;
	}
}
