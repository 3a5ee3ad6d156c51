// Stand-in for Unity's Resources: prefabs from assets/Resources/PATH.json, loaded once; never live, Instantiate copies them.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object found;
			if (path == null) return null;
			if (cache.TryGetValue(path, out found)) return found;
			string file = Path.Combine(PlayerLoop.AssetsPath, "Resources", path + ".json");
			return File.Exists(file) ? SceneLoader.LoadPrefab(file, path) : null;
		}
	}
}
