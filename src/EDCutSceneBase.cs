/*
 * Runs a scripted cutscene as a per-frame state machine on a Unity object whose 2D collider marks
 * out the stage. Awake calls Setup, which builds the actor list and finds the chat manager. Start
 * calls Init, and Update calls Progress. Subclasses override Progress to spawn actors, attach
 * script delegates and advance phase, and they use ProgressAllActors to step every actor's script
 * once per frame.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EDCutSceneBase : MonoBehaviour {
	public int phase;

	public float actorFloorOffset = 0.1f;
	
	private WombatUITimer timer;

	private List<EDCutSceneActor> actors;

	private EDCutSceneChatManager chatManager;
	
	private void Awake () {
		Setup ();
	}
	
	private void Start () {
		Init ();
	}
	
	private void Update () {
		Progress ();
	}
	
	public virtual void Init () {
	
	}
	
	public virtual void Setup () {
		timer = new WombatUITimer ();
		actors = new List<EDCutSceneActor> ();

		chatManager = GetComponent<EDCutSceneChatManager> ();
	}
	
	public virtual void Progress () {
	
	}
	
	/// <summary>
	/// Calls every scripted actor's delegate, without stopping at the first unfinished one, and
	/// returns true only when each one returned true. Actors with no script are ignored, so an
	/// empty list counts as done.
	/// </summary>
	public virtual bool ProgressAllActors () {
		bool allDone = true;

		foreach (EDCutSceneActor actor in actors) {
			if (actor.script == null) {
				continue;
			}

			// A zero time marks a script that has not started yet, so its first run stamps the
			// start time.
			if (actor.scriptTime == 0.0F) {
				actor.scriptTime = Time.time;
			}

			if (!actor.script (this, actor)) {
					allDone = false;
			}
		}
		return allDone;
	}

	public float Right () {
		return collider2D.bounds.max.x;
	}

	public float Left () {
		return collider2D.bounds.min.x;
	}

	public float Center () {
		return collider2D.bounds.center.x;
	}

	public EDCutSceneActor SpawnActor (EDCutSceneActorPrefab prefab, Vector3 position) {
		EDCutSceneActor actor = prefab.Spawn (this);
		actor.SetParent (gameObject);
		// The z value is shifted by -1, so a requested z of -2 places the actor at -3.
		actor.Move (position.x, position.y, -1.0F + position.z);
		actors.Add (actor);

		return actor;
	}

	public EDCutSceneActor SpawnActorRandom (EDCutSceneActorPrefab[] pool, Vector3 position) {
		return SpawnActor (pool[Random.Range (0, pool.Length)], position);

	}

	public List<EDCutSceneActor> SpawnActorsInPool (EDCutSceneActorPrefab[] pool, EDCutScenePositionDelegate position) {
		int sequence = 0;

		List<EDCutSceneActor> spawnedActors = new List<EDCutSceneActor> ();
		foreach (EDCutSceneActorPrefab p in pool) {
			spawnedActors.Add (SpawnActor (p, position (this, sequence++)));
		}

		return spawnedActors;
	}

	/// <summary>
	/// Picks max prefabs at random, with repeats allowed, and passes sequence 0 to max-1 to the
	/// position delegate. A max of zero or less spawns nothing.
	/// </summary>
	public List<EDCutSceneActor> SpawnActorsInPool (EDCutSceneActorPrefab[] pool, EDCutScenePositionDelegate position, int max) {
		int sequence = 0;

		List<EDCutSceneActor> spawnedActors = new List<EDCutSceneActor> ();
		while (sequence < max) {
			spawnedActors.Add (SpawnActor (pool[Random.Range (0, pool.Length)], position (this, sequence++)));
		}
		
		return spawnedActors;
	}

	public void ClearActors () {
		foreach(EDCutSceneActor actor in actors) {
			GameObject.Destroy (actor.visual.gameObject);
		}
		actors.Clear ();
	}

	/// <summary>
	/// Only deactivates. The actor stays in the list, so ProgressAllActors still runs its script
	/// and ClearActors still destroys it.
	/// </summary>
	public void RemoveActor (EDCutSceneActor actor) {
		actor.Deactivate ();
	}

	public void SetActorVisualState (EDCutSceneActor actor, ED_UNIT_ANIMATIONS visual, ED_DIRECTION flipDir) {
		actor.SetVisual (visual);
		actor.Flip (flipDir);
	}

	public void SetActorVisualStates (List<EDCutSceneActor> actors, ED_UNIT_ANIMATIONS visual, ED_DIRECTION flipDir) {
		foreach(EDCutSceneActor a in actors) {
			a.SetVisual (visual);
			a.Flip (flipDir);

		}
	}

	public EDGameEntity SetActorEffect (EDCutSceneActor actor, GameObject effectPrefab, Vector2 anchor, Vector3 position) {
		EDGameEntity effectEntity = (Instantiate (effectPrefab) as GameObject).GetComponent<EDGameEntity> ();
		effectEntity.SetParent (actor.visual.gameObject, -1.0F);
		effectEntity.Move (position.x, position.y, position.z);
		return effectEntity;
	}

	/// <summary>
	/// The effect is parented to the cutscene object, not to the actor, and placed at the actor's
	/// current coordinates, so it does not follow the actor afterwards.
	/// </summary>
	public EDGameEntity SetEffectAtPosition (EDCutSceneActor actor, GameObject effectPrefab) {
		EDGameEntity effectEntity = (Instantiate (effectPrefab) as GameObject).GetComponent<EDGameEntity> ();
		effectEntity.SetParent (gameObject, -1.0F);
		effectEntity.Move (actor.X (), actor.Y (), actor.Z ());
		return effectEntity;
	}

	public EDCutSceneChatManager GetChatManager () {
		return chatManager;
	}
}
