/*
 * Base components that position and mirror a game object. EDGameEntity moves it in local space and
 * mirrors it left or right, either by the sign of its x scale or by a 180 degree turn about z.
 * EDGameVisualEntity adds a visual built once from a prefab as a child, with its Animator and
 * sprite renderers switched on or off together and its size read from the renderer or 2D collider.
 */
using UnityEngine;

public class EDGameEntity : MonoBehaviour {

	public string uid;
	public bool flipAdjust = false;
	[HideInInspector]
	public bool flipped = false;
	public int flipDirection;
	public bool flipByRotate = false;
	// Use this for initialization
	void Start () {
	}

	public EDGameEntity Flip(ED_DIRECTION dir) {
		return Flip((int)dir);
	}

	/// <summary>
	/// With dir 1 the x scale is positive when flipAdjust is set and negative otherwise; any other
	/// dir gives the opposite. The scale keeps its magnitude, so 2 becomes -2 or stays 2.
	/// </summary>
	public EDGameEntity Flip(int dir) {
		Vector3 scale = transform.localScale;
		float currentScale = Mathf.Abs(scale.x);
		if(flipAdjust) {
			if(!flipByRotate) {
				transform.localScale = new Vector3((dir==1)?currentScale:-currentScale, scale.y, scale.z);
			} else {
				transform.rotation = Quaternion.Euler(0,0,dir == 1?0:180);
			}
		} else {
			if(!flipByRotate) {
				transform.localScale = new Vector3((dir==1)?-currentScale:currentScale, scale.y, scale.z);
			} else {
				transform.rotation = Quaternion.Euler(0,0,dir==1?180:0);
			}
		}
		// The direction is stored before return so callers can chain calls.
		flipDirection = dir;
		return this;
	}

	public void ResetFlip() {
		Vector3 scale = transform.localScale;
		// The x scale becomes exactly 1, dropping any previous magnitude as well as the mirroring.
		transform.localScale = new Vector3(1, scale.y, scale.z);
	}

	public void MoveX(float x) {
		transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
	}
	public void Move(float x, float y) {
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
	}
	public void Move(float x, float y, float z) {
		transform.localPosition = new Vector3(x, y, z);
	}
	public void MoveRelative(float x, float y) {
		transform.localPosition += new Vector3(x,y,0);
	}
	public void SetParent(GameObject parent, float z = -1) {
		transform.parent = parent.transform;
		// Setting the world position first places local x where world x 0 falls in the parent; y
		// then becomes 0.1 and z the given value.
		transform.position = new Vector3(0, 0, z);
		transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, z);
	}

	public Rect MyBounds() {
		// Reads the renderer's world bounds in x and y, with no z.
		return new Rect(renderer.bounds.min.x, renderer.bounds.min.y, renderer.bounds.size.x, renderer.bounds.size.y);
	}
}

public class EDGameVisualEntity : EDGameEntity {

	[HideInInspector]
	public GameObject CurrentVisual;
	public bool hidden = false;
	public GameObject smartVisual;
	[HideInInspector]
	public Animator Anim;
	public Vector3 initialScale;

	public virtual bool SetSmartVisual(int visual) {
		// The visual is created only once; later calls keep the existing one, and a zero
		// initialScale keeps the prefab's scale.
		if(CurrentVisual == null && smartVisual != null) {
			CurrentVisual = Instantiate(smartVisual) as GameObject;
			CurrentVisual.transform.parent = transform;
			CurrentVisual.transform.localPosition = Vector3.zero;
			if(initialScale != Vector3.zero) {
				CurrentVisual.transform.localScale = initialScale;
			}
			Anim = CurrentVisual.GetComponent<Animator>();
			// Smart visuals face right at positive scale, so flipAdjust is set to match Flip.
			flipAdjust = true;
		}
		// The return value is false in every case.
		return false;
	}

	public void Hide() {
    }

	public void Show() {
    }

	/// <summary>
	/// Turns off the Animator and every sprite renderer under the visual, so nothing of it is drawn
	/// or animated.
	/// </summary>
	public void Hide_() {
		if(Anim != null) {
			Anim.enabled = false;
		}
		if(CurrentVisual != null) {
			foreach (SpriteRenderer l in CurrentVisual.GetComponentsInChildren<SpriteRenderer>()) {
				l.enabled = false;
			}
		}
	}

	public void Show_() {
		if(Anim != null) {
			Anim.enabled = true;
		}
		if(CurrentVisual != null) {
			foreach (SpriteRenderer l in CurrentVisual.GetComponentsInChildren<SpriteRenderer>()) {
				l.enabled = true;
			}
		}
	}

	public float Height() {
		// These size readers need CurrentVisual to be set; they take the renderer's bounds, else
		// the 2D collider's, else 0.
		if(CurrentVisual.renderer == null) {
			if(CurrentVisual.collider2D != null) {
				return CurrentVisual.collider2D.bounds.size.y;
			} 
		} else {
			return CurrentVisual.renderer.bounds.size.y;
		}
		return 0;
	}

	public float Width() {
		if(CurrentVisual.renderer == null) {
			if(CurrentVisual.collider2D != null) {
				return CurrentVisual.collider2D.bounds.size.x;
			} 
		} else {
			return CurrentVisual.renderer.bounds.size.x;
		}
		return 0;
	}

	public float Left() {
		if(CurrentVisual.renderer == null) {
			if(CurrentVisual.collider2D != null) {
				return CurrentVisual.collider2D.bounds.min.x;
			} 
		} else {
			return CurrentVisual.renderer.bounds.min.x;
		}
		return 0;
	}

	public float Right() {
		if(CurrentVisual.renderer == null) {
			if(CurrentVisual.collider2D != null) {
				return CurrentVisual.collider2D.bounds.max.x;
			} 
		} else {
			return CurrentVisual.renderer.bounds.max.x;
		}
		return 0;
	}
}
