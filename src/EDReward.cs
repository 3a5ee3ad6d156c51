using UnityEngine;

public class EDReward : EDGameEntity {

	public ED_REWARD_TYPES type;
	public int amount = 1;
	public int amountPerLevel = 0;
	public float lifetime = 2f;

	void Start () {
		Destroy(gameObject, lifetime);
	}

	// Grant - gives the player n pickups' worth at the given level and returns the amount given
	public int Grant(EDGame game, int level, int n, EDActorBase source) {
		int granted = (amount + amountPerLevel * level) * n;
		if (type == ED_REWARD_TYPES.Gold) {
			game.IncreaseStatGold(granted, true);
		} else if (type == ED_REWARD_TYPES.ChaosOrb) {
			game.IncreaseStatCrystals(granted);
		}
		return granted;
	}
}
