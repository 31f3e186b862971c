/*
 * Drives the runner: while a run is playing, each frame moves it along one of four world axes and
 * adds the distance to DataControl. The item methods set effect flags, count each use per
 * character, and start a named timer coroutine that undoes the effect. Breaking a shield gives one
 * second of invincibility. A fall or a death ends the run through MainControl.GameOver. Selecting
 * a character or costume is checked against DataManager and then refreshes the menu. ResetPlayer
 * stops every coroutine and puts back the start state before a new run.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	public static Player i;

	public GameObject player;
	/// <summary>
	/// 2 moves right, 3 back and 4 left; 1 and any other value move forward.
	/// </summary>
	public int pDir = 1;
	public RaycastHit hit;

	public bool usingShield;
	public bool usingBooster;
	public bool usingMagnet;
	public bool usingSoulPlus;
	public bool usingScorePlus;
	public bool usingSoulShield;
	public bool invincible;
	public bool pFalling;

	public float speed = 10f;
	public float slowSpeed = 7f;
	public float itemTime = 5f;

	/// <summary>
	/// Holds speed normally and slowSpeed while item 4's timer runs.
	/// </summary>
	float currentSpeed;
	/// <summary>
	/// Kept as a float so that fractions of a metre add up; DataControl only gets the truncated
	/// whole metres.
	/// </summary>
	float metres;
	Vector3 startPosition;

	void Awake () {
		i = this;
		// The start position is captured once here, and ResetPlayer returns the player to it.
		startPosition = player.transform.position;
		currentSpeed = speed;
	}

	void Update () {
		if (!MainControl.i.playing || pFalling) {
			return;
		}
		Vector3 dir = Vector3.forward;
		if (pDir == 2) {
			dir = Vector3.right;
		} else if (pDir == 3) {
			dir = Vector3.back;
		} else if (pDir == 4) {
			dir = Vector3.left;
		}
		// The step scales with frame time: at speed 10 and a deltaTime of 0.02 the player moves
		// 0.2 units.
		float step = currentSpeed * Time.deltaTime;
		player.transform.position += dir * step;

		int before = DataControl.i.distance;
		metres += step;
		DataControl.i.distance = (int)metres;
		if (MenuControl.i.gaugeA.enabled && MenuControl.i.gaugeB.enabled && MenuControl.i.gaugeC.enabled && MenuControl.i.gaugeD.enabled) {
			// Adds only the whole metres crossed this frame, and only while all four gauges are
			// enabled. Going from 9.9 to 10.1 metres adds 1.
			DataControl.i.distanceWith4Gauges += (int)metres - before;
		}
	}

	public void ResetPlayer () {
		// Stopping coroutines keeps an item timer or Recover from the last run from clearing flags
		// in the next one.
		StopAllCoroutines ();
		player.transform.position = startPosition;
		player.transform.eulerAngles = new Vector3 (0, 0, 0);
		pDir = 1;
		usingShield = false;
		usingBooster = false;
		usingMagnet = false;
		usingSoulPlus = false;
		usingScorePlus = false;
		usingSoulShield = false;
		invincible = false;
		pFalling = false;
		currentSpeed = speed;
		metres = 0;
	}

	public bool CheckCollideSoul () {
		// Casts 1 unit along the player's facing, not along pDir's axis, against layer mask bit
		// 10. The result is stored in hit.
		return Physics.Raycast (player.transform.position, player.transform.forward, out hit, 1f, 1 << 10);
	}

	public bool CheckCollideItem () {
		return Physics.Raycast (player.transform.position, player.transform.forward, out hit, 1f, 1 << 11);
	}

	// Items

	public void UseItem1 () {
		// The shield has no timer and lasts until StopShield.
		usingShield = true;
		// Both per-character use counters go up for each item taken.
		DataControl.i.usedShield [DataControl.i.selectedCharacter]++;
		DataControl.i.gUsedShield [DataControl.i.selectedCharacter]++;
	}

	public void UseItem2 () {
		usingBooster = true;
		invincible = true;
		DataControl.i.usedBoost [DataControl.i.selectedCharacter]++;
		DataControl.i.gUsedBoost [DataControl.i.selectedCharacter]++;
		StartCoroutine ("EndItem", 2);
	}

	public void UseItem3 () {
		usingMagnet = true;
		DataControl.i.usedMagnet [DataControl.i.selectedCharacter]++;
		DataControl.i.gUsedMagnet [DataControl.i.selectedCharacter]++;
		StartCoroutine ("EndItem", 3);
	}

	public void UseItem4 () {
		// Slowing has no flag of its own; its timer restores speed.
		currentSpeed = slowSpeed;
		DataControl.i.usedSlow [DataControl.i.selectedCharacter]++;
		DataControl.i.gUsedSlow [DataControl.i.selectedCharacter]++;
		StartCoroutine ("EndItem", 4);
	}

	public void UseItem5 () {
		usingSoulPlus = true;
		DataControl.i.usedSoulPlus [DataControl.i.selectedCharacter]++;
		DataControl.i.gUsedSoulPlus [DataControl.i.selectedCharacter]++;
		StartCoroutine ("EndItem", 5);
	}

	public void UseItem6 () {
		usingScorePlus = true;
		DataControl.i.usedScorePlus [DataControl.i.selectedCharacter]++;
		DataControl.i.gUsedScorePlus [DataControl.i.selectedCharacter]++;
		StartCoroutine ("EndItem", 6);
	}

	// Only the newest timer of an item ends it, so an item taken again runs its full time.
	int[] itemTimers = new int[7];

	IEnumerator EndItem (int n) {
		// If item 3 is taken at 0 s (timer 1) and again at 3 s (timer 2), the first coroutine
		// wakes at 5 s, sees 1 ≠ 2 and exits, and the second clears the magnet at 8 s.
		int timer = ++itemTimers [n];
		yield return new WaitForSeconds (itemTime);
		if (timer != itemTimers [n]) {
			yield break;
		}
		if (n == 2) {
			usingBooster = false;
			invincible = false;
		} else if (n == 3) {
			usingMagnet = false;
		} else if (n == 4) {
			currentSpeed = speed;
		} else if (n == 5) {
			usingSoulPlus = false;
		} else if (n == 6) {
			usingScorePlus = false;
		}
	}

	// A broken shield leaves the player untouchable for a moment, so the same hit is not taken twice.
	public void StopShield () {
		usingShield = false;
		StartCoroutine ("Recover");
	}

	public void StopSoulShield () {
		usingSoulShield = false;
		StartCoroutine ("Recover");
	}

	IEnumerator Recover () {
		invincible = true;
		yield return new WaitForSeconds (1f);
		// After the second, invincibility stays on only if a booster is still running.
		invincible = usingBooster;
	}

	// Death

	public void PlayerClash (string type) {
		// Only "Fall" is handled, and only once per run, because pFalling is set at once.
		if (type == "Fall" && !pFalling) {
			// an overpass floor has counted Kim's fall itself (Corridor.DetectFall)
			if (MenuControl.i.dieType != 16 || DataControl.i.selectedCharacter != 2 || !DataControl.i.kimM12 [0]) {
				DataControl.i.dieByFall [DataControl.i.selectedCharacter]++;
			}
			// Setting pFalling before PlayerDie also stops Update from moving the player.
			pFalling = true;
			PlayerDie ();
		}
	}

	public void PlayerDie () {
		// Once the run has ended, a further death plays nothing and does not call GameOver again.
		if (!MainControl.i.playing) {
			return;
		}
		// The die animation plays only when the clip exists.
		if (player.animation ["Die"] != null) {
			player.animation.Play ("Die");
		}
		MainControl.i.GameOver ();
	}

	// Controls

	public void Jump () {
		player.animation.Play ("Jump");
	}

	public void Slide () {
		CharacterAni.i.ani.Play ("Sliding");
	}

	// Character

	public void SelectCharacter (int n) {
		// An unlocked character is saved and the menus are refreshed. A locked one is only
		// remembered in selectedLockedCharacter.
		if (DataManager.i.CharacterUnlocked (n)) {
			DataControl.i.selectedCharacter = n;
			DataControl.i.SaveSelectedCharacterData ();
			MenuControl.i.ApplyCharacterData ();
			MenuControl.i.ApplyCostumeData ();
			MenuControl.i.SetCostumePurchaseButton ();
			MenuControl.i.ApplyUpgradeData (DataControl.i.selectedUpgrade);
		} else {
			DataControl.i.selectedLockedCharacter = n;
		}
	}

	/// <summary>
	/// Applies to the current character; whether or not the costume is owned, the costume view and
	/// purchase button are refreshed.
	/// </summary>
	public void SelectCostume (int n) {
		int c = DataControl.i.selectedCharacter;
		if (DataManager.i.CostumeOwned (c, n)) {
			DataControl.i.selectedCostume [c] = n;
			DataControl.i.SaveSelectedCharacterData ();
		} else {
			DataControl.i.selectedLockedCostume [c] = n;
		}
		MenuControl.i.ApplyCostumeData ();
		MenuControl.i.SetCostumePurchaseButton ();
	}
}
