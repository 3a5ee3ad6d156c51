/*
 * Inspector pairing of a hero class with its info panel prefab.
 */
using UnityEngine;
using System;

[Serializable]
public class EDUIHeroInfoPanelPrefab
{
	public ED_HERO_CLASSES heroClass;
	public GameObject prefab;
}
