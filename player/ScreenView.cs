// The plain stand-in for the renderer: one line per visible labelled or sprite object, with its path,
// its screen rectangle (pixels, origin bottom left, as taps take them) and its text.
using System.Collections.Generic;
using UnityEngine;

public static class ScreenView
{
	public static List<string> Lines()
	{
		List<string> lines = new List<string>();
		Camera cam = Camera.main;
		if (cam == null) return lines;
		foreach (GameObject root in PlayerLoop.Roots)
			Visit(root.transform, root.name, cam, lines);
		return lines;
	}

	static void Visit(Transform t, string path, Camera cam, List<string> lines)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Renderer r = t.GetComponent<Renderer>();
		TextMesh text = t.GetComponent<TextMesh>();
		SpriteRenderer sprite = r as SpriteRenderer;
		if (r != null && r.enabled && (text != null || (sprite != null && sprite.sprite != null))) {
			Bounds b = r.bounds;
			Vector3 min = cam.WorldToScreenPoint(b.min), max = cam.WorldToScreenPoint(b.max);
			if (max.x >= 0 && max.y >= 0 && min.x <= Screen.width && min.y <= Screen.height)
				lines.Add(string.Format("{0} [{1:0},{2:0} {3:0}x{4:0}]{5}", path, min.x, min.y, max.x - min.x, max.y - min.y,
					text != null ? " \"" + text.text.Replace("\n", "\\n") + "\"" : ""));
		}
		for (int i = 0; i < t.childCount; i++)
			Visit(t.GetChild(i), path + "/" + t.GetChild(i).name, cam, lines);
	}
}
