/*
 * Plays a one-shot scene of three heroes fleeing left from chasers. One burns, one is replaced by
 * an effect and deactivated, and one takes an arrow and plays its death animation. Phase 0 spawns
 * and scripts every actor, and phase 1 runs the scripts every frame until all report done. Phase 2
 * prints a message and moves to phase 3, where nothing happens, so the actors are never cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EDCutSceneVictory : EDCutSceneBase {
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
			Heroes = SpawnActorsInPool (charactersHeroes, delegate (EDCutSceneBase cs, int sequence) {
				return new Vector3 (cs.Right () + sequence, actorFloorOffset, 0.0F);
			});

			SetActorVisualStates (Heroes, ED_UNIT_ANIMATIONS.Panic, ED_DIRECTION.Left);

			SetActorEffect (Heroes[0], effectOnFire, Vector2.zero, new Vector3 (-0.36F, 0.5F, 0.1F));
			
			// Starts a 10-second line, then runs to the left edge. It returns true only from phase
			// 2 on, after MoveTowardsLeftEdge reports arrival.
			Heroes[0].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.Dialogue ("Ahhhhhh", 10.0F);
					actor.phase++;
				} else if (actor.phase == 1) {
					if (actor.MoveTowardsLeftEdge (1.0F)) {
						actor.phase++;
					}
					return false;
				}
				return true;
			};
			
			Heroes[1].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedAction (5.0F, delegate (EDCutSceneActor a) {
						a.MoveTowardsLeftEdge (1.0F);
					}, true);
					return false;
				}
				else if (actor.phase == 1) {
					SetActorVisualState (actor, ED_UNIT_ANIMATIONS.Idle, ED_DIRECTION.Right);
					actor.Dialogue ("Oh no!", 2.0F);
					actor.phase++;
					return false;
				}
				else if (actor.phase == 2) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Channel);
					actor.phase++;
					return false;
				}
				else if (actor.phase == 3) {
					// The empty delegate turns TimedAction into a plain 2.2-second pause.
					actor.TimedAction (2.2F, delegate (EDCutSceneActor a) {
					}, true);
					return false;
				}
				else if (actor.phase == 4) {
					// The effect hangs off the cutscene at this actor's position, so it does not
					// follow the deactivated actor. Raising the phase to 5 makes the next call
					// return true.
					SetEffectAtPosition (actor, effectGib);
					actor.Deactivate ();
					actor.phase++;
					return false;
				}
				return true;
			};
			
			Heroes[2].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.MoveTowardsLeftEdge (1.0F);
					// This hero falls exactly at the stage centre, not 1.5 units right of it as in
					// the looping chase.
					if (actor.X () <= cs.Center ()) {
						actor.phase++;
					}
					return false;
				}
				else if (actor.phase == 1) {
					actor.Dialogue ("Unnghh..", 2.0F);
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
			
			
			// Chasers start one unit apart, at Right()+0, +1 and +2.
			Chasers = SpawnActorsInPool (charactersChasers, delegate (EDCutSceneBase cs, int sequence) {
				return new Vector3 (cs.Right () + sequence, actorFloorOffset, 0.0F);
			});
			
			SetActorVisualStates (Chasers, ED_UNIT_ANIMATIONS.Walk, ED_DIRECTION.Left);
			
			// Waits 1.5 seconds, walks left for 5.2 seconds, holds the attack pose for 1 second,
			// then walks to the left edge.
			Chasers[0].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (1.5F, true);
				}
				else if (actor.phase == 1) {
					actor.TimedAction (5.2F, delegate (EDCutSceneActor a) {
						a.MoveTowardsLeftEdge (1.0F);
					}, true);
				}
				else if (actor.phase == 2) {
					actor.SetVisualAndIncreasePhase (ED_UNIT_ANIMATIONS.Attack);
				}
				else if (actor.phase == 3) {
					actor.TimedActionWait (1.0F, true);
				}
				else if (actor.phase == 4) {
					actor.SetVisualAndIncreasePhase (ED_UNIT_ANIMATIONS.Walk);
				}
				else if (actor.phase == 5) {
					actor.MoveTowardsLeftEdgeEOP (1.0F);
				}
				else {
					return true;
				}
				return false;
			};
			
			Chasers[1].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (3.0F, true);
				}
				else if (actor.phase == 1) {
					// customFlag limits the line to the first frame at which ScriptTimePassed
					// reaches 9, while the walk goes on every frame.
					if (actor.ScriptTimePassed () >= 9.0F && !actor.customFlag) {
						actor.customFlag = true;
						
						actor.Dialogue ("I smell chicken ...", 3.0F);
					}
					actor.MoveTowardsLeftEdgeEOP (1.0F);
				}
				else {
					return true;
				}
				return false;
			};
			
			Chasers[2].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (4.0F, true);
				}
				else if (actor.phase == 1) {
					actor.MoveTowardsLeftEdgeEOP (1.0F);
				}
				else {
					return true;
				}
				return false;
			};
			
			// The arrow starts at the right edge with y 0.5 and, after SpawnActor's shift, z -3.
			ProjectileArrow = SpawnActor (projectileArrow, new Vector3 (Right (), 0.5F, -2.0F));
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
					// Lodges the arrow in the "torso" object under the first child of Heroes[2]'s
					// visual. A missing object makes Find return null and this line throw.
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
			// Phase 3 has no branch, so the scene stops with its actors still in place.
			print ("Cutscene Over");
			
			phase++;
		}
	}
}
