/*
 * Spawns a speech bubble parented to a cutscene actor's visual and destroys it after the given
 * duration.
 */
using UnityEngine;

public class EDCutSceneChatManager : EDActorChatManager {
	
	public void RequestChatBubble (EDCutSceneActor actor, string text, Vector3 offset, float duration) {
		
		// Over 12 characters gives Big, 4 to 12 gives Small, and 3 or fewer gives Tiny; "Wait up
		// you guys!" (17) is Big.
		ED_CHAT_BUBBLE type = text.Length > 12 ? ED_CHAT_BUBBLE.Big : (text.Length > 3 ? ED_CHAT_BUBBLE.Small : ED_CHAT_BUBBLE.Tiny);
		EDUIChatBubble bubble = SpawnChatBubble (type);
		bubble.SetText (text.Substring (0, Mathf.Min (text.Length, 20)));
		bubble.transform.parent = actor.visual.transform;
		bubble.transform.localPosition = new Vector3 (offset.x, offset.y, -1.0F);
		GameObject.Destroy (bubble.gameObject, duration);
	}
}
