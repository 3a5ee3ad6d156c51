// Stand-in for Unity's RaycastHit2D: the collider hit (null for none) and the point.
namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
	}
}
