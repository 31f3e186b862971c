// Stand-in for the Google Play games plug-in (GooglePlayManager): keeps the best score per leaderboard, the
// unlocked achievements and the cloud save slots, and prints what the real service would show.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : MonoBehaviour {

	static GooglePlayManager _instance;

	public static GooglePlayManager instance {
		get {
			if (!_instance)
				_instance = new GameObject ("GooglePlayManager").AddComponent<GooglePlayManager> ();
			return _instance;
		}
	}

	public Dictionary<string, int> bestScores = new Dictionary<string, int> ();
	public List<string> unlockedAchievements = new List<string> ();
	public Dictionary<int, string> cloudSlots = new Dictionary<int, string> ();

	public void submitScoreById (string leaderboardId, int score) {
		int best;
		if (!bestScores.TryGetValue (leaderboardId, out best) || score > best)
			bestScores[leaderboardId] = score;
	}

	public void showLeaderBoardById (string leaderboardId) {
		int best;
		bestScores.TryGetValue (leaderboardId, out best);
		Debug.Log ("Leaderboard " + leaderboardId + ": best score " + best);
	}

	public void showAchivmentsUI () {
		Debug.Log ("Achievements unlocked: " + string.Join (", ", unlockedAchievements));
	}

	public void UnlockAchievement (string achievementId) {
		if (!unlockedAchievements.Contains (achievementId))
			unlockedAchievements.Add (achievementId);
	}

	public void SaveToCloud (int slot, string data) {
		cloudSlots[slot] = data;
	}
}
