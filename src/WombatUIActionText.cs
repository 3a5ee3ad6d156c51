/*
 * Animates a floating text as a state machine in Update. Phase 0 applies the text and works out a
 * target position and a per-second velocity. Phase 1 moves and scales toward those targets, and
 * phase 2 shakes for a while. Phase 3 starts a fade and sets a fixed exit step, and phase 4 drifts
 * the text away. Set supplies the text, curve and start point, and nothing runs until the text is
 * non-empty.
 */
using UnityEngine;
using Vexe;

public class WombatUIActionText : WombatUIBase
{
	public string           text   = string.Empty;
	public WOMBAT_ACTION_TEXT_CURVE motion;
	public float            speed  = 1f;
	public float            shakeModifier = 1f;
	public float            shakeDuration = 0.3f;
	public float            distance = 0.5f;
	public float            graceTime = 1f;
	
	public WOMBAT_UI_DIRECTION  exitDirection;
	
	public Vector3          scaleTo  = Vector3.zero;
	public Vector3          startPos  = Vector3.zero;
	
	private Vector3 motionVector = Vector3.zero;
	private Vector3 scaleVector = Vector3.zero;
	
	private TextMesh textMesh;
	
	private int phase = 0;
	private Vector3 originalScale;
	private Vector3 endPos;
	
	private WombatUITimer timer;
	
	void Start()
	{
		this.Init();
		
		this.textMesh = this.GetComponent<TextMesh>();
		
		// Removes the object after ten seconds whatever its phase; phase 3 may schedule an earlier
		// destroy.
		Destroy(this.gameObject, 10f);
		
		this.timer = new WombatUITimer();
	}
	
	void Update()
	{
		// Returns while time is stopped, so a pause freezes the text in place.
		if(text == string.Empty || Time.timeScale == 0) return;
		
		Vector3 scale = this.transform.localScale;
		Vector3 pos   = this.transform.localPosition;
		
		if(phase == 0)
		{
			// set text
			this.textMesh.text = this.text;
			
			// set postition
			this.textMesh.transform.localPosition = this.startPos;
			
			// store original scale
			this.originalScale = this.textMesh.transform.localScale;

			if(this.motion == WOMBAT_ACTION_TEXT_CURVE.Up)
			{
				this.endPos      = new Vector3(0, startPos.y + distance, 0);
				// The velocity covers the distance in 1/speed seconds. For example, distance 0.5
				// and speed 1 give 0.5 units per second, about one second of travel.
				this.motionVector = new Vector3(0, (startPos.y + distance - startPos.y) * speed, 0);
				this.exitDirection = WOMBAT_UI_DIRECTION.Up;
			}
			else if(this.motion == WOMBAT_ACTION_TEXT_CURVE.UpRight)
			{
				this.endPos      = new Vector3(startPos.x + distance, startPos.y + distance, 0);
				this.motionVector = new Vector3((startPos.x + distance - startPos.x) * speed, (startPos.y + distance - startPos.y) * speed, 0);
				this.exitDirection = WOMBAT_UI_DIRECTION.Up;
			}
			else if(this.motion == WOMBAT_ACTION_TEXT_CURVE.Down)
			{
				this.endPos      = new Vector3(0, startPos.y - distance, 0);
				this.motionVector = new Vector3(0, (startPos.y - distance - startPos.y) * speed, 0);
				this.exitDirection = WOMBAT_UI_DIRECTION.Down;
			}
			
			// With the default scaleTo of zero, phase 1 stops both scale axes at once, because it
			// only checks whether the scale has reached or passed scaleTo.
			this.scaleVector = new Vector3((scaleTo.x - scale.x) * speed, (scaleTo.y - scale.y) * speed, 0);
			
			// next phase
			phase++;
		}
		else if(phase == 1)
		{
			// x counts as arrived within 0.05 units of the target. The sign checks below stop each
			// axis once it reaches or passes its target.
			if(Mathf.Abs(endPos.x - pos.x) <= 0.05f)
			{
				this.motionVector.x = 0;
			}
			
			if(motionVector.y > 0 && pos.y >= endPos.y)
			{
				this.motionVector.y = 0;
			}
			else if(motionVector.y < 0 && pos.y <= endPos.y)
			{
				this.motionVector.y = 0;
			}

			if(motionVector.x > 0 && pos.x >= endPos.x)
			{
				this.motionVector.x = 0;
			}
			else if(motionVector.x < 0 && pos.x <= endPos.x)
			{
				this.motionVector.x = 0;
			}
			
			if(scale.x >= scaleTo.x)
			{
				this.scaleVector.x = 0;
			}
			
			if(scale.y >= scaleTo.y)
			{
				this.scaleVector.y = 0;
			}
			
			this.transform.localPosition += this.motionVector * Time.deltaTime;
			this.transform.localScale    += this.scaleVector * Time.deltaTime;
			
			// Advances once every axis has stopped. A curve other than Up, UpRight or Down leaves
			// the motion at zero from the start.
			if(this.motionVector.Equals(Vector3.zero) && this.scaleVector.Equals(Vector3.zero))
			{
				this.phase++;
			}
		}
		else if(phase == 2)
		{
			// start shake
			if(this.timer.Idle())
			{
				// The timer runs half again as long as the shake, for example 0.45 s for the
				// default 0.3 s, so the shake settles before the fade starts.
				this.timer.Set(shakeDuration * 1.5f);
				
				EffectShake shake = this.gameObject.AddComponent<EffectShake>();
				shake.power *= shakeModifier;
				shake.easeOut = 0.95f;
				shake.ShakeFor(shakeDuration, 0f);
			}
			// prepare for fading out
			else if(this.timer.Ended())
			{
				this.timer.Reset();
				this.phase++;
			}
		}
		else if(phase == 3)
		{
			EffectFade fade = this.gameObject.AddComponent<EffectFade>();
			
			// The fade speed is the inverse of graceTime, and the object is destroyed after twice
			// graceTime.
			fade.speed = 1 / graceTime;
			
			fade.FadeOut();
			
			Destroy(this.gameObject, graceTime * 2);
			
			// The exit step is computed once from this frame's deltaTime and is then added
			// unscaled every frame in phase 4. For example, distance 0.5, speed 1 and a 0.016 s
			// frame give 0.004 units per frame.
			if(exitDirection == WOMBAT_UI_DIRECTION.Up)
				this.motionVector = new Vector3(0, (pos.y + distance - pos.y) * Time.deltaTime * (speed / 2), 0);
			else if(exitDirection == WOMBAT_UI_DIRECTION.Down)
				this.motionVector = new Vector3(0, (pos.y - distance - pos.y) * Time.deltaTime * (speed / 2), 0);
			
			
			this.phase++;
		}
		else if(phase == 4)
		{
			// exit in curve
			this.transform.localPosition += motionVector;
		}
		
	}
	
	/// <summary>
	/// Only stores values; phase 0 applies them on the next unpaused Update.
	/// </summary>
	public void Set(Vector3 p, string txt, WOMBAT_ACTION_TEXT_CURVE c)
	{
		this.text = txt;
		this.motion = c;
		this.startPos = p;
	}
}
