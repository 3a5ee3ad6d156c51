// Stand-in for Unity's Application: the data folder, the platform the game is built for (Android), level loads.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataFolder;

		// Settable by the host; "<working folder>/data" by default
		public static string persistentDataPath
		{
			get
			{
				string path = dataFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(path);
				return path;
			}
			set { dataFolder = value; }
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		// Loads assets/Scenes/NAME.json at the end of the current frame
		public static void LoadLevel(string name) { PlayerLoop.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			PlayerLoop.RequestLoad(name, operation);
			return operation;
		}
	}
}
