// Stand-in for Unity's MeshRenderer (the renderer of a TextMesh): bounds approximate the text's extent.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				TextMesh tm = GetComponent<TextMesh>();
				if (tm == null || string.IsNullOrEmpty(tm.text)) return base.bounds;
				string[] lines = tm.text.Split('\n');
				int longest = 0;
				foreach (string l in lines) longest = System.Math.Max(longest, l.Length);
				float unit = tm.characterSize * (tm.fontSize > 0 ? tm.fontSize : 16) / 10f; // 0: the font's own size
				float w = longest * unit * 0.5f, h = lines.Length * unit;
				int a = (int)tm.anchor;
				// UpperLeft..LowerRight: columns left/centre/right, rows upper/middle/lower
				Vector3 c = new Vector3((1 - a % 3) * w / 2f, (a / 3 - 1) * h / 2f, 0f);
				return WorldBox(c, new Vector3(w, h, 0f));
			}
		}
	}
}
