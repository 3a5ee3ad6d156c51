/*
 * On an actor's death event, rolls each reward prefab against its chance. On success it spawns up
 * to five copies flung up from the actor's X, grants each one and totals gold and chaos orbs for
 * floating text. rewards, amounts and chance are parallel arrays matched by index.
 */
using UnityEngine;

public class EDActorAIRewardOnDeath : MonoBehaviour
{

	public GameObject[] rewards;
	public int[] amounts;
	public float[] chance;
	




	// Constructor
	void Start () {}
	void Update () {}




	// Interface
	private void OnDeathEvent(EDActorDeathEvent ev)
	{
		int index = 0;
		int goldTotal = 0;
		int orbTotal = 0;
		foreach(GameObject go in rewards)
		{
			int current = index++;
			// A chance of 0.3 passes when the roll is at most 0.3, and a chance of 1 always
			// passes.
			if(Random.Range(0f, 1f) > chance[current])
				continue;
			int amt = amounts[current];
			GameObject[] old = new GameObject[amt];
			// Both spawning and granting stop at five copies, even when amounts is larger.
			for(int i = 0; i < amt && i < 5; i++)
			{
				EffectParabolic ep = (Instantiate(go) as GameObject).GetComponent<EffectParabolic>();
				EDReward reward = ep.GetComponent<EDReward>();
				reward.SetParent(ev.Actor.transform.parent.gameObject, -1);
				reward.Move(ev.Actor.X(), 0.1f, -2f);
				reward.transform.position = new Vector3(reward.transform.position.x, reward.transform.position.y, -2f);
				ep.force = new Vector2(Random.Range(-80, 80), Random.Range(550, 650));
				ep.forceTime = 1;
				foreach(GameObject o in old)
				{
					if(o == null)
						continue;
					// Each new copy ignores collisions with earlier copies of the same reward, so
					// they don't push against each other.
					Physics2D.IgnoreCollision(reward.GetComponent<Collider2D>(), o.GetComponent<Collider2D>());
				}
				old[i] = reward.gameObject;
				// The level passed to Grant is capped at 10.
				int granted = reward.Grant(ev.Actor.Game, Mathf.Min(ev.Actor.StatLevel(), 10), 1, ev.Actor);
				if(reward.type == ED_REWARD_TYPES.Gold)
					goldTotal += granted;
				else if(reward.type == ED_REWARD_TYPES.ChaosOrb)
					orbTotal += granted;
			}
		}
		if(goldTotal > 0)
			ev.Actor.ActionText(ED_ACTION_TEXT.Gold, "+" + goldTotal);
		if(orbTotal > 0)
			ev.Actor.ActionText(ED_ACTION_TEXT.Crystal, "+" + orbTotal);
	}
}
