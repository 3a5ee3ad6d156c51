/*
 * A label that, after normal initialisation, shows one entry of texts picked at random.
 */
using System;
using UnityEngine;

public class WombatLabelRandomText : WombatLabel
{
	public string[] texts;
	public WombatLabelRandomText ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	void Awake()
	{
		Setup ();
	}
	
	public new void Init()
	{
		base.Init ();
		SetText (texts[UnityEngine.Random.Range(0, texts.Length)]);
	}
}
