/*
 * MonoBehaviour whose Start and Update hooks are empty, so it adds no behaviour.
 */
using UnityEngine;
using Wombat.Geom;

public class WombatUIGameObjectScale : MonoBehaviour
{

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
