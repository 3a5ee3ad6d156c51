/*
 * Plays a looping opening scene. Three heroes walk in from the left, talk, and walk to the right
 * edge, then flee back left in panic as chasers and a stampede effect move in from the right after
 * a 27-second wait. Phase 0 spawns everything and assigns the scripts in one frame. Phase 1 runs
 * ProgressAllActors every frame until every script reports done. Phase 2 clears the actors and
 * goes back to phase 0.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EDCutSceneIntro : EDCutSceneBase {
	public EDCutSceneActorPrefab[] charactersHeroes;
	public EDCutSceneActorPrefab[] charactersChasers;
	
	public EDCutSceneActorPrefab effectStampede;
	
	public GameObject effectOnFire;
	public GameObject effectGib;
	
	private List<EDCutSceneActor> Heroes;
	
	private List<EDCutSceneActor> Chasers;
	
	private EDCutSceneActor Stampede;
	
	public override void Progress () {
		if (phase == 0) {
			// Heroes line up behind the left edge, each slightly further forward in z: sequence 2
			// gets x Left()-2 and z -0.2, which SpawnActor turns into -1.2.
			Heroes = SpawnActorsInPool (charactersHeroes, delegate (EDCutSceneBase cs, int sequence) {
				return new Vector3 (cs.Left () - sequence, actorFloorOffset, -0.1F * sequence);
			});

			SetActorVisualStates (Heroes, ED_UNIT_ANIMATIONS.Walk, ED_DIRECTION.Right);
			
			// Several branches, such as phase 0, never increment the phase themselves, so the
			// script moves on only when the EOP or Timed call does. Until then the branch repeats
			// each frame, and so do the pose and flip calls beside it.
			Heroes[0].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.MoveTowardsLocationEOP (1.0F, 1.0F);
				}
				else if (actor.phase == 1) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					actor.Flip (ED_DIRECTION.Left);
					
					actor.TimedActionWait(1.0F, true);
				}
				else if (actor.phase == 2) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					
					actor.TimedDialog (3.0F, "Glory awaits us!", true);
				}
				else if (actor.phase == 3) {
					actor.TimedActionWait (5.0F, true);
				}
				else if (actor.phase == 4) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
					actor.Flip (ED_DIRECTION.Right);
									
					actor.MoveTowardsRightEdgeEOP (1.0F);
				}
				else if (actor.phase == 5) {
					actor.TimedActionWait(3.0F, true);
				}
				else if (actor.phase == 6) {
					actor.Flip (ED_DIRECTION.Left);
					actor.MoveTowardsLeftEdgeEOP (1.5F);
					actor.SetVisual (ED_UNIT_ANIMATIONS.Panic);
				}
				else {
					return true;
				}
				return false;
			};
			
			Heroes[1].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.MoveTowardsLocationEOP (0.0F, 1.0F);
				}
				else if (actor.phase == 1) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					
					actor.TimedActionWait(4.0F, true);
				}
				else if (actor.phase == 2) {
					// Speaks and then increments by hand, so this branch lasts a single frame.
					actor.Dialogue ("Whatever, broseph.", 3F);
					actor.phase++;
				}
				else if (actor.phase == 3) {
					actor.TimedActionWait (1.0F, true);
				}
				else if (actor.phase == 4) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
					actor.Flip (ED_DIRECTION.Right);
					actor.MoveTowardsRightEdgeEOP (1.0F);
				}
				else if (actor.phase == 5) {
					actor.TimedActionWait(8.0F, true);
				}
				else if (actor.phase == 6) {
					actor.Flip (ED_DIRECTION.Left);
					actor.MoveTowardsLeftEdgeEOP (2.0F);
					actor.SetVisual (ED_UNIT_ANIMATIONS.Panic);
					
					actor.Dialogue ("!#%$", 1.0F);
				}
				else {
					return true;
				}
				return false;
			};
			
			Heroes[2].script = delegate (EDCutSceneBase cs, EDCutSceneActor actor) {
				if (actor.phase == 0) {
					actor.MoveTowardsLocationEOP (-1.0F, 1.0F);
				}
				else if (actor.phase == 1) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					
					actor.TimedActionWait(4.0F, true);
				}
				else if (actor.phase == 2) {
					// Phase 2 only advances, costing one frame.
					actor.phase++;
				}
				else if (actor.phase == 3) {
					actor.TimedActionWait (4.0F, true);
				}
				else if (actor.phase == 4) {
					actor.Dialogue ("Come on...", 1F);
				
					actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
					actor.Flip (ED_DIRECTION.Right);
					

					actor.MoveTowardsRightEdgeEOP (1.0F);
				}
				else if (actor.phase == 5) {
					actor.TimedActionWait(3.0F, true);
				}
				else if (actor.phase == 6) {
					actor.Flip (ED_DIRECTION.Left);
					actor.MoveTowardsLeftEdgeEOP (1.5F);
					actor.SetVisual (ED_UNIT_ANIMATIONS.Panic);
				}
				else {
					return true;
				}
				return false;
			};
			
			
			Chasers = SpawnActorsInPool (charactersChasers, delegate (EDCutSceneBase cs, int sequence) {
				// Chasers start at Right() plus a random 0.3 to 1.0 times their sequence, so the
				// first is exactly at the right edge and the rest are spread unevenly.
				return new Vector3 (cs.Right () + Random.Range (0.3F, 1.0F) * sequence, actorFloorOffset, 0.0F);
			});
			
			SetActorVisualStates (Chasers, ED_UNIT_ANIMATIONS.Walk, ED_DIRECTION.Left);
			
			foreach (EDCutSceneActor actor in Chasers) {
				// The body uses only its chaser parameter, not the loop variable, so the same
				// delegate serves every chaser. Each chaser waits 27 seconds facing left in the
				// walk pose, then walks to the left edge at 1.5.
				actor.script = delegate (EDCutSceneBase cs, EDCutSceneActor chaser) {
								if (chaser.phase == 0) {
									chaser.TimedActionWait (27.0F, true);
									chaser.Flip (ED_DIRECTION.Left);
									chaser.SetVisual (ED_UNIT_ANIMATIONS.Walk);
								}
								else if (chaser.phase == 1) {
									chaser.MoveTowardsLeftEdgeEOP (1.5F);
								}
								else {
									return true;
								}
								return false;
							};
			}
			
			// Spawns one unit past the right edge, at z -3 after SpawnActor's shift. After
			// reaching the left edge it waits 10 more seconds, so the scene cannot end until then.
			Stampede = SpawnActor (effectStampede, new Vector3 (Right () + 1.0F, 0.1F, -2.0F));
			Stampede.script = delegate (EDCutSceneBase cs, EDCutSceneActor stampede) {
				if (stampede.phase == 0) {
					stampede.TimedActionWait (27, true);
				}
				else if (stampede.phase == 1) {
					stampede.MoveTowardsLeftEdgeEOP (1.5F);
				}
				else if (stampede.phase == 2) {
					stampede.TimedActionWait (10.0F, true);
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
			// Clearing lets the next frame's phase 0 spawn a new cast, so the intro loops.
			ClearActors ();
			
			phase = 0;
		} 
	}
}
