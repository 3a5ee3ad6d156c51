/*
 * Plays a one-shot ending with three idle heroes near the stage centre who speak and walk to the
 * right edge one after another. Phase 0 spawns and scripts them, and phase 1 runs their scripts
 * until all report done. Phase 2 only moves to phase 3, where Progress does nothing, so the actors
 * stay on stage and the scene never repeats.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EDCutSceneLoss : EDCutSceneBase {
	public EDCutSceneActorPrefab[] charactersHeroes;
	
	private List<EDCutSceneActor> Heroes;
	
	public override void Setup () {
		base.Setup ();
	}
	
	public override void Progress () {
		if (phase == 0) {
			// Sequence 0 goes to Center()-1, sequence 1 to Center()-0.5, and every later index to
			// Center()+1, so a fourth hero would overlap the third.
			Heroes = SpawnActorsInPool (charactersHeroes, delegate (EDCutSceneBase cs, int sequence) {
				if (sequence == 0) {
					return new Vector3 (cs.Center () - 1.0F, actorFloorOffset, 0.0F);
				}
				else if (sequence == 1) {
					return new Vector3 (cs.Center () - 0.5F, actorFloorOffset, 0.0F);
				}
				return new Vector3 (cs.Center () + 1.0F, actorFloorOffset, 0.0F);
			});

			SetActorVisualStates (Heroes, ED_UNIT_ANIMATIONS.Idle, ED_DIRECTION.Right);
			
			Heroes[0].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (9.0F, true);
					
					// customFlag makes the "..." line and the Stunned pose happen once, on the
					// first frame of the 9-second wait at which ScriptTimePassed reaches 6.
					if (actor.ScriptTimePassed () >= 6.0F && !actor.customFlag) {
						actor.customFlag = true;
						
						actor.Dialogue ("...", 1.0F);
						actor.SetVisual (ED_UNIT_ANIMATIONS.Stunned);
						
					}
					
				}
				else if (actor.phase == 1) {
					
					// Speaks, switches to walking and advances, so this branch lasts one frame.
					actor.Dialogue ("Wait up you guys!", 2.0F);
					actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
					actor.phase++;
				}
				else if (actor.phase == 2) {
					actor.MoveTowardsRightEdgeEOP (1.0F);
				}
				else {
					return true;
				}
				return false;
			};
			
			Heroes[1].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.TimedActionWait (2.0F, true);
				}
				else if (actor.phase == 1) {
					// Runs for 3 seconds with two delegates: one sets the walk pose facing right,
					// the other moves towards the right edge.
					actor.TimedAction (3.0F, delegate (EDCutSceneActor a) {
						a.SetVisual (ED_UNIT_ANIMATIONS.Walk);
						a.Flip (ED_DIRECTION.Right);
					},  delegate (EDCutSceneActor a) {
						a.MoveTowardsRightEdge (1.0F);
					}, true);
				}
				else if (actor.phase == 2) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					actor.TimedDialog (2.0F, "Dibs on this.", true);
				}
				else if (actor.phase == 3) {
					// The script itself never increments here, so it reaches phase 4 only through
					// SetVisualAndIncreasePhase.
					actor.SetVisualAndIncreasePhase (ED_UNIT_ANIMATIONS.Walk);
				}
				else if (actor.phase == 4) {
					actor.MoveTowardsRightEdgeEOP (1.0F);
				}
				else {
					return true;
				}
				return false;
			};
			
			Heroes[2].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.Flip (ED_DIRECTION.Left);
					actor.phase++;
				}
				else if (actor.phase == 1) {
					actor.TimedDialog (2.0F, "Glorious!", true);
				}
				else if (actor.phase == 2) {
					actor.TimedActionWait (1.5F, true);
				}
				else if (actor.phase == 3) {
					actor.Flip (ED_DIRECTION.Right);
					actor.TimedActionWait (4.0F, true);
				}
				else if (actor.phase == 4) {
					actor.Dialogue ("Share, friend.",  2.0F);
					
					actor.SetVisualAndIncreasePhase (ED_UNIT_ANIMATIONS.Walk);
				}
				else if (actor.phase == 5) {
					actor.MoveTowardsRightEdgeEOP (1.0F);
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
			phase++;
		}
	}
}
