using UnityEngine;

// Static helper methods
public static class EDTools {

	
	/// <summary>
	/// Formats the play time.
	/// </summary>
	/// <returns>The play time.</returns>
	/// <param name="s">S. time in seconds</param>
	/// <remarks>
	/// Takes seconds and returns a formatted string
	/// Ex: 01:12:58
	/// </remarks>
	public static string FormatPlayTime(float s)
	{
		int hour = Mathf.FloorToInt (s / 3600f);
		int min = (int)(s % 3600f / 60f);
		int sec = (int)((s % 3600f) % 60f);
		
		return hour.ToString ("D2") + ":" + min.ToString ("D2") + ":" + sec.ToString ("D2");
	}
	
	/// <summary>
	/// Inits the new game.
	/// </summary>
	/// <param name="difficulty">Difficulty.</param>
	/// <param name="mode">Mode.</param>
	public static void InitNewGame(int difficulty, int mode)
	{
		GameObject initializer = new GameObject ("Initializer");
		EDGameInitializer init = initializer.AddComponent<EDGameInitializer> ();
		GameObject.DontDestroyOnLoad (initializer);
		init.difficulty = difficulty;
		init.gameMode = mode;
		
		LoadSceneWithLoadingScreen ("Game");
	}
	
	/// <summary>
	/// Loads the scene with loading screen.
	/// </summary>
	/// <param name="name">Name of scene</param>
	public static void LoadSceneWithLoadingScreen(string name)
	{
		GameObject loader = new GameObject ("SceneLoader");
		EDSceneLoader loadScript = loader.AddComponent<EDSceneLoader> ();
		loadScript.StartCoroutine(loadScript.InnerLoad(name));
	}
	
	/// <summary>
	/// Requires the IAP manager.
	/// </summary>
	/// <returns>The IAP manager.</returns>
	public static EDInAppPurchaseManager RequireIAPManager()
	{
		GameObject mgrG = GameObject.Find ("IAPManager");
		if (mgrG == null)
		{
			mgrG = new GameObject ("IAPManager");
			GameObject.DontDestroyOnLoad (mgrG);
		}
		EDInAppPurchaseManager mgr = mgrG.GetComponent<EDInAppPurchaseManager> ();
		if (mgr == null)
		{
			mgr = mgrG.AddComponent<EDInAppPurchaseManager>();
		}
		return mgr;
	}
	
	/// <summary>
	/// Requires the GS manager.
	/// </summary>
	/// <returns>The GS manager.</returns>
	public static EDGameServicesManager RequireGSManager()
	{
		GameObject mgrG = GameObject.Find ("GSManager");
		if (mgrG == null)
		{
			mgrG = new GameObject ("GSManager");
			GameObject.DontDestroyOnLoad (mgrG);
		}
		EDGameServicesManager mgr = mgrG.GetComponent<EDGameServicesManager> ();
		if (mgr == null)
		{
			mgr = mgrG.AddComponent<EDGameServicesManager>();
		}
		return mgr;
	}
	
	/// <summary>
	/// Obfuscate the specified data.
	/// </summary>
	/// <param name="data">Data.</param>
	public static string Obfuscate(string data)
	{
		string key = "<OBFUSCATION_KEY>";
		var sb = new System.Text.StringBuilder ();
		for (int i = 0; i < data.Length; i++)
			sb.Append ((char)(data[i] ^ key[i % key.Length]));
		return sb.ToString ();
	}

	public static float SanitizedFloat(float n, float nanValue = 0f)
	{
		if (float.IsNaN (n))
			return nanValue;
		else
			return n;
	}
}
