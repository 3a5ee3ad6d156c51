// Stand-in for Unity's Camera: an orthographic view onto the screen; main is the enabled camera tagged MainCamera.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (Camera c in PlayerLoop.cameras)
					if (!c.destroyed && c.isEnabled && c.owner.tag == "MainCamera" && c.owner.activeInHierarchy) return c;
				return null;
			}
		}

		Rect PixelRect() { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }

		// z of the result: the camera's z plus the given z (the distance in front of the camera)
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect px = PixelRect();
			Vector3 cam = transform.position;
			float halfWidth = orthographicSize * px.width / px.height;
			return new Vector3(cam.x + ((p.x - px.x) / px.width * 2f - 1f) * halfWidth,
				cam.y + ((p.y - px.y) / px.height * 2f - 1f) * orthographicSize, cam.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect px = PixelRect();
			Vector3 cam = transform.position;
			float halfWidth = orthographicSize * px.width / px.height;
			return new Vector3(px.x + ((p.x - cam.x) / halfWidth + 1f) / 2f * px.width,
				px.y + ((p.y - cam.y) / orthographicSize + 1f) / 2f * px.height, p.z - cam.z);
		}
	}
}
