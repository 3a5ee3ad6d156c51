/*
 * Spawns chat bubbles above actors and allows one bubble every timeDelimiter seconds across all
 * actors, unless the request is forced. A request is dropped when the actor is outside the camera
 * scope. Accepted text gets a bubble sized by its length and cut to 20 characters. The bubble is
 * parented to the actor, handed to it, and destroyed after liveTime.
 */
using UnityEngine;

public class EDActorChatManager : MonoBehaviour {
	public GameObject chatBubbleBigPrefab;
	public GameObject chatBubbleSmallPrefab;
	public GameObject chatBubbleTinyPrefab;
	public float timeDelimiter = 15f;
	public float liveTime = 5f;
	
	private float lastBubbleAt;
	
	// SPAWN
	public EDUIChatBubble SpawnChatBubble (ED_CHAT_BUBBLE size) {
		EDUIChatBubble bubble = null;
		switch (size) {
		case ED_CHAT_BUBBLE.Small:
			bubble = (Instantiate(chatBubbleSmallPrefab) as GameObject).GetComponent<EDUIChatBubble>();
			break;
		case ED_CHAT_BUBBLE.Big:
			bubble = (Instantiate(chatBubbleBigPrefab) as GameObject).GetComponent<EDUIChatBubble>();
			break;
		case ED_CHAT_BUBBLE.Tiny:
			bubble = (Instantiate(chatBubbleTinyPrefab) as GameObject).GetComponent<EDUIChatBubble>();
			break;
		}
		
		return bubble;
	}

	public void UpdateTimeLimit () {
		lastBubbleAt = Time.time;
	}
	
	public bool ValidateTimeLimit () {
		// A zero timestamp means no bubble has been shown yet, so the first request passes.
		return lastBubbleAt == 0 || Time.time - lastBubbleAt >= timeDelimiter;
	}
	
	public void RequestChatBubbleSometimes (EDActorBase actor, string text, float chance = 0.3f) {
		if (Random.Range(0,1f) <= chance) {
			RequestChatBubble(actor, text);
		}
	}
	
	public void RequestChatBubble (EDActorBase actor, string text, bool force = false) {
		if (!actor.Game.IsInsideCameraScope(actor, 2)) {
			return;
		}
		if (force || ValidateTimeLimit()) {
			ED_CHAT_BUBBLE size = ED_CHAT_BUBBLE.Big;
			// Length picks the prefab: more than 12 characters gives Big, 4 to 12 gives Small, and
			// 3 or fewer gives Tiny. For example, "Help!" has 5 characters and gets Small.
			if (text.Length > 12) {
				size = ED_CHAT_BUBBLE.Big;
			} else if (text.Length > 3) {
				size = ED_CHAT_BUBBLE.Small;
			} else {
				size = ED_CHAT_BUBBLE.Tiny;
			}
			EDUIChatBubble bubble = SpawnChatBubble(size);
			bubble.SetText(text.Substring(0, Mathf.Min(text.Length,20)));
			bubble.transform.parent = actor.transform;
			bubble.transform.localPosition = new Vector3(0, actor.collider2D.bounds.size.y, -8f);
			Destroy(bubble.gameObject, liveTime);
			actor.SetChatBubble(bubble);
			UpdateTimeLimit();
		}
	}
}
