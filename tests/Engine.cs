// Test helpers: a clean engine with a temporary data path, and the real Game scene loaded from assets/.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Engine
{
	public static void Clean()
	{
		PlayerLoop.Reset();
		Screen.width = 1080;
		Screen.height = 1920;
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		UnityEngine.Random.InitState(1);
	}

	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = 9.6f;
		go.AddComponent<AudioSource>();
		go.AddComponent<WombatManager>();
		return cam;
	}

	public static T Element<T>(string name, Vector3 position, float size) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(size, size);
		T element = go.AddComponent<T>();
		go.SetActive(true);
		return element;
	}
}

public static class GameScene
{
	// The real "Game" scene, started as the player starts it, after its first frames
	public static EDGame Start(float seconds = 0.5f)
	{
		Engine.Clean();
		PlayerLoop.LoadScene("Game");
		PlayerLoop.Run(seconds);
		return GameObject.Find("Game").GetComponent<EDGame>();
	}

	// A tap at the centre of a visible object, found by its path as the console's `screen` lists it
	public static void Tap(string path)
	{
		Bounds b = Find(path).GetComponent<Renderer>().bounds;
		Vector3 p = Camera.main.WorldToScreenPoint(b.center);
		PlayerLoop.Tap(p.x, p.y);
	}

	public static EDGame Current() { return GameObject.Find("Game").GetComponent<EDGame>(); }

	public static string Text(string path) { return Find(path).GetComponent<TextMesh>().text; }

	public static GameObject Find(string path)
	{
		GameObject found = GameObject.Find(path);
		Assert.True(found != null, path + " not found");
		return found;
	}
}
