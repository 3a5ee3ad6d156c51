// Stand-in for Unity's Material: keeps its colour; shades nothing.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f, 1f);

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}
}
