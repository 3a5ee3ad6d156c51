// Stand-in for Unity's Collider2D: a 2D shape whose bounds serve hit tests; a plain one takes its renderer's bounds.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				return r != null ? r.bounds : new Bounds(transform.position, Vector3.zero);
			}
		}
	}
}
