// Stand-in for Unity's SpriteRenderer: keeps its sprite; bounds are the sprite's size scaled around the position.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		public override Bounds bounds { get { return sprite == null ? base.bounds : WorldBox(sprite.bounds.center, sprite.bounds.size); } }
	}
}
