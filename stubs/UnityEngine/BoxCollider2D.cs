// Stand-in for Unity's BoxCollider2D (Unity 4: size and center): bounds are the box scaled around the position.
namespace UnityEngine
{
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 center;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + transform.rotation * new Vector3(center.x * s.x, center.y * s.y, 0f),
					new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
			}
		}
	}
}
