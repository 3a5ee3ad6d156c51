/*
 * A floor component that adds gold on a timer. Set must run before the first Update, as Update
 * reads the config and floor it stores. Each payout adds the config's gold to the game and shows a
 * gold text at the floor's centre.
 */
using UnityEngine;

// The floor yields gold at an interval
public class EDFloorBedrockEffectGoldVein : MonoBehaviour {

	private EDBedrockConfigGoldVein config;
	private EDFloor Floor;
	private float nextGold;

	public void Set (EDBedrockConfigGoldVein c) {
		config = c;
		Floor = GetComponent<EDFloor>();
		nextGold = Time.time + config.interval;
	}

	void Update () {
		if (Time.time < nextGold) {
			return;
		}
		// The next payout is counted from the frame that paid, so with an interval of 30 a payout
		// at 130.2 schedules the next at 160.2.
		nextGold = Time.time + config.interval;
		Floor.Game.IncreaseStatGold(config.gold, true);
		Floor.Game.ActionText(Floor.transform, ED_ACTION_TEXT.Gold, "+" + config.gold, new Vector3(Floor.GetCenterRegionSpawnPoint(), 1.5f, -6f));
	}
}
