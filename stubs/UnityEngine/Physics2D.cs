// Stand-in for Unity's Physics2D: a ray cast as the scripts use it, a point test against the colliders' bounds.
namespace UnityEngine
{
	public static class Physics2D
	{
		// The enabled collider of an active object whose bounds hold the origin; the nearest to the camera (lowest z) wins
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.MaxValue;
			foreach (GameObject g in PlayerLoop.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Collider2D c in g.GetComponents<Collider2D>())
				{
					Bounds b = c.bounds;
					if (!c.enabled || origin.x < b.min.x || origin.x > b.max.x || origin.y < b.min.y || origin.y > b.max.y || b.center.z >= bestZ) continue;
					bestZ = b.center.z;
					hit.collider = c;
					hit.point = origin;
				}
			}
			return hit;
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { }
	}
}
