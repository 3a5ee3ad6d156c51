// The console start: plays the part of the Unity player (screen size, data path, scene load, frame loop),
// and of the missing main menu (a new game on a difficulty and mode, or a save slot), reading typed lines.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Returns the word after the first "--name" in args, or else the environment variable env,
	/// which may be null; "--seed 7" gives "7".
	/// </summary>
	static string Setting(string[] args, string name, string env)
	{
		// Stops one short of the end, because a trailing "--name" has no value after it.
		for (int i = 0; i < args.Length - 1; i++)
			if (args[i] == "--" + name) return args[i + 1];
		return Environment.GetEnvironmentVariable(env);
	}

	// The main menu's game-services calls, through the game's own manager
	static void Services(string[] w)
	{
		EDGameServicesManager services = EDTools.RequireGSManager();
		// The second word picks the call; with no second word, the empty string falls to the usage
		// line.
		switch (w.Length > 1 ? w[1] : "") {
		case "login": services.Login(); break;
		case "logout": services.Logout(); break;
		case "leaderboards": services.ShowLeaderBoards(); break;
		case "achievements": services.ShowAchievements(); break;
		// score and rank take the board name from the third word.
		case "score": Console.WriteLine("score " + services.GetScore(w[2])); break;
		case "rank": Console.WriteLine("rank " + services.GetRank(w[2])); break;
		default: Console.WriteLine("? services login | logout | leaderboards | achievements | score BOARD | rank BOARD"); break;
		}
	}

	public static int Main(string[] args)
	{
		// Invariant culture makes the int.Parse and float.Parse calls below, and printed numbers,
		// use '.' whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string scene = "Game";
		// The scene is the last bare argument, and each "--" option skips its value too, so
		// "--seed 5 Menu" loads Menu.
		for (int i = 0; i < args.Length; i++) {
			if (args[i].StartsWith("--")) i++;
			else scene = args[i];
		}
		string screen = Setting(args, "screen", "GAME_SCREEN") ?? "1080x1920";
		string[] size = screen.Split('x');
		Screen.width = int.Parse(size[0]);
		Screen.height = int.Parse(size[1]);
		Application.persistentDataPath = Setting(args, "data", "GAME_DATA_PATH") ?? System.IO.Path.GetFullPath("data");
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		// With no --seed, the fixed seed 1 makes every run give the same random draws.
		UnityEngine.Random.InitState(int.Parse(Setting(args, "seed", "GAME_SEED") ?? "1"));
		string assets = Setting(args, "assets", "GAME_ASSETS");
		if (assets != null) PlayerLoop.AssetsPath = assets;

		string difficulty = Setting(args, "difficulty", "GAME_DIFFICULTY");
		string mode = Setting(args, "mode", "GAME_MODE");
		string slot = Setting(args, "slot", "GAME_SLOT");
		// A difficulty or mode starts a new game and wins over a slot; whichever is not given
		// defaults to 0.
		if (difficulty != null || mode != null) {
			EDTools.InitNewGame(int.Parse(difficulty ?? "0"), int.Parse(mode ?? "0"));
		} else if (slot != null) {
			int saveGame = int.Parse(slot);
			// Slot 2 reads save-2.json, and any negative slot, such as -1, reads save-auto.json in
			// the data folder.
			string save = Application.persistentDataPath + (saveGame > -1 ? "/save-" + saveGame + ".json" : "/save-auto.json");
			if (!System.IO.File.Exists(save)) {
				Console.WriteLine("No save in slot " + saveGame + " (" + save + ")");
				// Exits with code 1 before any scene is loaded.
				return 1;
			}
			// DontDestroyOnLoad keeps the loader and its slot alive through the level load, which
			// LoadLevel only requests for the end of a frame.
			GameObject loader = new GameObject("Loader");
			loader.AddComponent<EDGameLoading>().saveGame = saveGame;
			UnityEngine.Object.DontDestroyOnLoad(loader);
			Application.LoadLevel(scene);
		} else {
			PlayerLoop.LoadScene(scene);
		}
		// One frame runs before the first command, so a load requested above has already taken
		// place.
		PlayerLoop.Frame();

		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			switch (w[0]) {
			case "tap":
				PlayerLoop.Tap(float.Parse(w[1]), float.Parse(w[2]));
				break;
			case "drag":
				// A drag spans three frames: pressed at the start point, pressed at the end point,
				// then released there.
				PlayerLoop.SetMouse(new Vector2(float.Parse(w[1]), float.Parse(w[2])), true); PlayerLoop.Frame();
				PlayerLoop.SetMouse(new Vector2(float.Parse(w[3]), float.Parse(w[4])), true); PlayerLoop.Frame();
				PlayerLoop.SetMouse(new Vector2(float.Parse(w[3]), float.Parse(w[4])), false); PlayerLoop.Frame();
				break;
			case "wait":
				PlayerLoop.Run(float.Parse(w[1]));
				break;
			case "pause":
			case "resume":
				PlayerLoop.Pause(w[0] == "pause");
				break;
			case "services":
				Services(w);
				break;
			case "screen":
				foreach (string s in ScreenView.Lines()) Console.WriteLine(s);
				break;
			case "quit":
				PlayerLoop.Quit();
				// quit exits with 0, and the end of input below quits the same way.
				return 0;
			default:
				Console.WriteLine("? tap X Y | drag X1 Y1 X2 Y2 | wait S | pause | resume | services ... | screen | quit");
				break;
			}
		}
		PlayerLoop.Quit();
		return 0;
	}
}
