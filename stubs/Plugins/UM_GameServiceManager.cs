// Stand-in for the mobile plug-in's game services (Ultimate Mobile UM_GameServiceManager): a local sign-in that keeps
// the player's best submitted score per leaderboard; the show-UI calls print what they would show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	private UM_ConnectionState state = UM_ConnectionState.DISCONNECTED;
	private Dictionary<string, DataEventHandlerFunction> listeners = new Dictionary<string, DataEventHandlerFunction>();
	private Dictionary<string, long> scores = new Dictionary<string, long>();

	public UM_ConnectionState ConnectionSate { get { return state; } }

	public void addEventListener(string name, DataEventHandlerFunction fn)
	{
		DataEventHandlerFunction all;
		listeners.TryGetValue(name, out all);
		listeners[name] = all + fn;
	}

	public void Connect()
	{
		if (state == UM_ConnectionState.CONNECTED) return;
		state = UM_ConnectionState.CONNECTED;
		Dispatch("player_connected");
	}

	public void Diconnect()
	{
		if (state == UM_ConnectionState.DISCONNECTED) return;
		state = UM_ConnectionState.DISCONNECTED;
		Dispatch("player_disconnected");
	}

	public void SubmitScore(string id, long score)
	{
		long best;
		scores[id] = scores.TryGetValue(id, out best) ? Math.Max(best, score) : score;
	}

	public long GetCurrentPlayerScore(string id)
	{
		long score;
		scores.TryGetValue(id, out score);
		return score;
	}

	// The local player is the only one on a board: first once a score is on it.
	public int GetCurrentPlayerRank(string id) { return scores.ContainsKey(id) ? 1 : 0; }

	public void ShowLeaderBoardsUI()
	{
		Debug.Log("Game services: leaderboards (" + scores.Count + ")");
		foreach (string id in scores.Keys) ShowLeaderBoardUI(id);
	}

	public void ShowLeaderBoardUI(string id)
	{
		Debug.Log("Game services: leaderboard " + id + ": score " + GetCurrentPlayerScore(id) + ", rank " + GetCurrentPlayerRank(id));
	}

	public void ShowAchivmentsUI() { Debug.Log("Game services: achievements (none unlocked)"); }

	private void Dispatch(string name)
	{
		DataEventHandlerFunction all;
		if (listeners.TryGetValue(name, out all)) all(new CEvent(name));
	}
}

public enum UM_ConnectionState
{
	DISCONNECTED,
	CONNECTING,
	CONNECTED
}
