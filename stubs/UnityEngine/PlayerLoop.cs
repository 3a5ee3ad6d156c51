// Stand-in for the Unity player's frame loop: what the console host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		class Timer { public MonoBehaviour target; public string method; public double due; public long order; }
		class Doomed { public Object target; public double due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		// Behaviours in the order they woke: Start follows it, as Awake did
		internal static readonly List<MonoBehaviour> awakeOrder = new List<MonoBehaviour>();
		static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Doomed> destroys = new List<Doomed>();
		static string pendingLevel, assetsPath;
		static long invokeCount;
		static AsyncOperation pendingOperation;
		internal static int holdAwake;
		internal static bool buildingAssets;

		public static float FrameTime = 1f / 30f;
		public static readonly List<Exception> Errors = new List<Exception>();

		// The folder with Scenes/ and Resources/: by default the first "assets" folder from the working folder upward
		public static string AssetsPath
		{
			get
			{
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); assetsPath == null && d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "assets"))) assetsPath = Path.Combine(d.FullName, "assets");
				return assetsPath ?? "assets";
			}
			set { assetsPath = value; }
		}

		public static List<GameObject> Roots
		{
			get { return objects.FindAll(g => !g.destroyed && g.transform.parentTr == null); }
		}

		public static void Reset()
		{
			foreach (GameObject g in Roots) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			cameras.Clear();
			awakeOrder.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = null;
			pendingOperation = null;
			holdAwake = 0;
			buildingAssets = false;
			Resources.cache.Clear();
			SceneLoader.namedAssets.Clear();
			PlayerPrefs.Forget();
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
			Errors.Clear();
		}

		public static void LoadScene(string name)
		{
			string file = Path.Combine(AssetsPath, "Scenes", name + ".json");
			if (!File.Exists(file)) { LogError("Level '" + name + "' couldn't be loaded: no " + file); return; }
			foreach (GameObject g in Roots) if (!g.keepOnLoad) DestroyNow(g);
			Application.loadedLevelName = name;
			SceneLoader.LoadScene(file);
		}

		internal static void RequestLoad(string name, AsyncOperation operation)
		{
			pendingLevel = name;
			pendingOperation = operation;
		}

		// One frame: time, input, Start, Update, Invoke timers, coroutines, destroys, then a level load asked for
		public static void Frame()
		{
			LoadPendingLevel();
			// Each frame adds the fixed FrameTime to game time, whereas Unity's frame time follows
			// the real clock.
			Time.Advance(FrameTime);
			Input.NextFrame();
			for (int i = 0; i < awakeOrder.Count; i++)
			{
				MonoBehaviour b = awakeOrder[i];
				if (!b.started && Runs(b)) { b.started = true; Messages.Send(b, "Start"); }
			}
			awakeOrder.RemoveAll(b => b.started || b.destroyed);
			int count = behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started && Runs(b)) Messages.Send(b, "Update");
			}
			RunInvokes();
			RunCoroutines();
			List<Doomed> due = destroys.FindAll(d => d.due <= Time.now);
			destroys.RemoveAll(d => d.due <= Time.now);
			foreach (Doomed d in due) DestroyNow(d.target);
			LoadPendingLevel();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			cameras.RemoveAll(c => c.destroyed);
		}

		// A load asked for during a frame happens at its end; one asked for between frames, before the next
		static void LoadPendingLevel()
		{
			if (pendingLevel == null) return;
			string level = pendingLevel;
			AsyncOperation operation = pendingOperation;
			pendingLevel = null;
			pendingOperation = null;
			LoadScene(level);
			if (operation != null) operation.isDone = true;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.isEnabled && b.owner.activeInHierarchy; }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 0.0001);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void SetMouse(Vector2 screenPosition, bool pressed) { Input.SetMouse(screenPosition, pressed); }

		// The fingers on the screen this frame, each with its phase
		public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

		// Mouse down at that pixel for one frame, up on the next
		public static void Tap(float x, float y)
		{
			SetMouse(new Vector2(x, y), true);
			Frame();
			SetMouse(new Vector2(x, y), false);
			Frame();
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void Quit() { Broadcast("OnApplicationQuit", null); }

		static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.owner.activeInHierarchy) Messages.Send(b, message, arg);
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void LogError(string message) { Console.Error.WriteLine(message); }

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Timer { target = target, method = method, due = Time.now + delay, order = invokeCount++ });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(t => t.target == target && t.method == method);
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Exists(t => t.target == target && t.method == method);
		}

		static void RunInvokes()
		{
			List<Timer> due = invokes.FindAll(t => t.due <= Time.now);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
			foreach (Timer t in due)
			{
				if (!invokes.Remove(t) || t.target.destroyed) continue;
				if (!Messages.Send(t.target, t.method))
					LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.owner.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			c.done = !more;
			if (!more) return;
			c.wait = c.routine.Current;
			c.yieldFrame = Time.frameCount;
		}

		// A coroutine waits for its AsyncOperation or Coroutine, otherwise for the next frame
		static bool Ready(Coroutine c)
		{
			if (c.wait is AsyncOperation) return ((AsyncOperation)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			// Any other yielded value, such as a WaitForSeconds, waits only one frame here, while
			// Unity keeps the coroutine waiting for as long as that instruction says.
			return Time.frameCount > c.yieldFrame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.owner.activeInHierarchy) c.done = true;
				else if (Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			GameObject g = target is Component ? ((Component)target).owner : target as GameObject;
			if (g != null && g.isAsset) { LogError("Destroying assets is not permitted to avoid data loss."); return; }
			destroys.Add(new Doomed { target = target, due = Time.now + delay });
		}

		// OnDisable and OnDestroy to the scripts that had Awake, children included, then the object is gone
		internal static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			GameObject g = target as GameObject;
			Component c = target as Component;
			if (g != null)
			{
				Kill(g, g.activeInHierarchy);
				if (g.transform.parentTr != null) g.transform.parentTr.children.Remove(g.transform);
			}
			else if (c is Transform) LogError("Can't destroy Transform component of '" + c.name + "'.");
			else if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.isEnabled && c.owner.activeInHierarchy) Messages.Send(mb, "OnDisable");
					Messages.Send(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else target.destroyed = true;
		}

		static void Kill(GameObject g, bool active)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (active && mb != null && mb.awoken && mb.isEnabled) Messages.Send(mb, "OnDisable");
			}
			foreach (Transform child in g.transform.children.ToArray()) Kill(child.owner, active && child.owner.activeSelfFlag);
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) Messages.Send(mb, "OnDestroy");
			}
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
		}
	}
}
