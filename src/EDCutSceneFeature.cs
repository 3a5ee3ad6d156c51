/*
 * Plays a looping chase in which heroes flee left from chasers and an arrow. Phase 0 spawns every
 * actor past the stage's right edge and gives each a script. Phase 1 runs the scripts every frame
 * until all report done. Phase 2 clears the actors and returns to phase 0, so the scene replays.
 * Each script keeps its own actor.phase, which is advanced either by the script itself or inside
 * the timed and movement calls it makes.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EDCutSceneFeature : EDCutSceneBase {
	public EDCutSceneActorPrefab[] charactersHeroes;
	public EDCutSceneActorPrefab[] charactersChasers;
	
	public EDCutSceneActorPrefab projectileArrow;
	
	public GameObject effectOnFire;
	public GameObject effectGib;
	
	private List<EDCutSceneActor> Heroes;
	
	private List<EDCutSceneActor> Chasers;
	
	private EDCutSceneActor ProjectileArrow;
	
	public override void Setup () {
		base.Setup ();
	}
	
	public override void Progress () {
		if (phase == 0) {
			// Heroes start one unit apart beyond the right edge, at Right()+0, +1 and +2.
			Heroes = SpawnActorsInPool (charactersHeroes, delegate (EDCutSceneBase cs, int sequence) {
				return new Vector3 (cs.Right () + sequence, actorFloorOffset, 0.0F);
			});

			SetActorVisualStates (Heroes, ED_UNIT_ANIMATIONS.Panic, ED_DIRECTION.Left);

			SetActorEffect (Heroes[0], effectOnFire, Vector2.zero, new Vector3 (-0.36F, 0.5F, 0.1F));
			
			// The scripts index Heroes[0] to [2], so the hero pool needs at least three prefabs.
			// Phase 0 only bumps the phase, costing one frame, before the run to the left edge.
			Heroes[0].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.phase++;
				}
				else if (actor.phase == 1) {
					if (actor.MoveTowardsLeftEdge (1.0F)) {
						actor.phase++;
					}
				}
				else {
					return true;
				}
				return false;
			};
			
			Heroes[1].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.phase++;
				}
				else if (actor.phase == 1) {
					if (actor.MoveTowardsLeftEdge (1.0F)) {
						actor.phase++;
					}
				}
				else {
					return true;
				}
				return false;
			};
			
			// Stops running once it is within 1.5 units right of centre, switches to the death
			// animation, then slides left for 0.5 seconds. It reports done only once its phase
			// passes 2, which only TimedAction can bring about here.
			Heroes[2].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.MoveTowardsLeftEdge (1.0F);
					if (actor.X () <= cs.Center () + 1.5F) {
						actor.phase++;
					}
					return false;
				}
				else if (actor.phase == 1) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Death);
					actor.phase++;
					return false;
				}
				else if (actor.phase == 2) {
					actor.TimedAction (0.5F, delegate (EDCutSceneActor a) {
						a.MoveTowardsLeftEdge (0.5F);
					}, true);
					return false;
				}
				return true;
			};
			
			
			// Chasers are packed closer together, 0.75 units apart: Right()+0, +0.75 and +1.5.
			Chasers = SpawnActorsInPool (charactersChasers, delegate (EDCutSceneBase cs, int sequence) {
				return new Vector3 (cs.Right () + 0.75F * sequence, actorFloorOffset, 0.0F);
			});
			
			SetActorVisualStates (Chasers, ED_UNIT_ANIMATIONS.Walk, ED_DIRECTION.Left);
			
			// The script never advances phase 0 itself, so the 4.5-second wait ends only through
			// TimedActionWait.
			Chasers[0].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (4.5F, true);
				}
				else if (actor.phase == 1) {
					if (actor.MoveTowardsLeftEdge (1.0F)) {
						actor.phase++;
					}
				}
				else {
					return true;
				}
				return false;
			};
			
			Chasers[1].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (4.5F, true);
				}
				else if (actor.phase == 1) {
					if (actor.MoveTowardsLeftEdge (1.0F)) {
						actor.phase++;
					}
				}
				else {
					return true;
				}
				return false;
			};
			
			Chasers[2].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (4.5F, true);
				}
				else if (actor.phase == 1) {
					if (actor.MoveTowardsLeftEdge (1.0F)) {
						actor.phase++;
					}
				}
				else {
					return true;
				}
				return false;
			};
			
			// With SpawnActor's -1 shift the arrow sits at z -3, against -1 for the characters
			// spawned at z 0.
			ProjectileArrow = SpawnActor (projectileArrow, new Vector3 (Right (), 0.25F, -2.0F));
			ProjectileArrow.script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (3.7F, true);
				}
				else if (actor.phase == 1) {
					actor.TimedAction (0.73F, delegate (EDCutSceneActor a) {
						a.MoveTowardsLeftEdge (1.0F);							
					}, true);
				}
				else if (actor.phase == 2) {
					// Lodges the arrow in the third hero's "torso" object under the first child of
					// its visual. If that object is missing, Find returns null and this line
					// throws.
					actor.SetParent (Heroes[2].visual.transform.GetChild (0).Find ("torso").gameObject);
					actor.Move (-0.1F, 0.3F, 0.1F);
					actor.phase++;
				}
				else {
					return true;
				}
				return false;
			};
			
			phase++;
		} 
		else if (phase == 1) {
			if (ProgressAllActors ()) {
				phase++;
			}
		}
		else if (phase == 2) {
			print ("Cutscene Over");
			
			// Destroying all actors lets phase 0 spawn a fresh set on the next frame, so the scene
			// repeats.
			ClearActors ();
			phase = 0;
		}
	}
}
