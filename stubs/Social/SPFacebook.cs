// Stand-in for the Facebook sign-in plug-in (SPFacebook): signs in a local player, keeps the friends a test
// or the example gives it, ranks them by score, and raises the plug-in's events and messages at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SPFacebook : MonoBehaviour {

	static SPFacebook _instance;

	public static SPFacebook instance {
		get {
			if (!_instance)
				_instance = new GameObject ("SPFacebook").AddComponent<SPFacebook> ();
			return _instance;
		}
	}

	public event Action OnAuthCompleted = delegate { };
	public event Action OnUserDataLoaded = delegate { };
	public event Action OnUserDataLoadFailed = delegate { };
	public event Action<bool> OnFocusChanged = delegate { };
	public event Action<bool> OnAppRequestCompleted = delegate { };

	public bool IsLoggedIn { get; private set; }
	public FacebookUserInfo userInfo { get; private set; }

	public List<FacebookUserInfo> friendsRank = new List<FacebookUserInfo> ();

	List<FacebookUserInfo> friends = new List<FacebookUserInfo> ();
	GameObject eventReceiver;

	public void Login (string scopes) {
		IsLoggedIn = true;
		userInfo = new FacebookUserInfo { id = "me", name = "Player" };
		OnAuthCompleted ();
	}

	public void LoadUserData () {
		if (IsLoggedIn)
			OnUserDataLoaded ();
		else
			OnUserDataLoadFailed ();
	}

	public void setEventReceiver (GameObject receiver) {
		eventReceiver = receiver;
	}

	public void LoadUserScore () {
		eventReceiver.SendMessage ("OnUserScoreLoaded", IsLoggedIn);
	}

	public void removeFriendsData () {
		friendsRank.Clear ();
	}

	public void LoadFriendsInfo (int limit) {
		if (!IsLoggedIn) {
			eventReceiver.SendMessage ("OnFriendDataLoadFailed");
			return;
		}

		List<FacebookUserInfo> sorted = new List<FacebookUserInfo> (friends);
		sorted.Sort ((a, b) => b.score.CompareTo (a.score));

		friendsRank.Clear ();
		for (int n = 0; n < sorted.Count && n < limit; n++) {
			sorted[n].rank = n + 1;
			friendsRank.Add (sorted[n]);
		}

		eventReceiver.SendMessage ("OnFriendsDataLoaded");
	}

	public void AppRequest () {
		Debug.Log ("Facebook app request to friends");
		OnAppRequestCompleted (IsLoggedIn);
	}

	public void AppRequest (string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title) {
		Debug.Log ("Facebook app request \"" + title + "\": " + message + (to != null ? " to " + string.Join (",", to) : ""));
		OnAppRequestCompleted (IsLoggedIn);
	}

	// Stand-in only: gives the player a friend with a score.
	public void AddFriend (string name, int score) {
		friends.Add (new FacebookUserInfo { id = "friend" + (friends.Count + 1), name = name, score = score });
	}

	// Stand-in only: the app gained or lost focus.
	public void ChangeFocus (bool focus) {
		OnFocusChanged (focus);
	}
}
