/*
 * Base effect component whose IsActive reports enabled; subclasses may override it.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	virtual public bool IsActive () {
		return enabled;
	}
}
