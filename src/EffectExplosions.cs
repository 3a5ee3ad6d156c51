/*
 * Runs a burst of random explosions for duration seconds after Go is called. While the main timer
 * is active and time is not paused, the interval timer fires Hook_SpawnExplosion after random
 * delays between interval.x and interval.y. Each spawn picks a random prefab, position, scale and
 * sound, schedules its own destruction, and shakes the camera. Once the main timer has ended it is
 * reset, so Go can start a new burst.
 */
using UnityEngine;

public class EffectExplosions : EffectBase {

	public GameObject[] animExplosion;
	public float duration = 5f;
	public float destroyAfter = 1.5f;
	public Vector2 interval;
	public Vector3 centerPoint;
	public float range;
	public Vector2 scaleRange;
	public AudioClip[] audioExplosion;

	private WombatUITimer timer;
	private WombatUITimer timerInterval;
	private WombatManager manager;

	void Awake () {
		timer = new WombatUITimer();
		timerInterval = new WombatUITimer();
		manager = Camera.main.GetComponent<WombatManager>();
	}

	void Update () {
		if (timer.Active() && Time.timeScale > 0)
		{
			if (timerInterval.Idle())
			{
				timerInterval.Set(Random.Range(interval.x, interval.y), Hook_SpawnExplosion);
			}
			else
			{
				timerInterval.Update();
			}
		}
		else if (timer.Ended()) {
			timer.Reset();
		}
	}

	public void Go () {
		if (timer.Idle()) {
			timer.Set(duration);
		}
	}

	public void Hook_SpawnExplosion () {
		GameObject inst = Instantiate(animExplosion[Random.Range(0, animExplosion.Length)]) as GameObject;
		inst.transform.parent = transform;
		// Positions fall in a square around centerPoint; with range 2 and centre (1, 0, -1), x
		// lies in -1 to 3, y in -2 to 2, and z stays -1.
		inst.transform.localPosition = new Vector3(
			Random.Range(centerPoint.x - range, centerPoint.x + range),
			Random.Range(centerPoint.y - range, centerPoint.y + range),
			centerPoint.z
		);
		float scale = Random.Range(scaleRange.x, scaleRange.y);
		inst.transform.localScale = new Vector3(scale, scale, 1f);

		Destroy(inst.gameObject, destroyAfter);

		if (audioExplosion.Length > 0) {
			manager.audio.PlayOneShot(audioExplosion[Random.Range(0, audioExplosion.Length)]);
		}
		manager.ShakeCamera(1f, 0.99f, true);
	}
}
