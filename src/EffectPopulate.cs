using UnityEngine;

public class EffectPopulate : MonoBehaviour {

	public GameObject particle;
	public float lifetime = 1f;

	// PopulateCircle - places count particles at random within radius of center (world position)
	public void PopulateCircle (int count, float radius, Vector3 center) {
		for (int i = 0; i < count; i++) {
			Vector2 p = Random.insideUnitCircle * radius;
			Place(new Vector3(center.x + p.x, center.y + p.y, center.z));
		}
	}

	// PopulateRectangle - places count particles at random within area (world rectangle)
	public void PopulateRectangle (int count, Rect area) {
		for (int i = 0; i < count; i++) {
			Place(new Vector3(Random.Range(area.x, area.x + area.width), Random.Range(area.y, area.y + area.height), transform.position.z));
		}
	}

	private void Place (Vector3 position) {
		GameObject p = Instantiate(particle) as GameObject;
		p.transform.parent = transform;
		p.transform.position = position;
		Destroy(p, lifetime);
	}
}
