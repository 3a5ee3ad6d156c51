/*
 * A button for one hero slot that shows the slot as alive, dead or unknown, with a respawn timer
 * and a lair warning. Clicking with a hero set scrolls the view to that hero. Clicking without one
 * asks the hero spawner to respawn slot idx at once. Each click clears the matching hint. SetHero,
 * SetDead and SetUnknown switch the icons and reset the warning visuals, while ToggleAlert sets
 * one of two warning levels.
 */
using UnityEngine;

public class EDUIHeroIndicatorButton : WombatButton
{
	private EDActorHero actor;
	private WombatElement iconDead;
	private WombatElement iconUnknown;
	private WombatLabel labelTime;
	private WombatElement iconHeroHead;
	private WombatElement overlayWarning;
	private float nextUpdateAt;
	/// <summary>
	/// Slot index passed to the hero spawner for an instant respawn.
	/// </summary>
	public int idx;
	/// <summary>
	/// Warning shown: 0 none, 1 near the lair, 2 inside it. It stays -1 until ToggleAlert first
	/// runs.
	/// </summary>
	public int warningLevel = -1;

	public Sprite warningSpriteHigh;
	public Sprite warningSpriteLow;

	private SpriteRenderer spriteRenderer;
	public Material materialNormal;
	public Material materialLevel1;
	public Material materialLevel2;
	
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
		
		iconDead = FindChild<WombatElement>("icon-dead");
		iconUnknown = FindChild<WombatElement>("icon-unknown");
		labelTime = FindChild<WombatLabel>("label-time");
		iconHeroHead = FindChild<WombatElement>("icon-hero");
		overlayWarning = FindChild<WombatElement>("warning");
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		onClick += delegate(object sender, WombatInputEvent e)
		{
			EDGame g = (EDGame)manager.Game;
			if(actor != null)
			{
				g.ScrollToActor(actor, 0f);
				g.DeactivateHint(EDHintManager.ID_HERO_INDICATOR_ALIVE);
			}else{
				g.GetHeroSpawner().InstantRespawn(idx);
				g.DeactivateHint(EDHintManager.ID_HERO_INDICATOR_DEAD);
			}
		};
	}
	
	public void SetDead()
	{
		// Dropping the hero makes the next click respawn the slot instead of scrolling to it.
		actor = null;
		spriteRenderer.material = materialNormal;
		iconDead.Show();
		labelTime.Show();
		iconUnknown.Close();
		iconHeroHead.Close();
		overlayWarning.Close();
	}
	
	public void SetUnknown()
	{
		actor = null;
		spriteRenderer.material = materialNormal;
		iconUnknown.Show();
		labelTime.Show();
		iconDead.Close();
		iconHeroHead.Close();
		overlayWarning.Close();
	}
	
	public void SetHero(EDActorHero hero)
	{
		actor = hero;
		spriteRenderer.material = materialNormal;
		iconUnknown.Close();
		labelTime.Close();
		iconDead.Close();
		overlayWarning.Close();
		iconHeroHead.Show();
		iconHeroHead.GetComponent<SpriteRenderer>().sprite = hero.indicatorIcon;
	}
	
	public void ActionText(ED_ACTION_TEXT type, string txt)
	{
		EDGame g = (EDGame)manager.Game;
		
		g.ActionText(transform.parent, type, txt, new Vector3(transform.localPosition.x, transform.localPosition.y, -0.5f), 0f, null, WOMBAT_ACTION_TEXT_CURVE.Up);
	}
	
	public void ToggleAlert(bool b, int level = 0)
	{
		if(b == false)
		{
			spriteRenderer.material = materialNormal;
			overlayWarning.Close();
			warningLevel = 0;
		}else{
			// Level 0 gives the low warning; any other level gives the high one.
			if(level == 0)
			{
				spriteRenderer.material = materialLevel1;
				overlayWarning.GetComponent<SpriteRenderer>().sprite = warningSpriteLow;
				ActionText(ED_ACTION_TEXT.Damage, "Close to Lair");
				warningLevel = 1;
			}else{
				spriteRenderer.material = materialLevel2;
				overlayWarning.GetComponent<SpriteRenderer>().sprite = warningSpriteHigh;
				ActionText(ED_ACTION_TEXT.DamageCrit, "Entered Lair");
				warningLevel = 2;
			}
			overlayWarning.Show();
		}
	}
	
	public void SetTime(int n)
	{
		if(n > 0)                                 
		{
			// Two-digit padding, so 7 shows as 07; zero or less shows an ellipsis.
			labelTime.SetText(n.ToString("D2"));
		}else{
			labelTime.SetText("...");
		}
	}
}
