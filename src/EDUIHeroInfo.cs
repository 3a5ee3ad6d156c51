/*
 * A hero info window that builds a class-specific panel for a hero. Setup maps each configured
 * hero class to its panel prefab. Set destroys any previous panel, instantiates the prefab for the
 * hero's class as a child and fills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDUIHeroInfo : WombatElement
{
	public EDUIHeroInfoPanelPrefab[] prefabs;
	private WombatButton buttonClose;
	private EDUIHeroInfoPanel panel;
	
	private Dictionary<ED_HERO_CLASSES, EDUIHeroInfoPanelPrefab> prefabsDict;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	public void Setup()
	{
		base.Setup();
		
		prefabsDict = new Dictionary<ED_HERO_CLASSES, EDUIHeroInfoPanelPrefab>();
		
		buttonClose = FindChild<WombatButton>("button-close");
		
		foreach(EDUIHeroInfoPanelPrefab p in prefabs)
			prefabsDict[p.heroClass] = p;
	}
	public void Init()
	{
		base.Init();
		
		buttonClose.onClick += delegate(object sender, WombatInputEvent e)
		{                                        
			Close();
		};
	}
	
	public void Set(EDActorHero actor)
	{
		if(panel != null)
			GameObject.Destroy(panel.gameObject);
		
		EDUIHeroInfoPanelPrefab p;
		prefabsDict.TryGetValue(actor.heroClass, out p);
		// With no prefab for the class the window stays empty, because the old panel is already
		// destroyed.
		if(p == null)
		{
			Debug.Log("Couldnt load hero info prefab");
			return;
		}
		panel = (Instantiate(p.prefab) as GameObject).GetComponent<EDUIHeroInfoPanel>();
		panel.transform.parent = this.transform;
		panel.transform.localPosition = new Vector3(0, 0, -0.1f);
		panel.Set(actor);
	}
}
