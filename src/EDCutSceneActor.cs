using UnityEngine;

public delegate bool EDCutSceneActorScript(EDCutSceneBase cs, EDCutSceneActor actor);
public delegate void EDCutSceneActorAction(EDCutSceneActor actor);

// A scripted actor of a cutscene: its visual, moved in the cutscene's space, with its script run every frame.
public class EDCutSceneActor {
	public EDCutSceneActorScript script;
	public float scriptTime;
	public int phase;
	public bool customFlag;
	public EDUnitBase visual;

	private EDCutSceneBase cutScene;
	// The phase whose timed action is running and when it started.
	private int timedPhase = -1;
	private float timedStart;
	// Scripts may ask for a line every frame of a phase: one bubble at a time is shown.
	private float dialogueUntil;

	public EDCutSceneActor (EDCutSceneBase cutScene, EDUnitBase visual) {
		this.cutScene = cutScene;
		this.visual = visual;
	}

	public void SetParent (GameObject parent) {
		visual.SetParent(parent);
	}

	public void Move (float x, float y, float z) {
		visual.Move(x, y, z);
	}

	public float X () {
		return visual.transform.localPosition.x;
	}

	public float Y () {
		return visual.transform.localPosition.y;
	}

	public float Z () {
		return visual.transform.localPosition.z;
	}

	public void SetVisual (ED_UNIT_ANIMATIONS v) {
		visual.SetVisual(v);
	}

	public void Flip (ED_DIRECTION dir) {
		visual.Flip(dir);
	}

	public void SetVisualAndIncreasePhase (ED_UNIT_ANIMATIONS v) {
		SetVisual(v);
		phase++;
	}

	public void Deactivate () {
		visual.gameObject.SetActive(false);
	}

	public bool MoveTowardsLeftEdge (float speed) {
		if (X() < cutScene.Left()) return true;
		visual.MoveRelative(-Time.deltaTime * speed, 0);
		return false;
	}

	public bool MoveTowardsRightEdge (float speed) {
		if (X() > cutScene.Right()) return true;
		visual.MoveRelative(Time.deltaTime * speed, 0);
		return false;
	}

	public void MoveTowardsLeftEdgeEOP (float speed) {
		if (MoveTowardsLeftEdge(speed)) phase++;
	}

	public void MoveTowardsRightEdgeEOP (float speed) {
		if (MoveTowardsRightEdge(speed)) phase++;
	}

	public void MoveTowardsLocationEOP (float x, float speed) {
		float step = Time.deltaTime * speed;
		if (Mathf.Abs(x - X()) <= step) {
			visual.MoveX(x);
			phase++;
		} else {
			visual.MoveRelative(x > X() ? step : -step, 0);
		}
	}

	public bool TimedActionWait (float seconds, bool increasePhase) {
		return TimedAction(seconds, null, null, increasePhase);
	}

	public bool TimedAction (float seconds, EDCutSceneActorAction everyFrame, bool increasePhase) {
		return TimedAction(seconds, null, everyFrame, increasePhase);
	}

	// Called every frame of a phase: onStart runs on its first frame, everyFrame until the seconds have passed.
	public bool TimedAction (float seconds, EDCutSceneActorAction onStart, EDCutSceneActorAction everyFrame, bool increasePhase) {
		if (timedPhase != phase) {
			timedPhase = phase;
			timedStart = Time.time;
			if (onStart != null) onStart(this);
		}
		if (Time.time - timedStart < seconds) {
			if (everyFrame != null) everyFrame(this);
			return false;
		}
		if (increasePhase) phase++;
		return true;
	}

	public bool TimedDialog (float seconds, string text, bool increasePhase) {
		return TimedAction(seconds, delegate (EDCutSceneActor a) {
			a.Dialogue(text, seconds);
		}, null, increasePhase);
	}

	public void Dialogue (string text, float duration) {
		if (Time.time < dialogueUntil) return;
		dialogueUntil = Time.time + duration;
		cutScene.GetChatManager().RequestChatBubble(this, text, new Vector3(0, visual.Height(), 0), duration);
	}

	public float ScriptTimePassed () {
		return Time.time - scriptTime;
	}
}
