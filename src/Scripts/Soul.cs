/*
 * Drives one collectible of a tagged kind. While the game plays, each frame it may upgrade its
 * texture, be pulled toward the player by the magnet, be collected on contact, or be recycled once
 * the player has passed it. Collecting adds an amount to DataControl's totals, chosen by tag and
 * current texture. The object then flies to moveTarget, and iTween calls ToPool when that flight
 * ends. ToPool parks the object at y 30 and resets its state, and Update skips anything above y 5.
 */
using UnityEngine;

public class Soul : MonoBehaviour {

	/// <summary>
	/// Holds the instance whose Awake ran last, so with several pickups only that one is reachable
	/// through it.
	/// </summary>
	public static Soul i;

	public Animation ani;
	public Vector3 uiPosition;
	public GameObject moveTarget;
	public Camera gameCamera;
	public GameObject forLayer;

	/// <summary>
	/// Set on collection or pass-by and cleared in ToPool. While it is true, Update returns early
	/// and PassSoul does not pool the object again.
	/// </summary>
	public bool taken = false;
	/// <summary>
	/// Set once UseMagnet starts pulling the object, and only then does Update check whether the
	/// player has moved past it.
	/// </summary>
	public bool magnetized = false;

	/// <summary>
	/// Each tag has three tier textures. TakenSoul compares the current one by reference to pick
	/// the reward, and ToPool restores the lowest tier.
	/// </summary>
	public Renderer soulRenderer;
	public Texture blueSoul;
	public Texture yellowSoul;
	public Texture redSoul;

	public Texture whiteSong;
	public Texture greenSong;
	public Texture pinkSong;

	public Texture blueCandy;
	public Texture yellowCandy;
	public Texture redCandy;

	public Texture blueLoll;
	public Texture yellowLoll;
	public Texture redLoll;

	public Texture blueGinger;
	public Texture yellowGinger;
	public Texture brownGinger;

	public Texture blueStaff;
	public Texture yellowStaff;
	public Texture redStaff;

	void Awake () {
		i = this;
	}

	void Update () {
		// Pooled objects sit at y 30 (see ToPool), so the height check skips them, along with
		// taken objects and every frame outside play.
		if (!MainControl.i.playing || taken || transform.position.y > 5f) {
			return;
		}
		// Soul plus swaps in the top-tier texture, which TakenSoul later reads to award the
		// largest amount for that tag.
		if (Player.i.usingSoulPlus) {
			if (tag == "Soul") {
				soulRenderer.material.mainTexture = redSoul;
			} else if (tag == "Song") {
				soulRenderer.material.mainTexture = pinkSong;
			} else if (tag == "Candy") {
				soulRenderer.material.mainTexture = redCandy;
			} else if (tag == "Lollipop") {
				soulRenderer.material.mainTexture = redLoll;
			} else if (tag == "Staffcandy") {
				soulRenderer.material.mainTexture = redStaff;
			} else if (tag == "Gingerbread") {
				soulRenderer.material.mainTexture = brownGinger;
			}
		}
		if (Player.i.usingMagnet) {
			UseMagnet ();
			// A magnetized object that ends up behind the player is collected even without
			// contact. pDir 1 to 4 compare along +z, +x, -z and -x; for pDir 1, an object z below
			// the player's z counts as behind.
			if (magnetized) {
				if (Player.i.pDir == 1 && transform.position.z - Player.i.player.transform.position.z < 0) {
					TakenSoul ();
				} else if (Player.i.pDir == 2 && transform.position.x - Player.i.player.transform.position.x < 0) {
					TakenSoul ();
				} else if (Player.i.pDir == 3 && Player.i.player.transform.position.z - transform.position.z < 0) {
					TakenSoul ();
				} else if (Player.i.pDir == 4 && Player.i.player.transform.position.x - transform.position.x < 0) {
					TakenSoul ();
				}
			}
		}
		// TakeSoul runs first. If it collects the object, taken is already true when PassSoul
		// runs, so PassSoul leaves the flying object alone.
		TakeSoul ();
		PassSoul ();
	}
	public void TakeSoul () {
		// Relies on Player's latest collision check, so only the object that check hit is
		// collected.
		if (Player.i.CheckCollideSoul () && Player.i.hit.collider.gameObject == gameObject) {
			TakenSoul ();
		}
	}
	public void PassSoul () {
		// The object goes back to the pool uncollected when the player is more than 3 units past
		// it along the travel direction and within 4 units sideways. For example, with pDir 1,
		// player z 10 and object z 6 give 4 > 3, so it is pooled.
		if (Player.i.pDir == 1 && (Mathf.Abs (Player.i.player.transform.position.x - transform.position.x) < 4f) && (Player.i.player.transform.position.z - transform.position.z > 3f) && !taken) {
			taken = true;
			ToPool ();
		} else if (Player.i.pDir == 2 && (Mathf.Abs (Player.i.player.transform.position.z - transform.position.z) < 4f) && (Player.i.player.transform.position.x - transform.position.x > 3f) && !taken) {
			taken = true;
			ToPool ();
		} else if (Player.i.pDir == 3 && (Mathf.Abs (Player.i.player.transform.position.x - transform.position.x) < 4f) && (transform.position.z - Player.i.player.transform.position.z > 3f)&& !taken) {
			taken = true;
			ToPool ();
		} else if (Player.i.pDir == 4 && (Mathf.Abs (Player.i.player.transform.position.z - transform.position.z) < 4f) && (transform.position.x - Player.i.player.transform.position.x > 3f) && !taken) {
			taken = true;
			ToPool ();
		}
	}
	public void UseMagnet () {
		// The pull starts when the object is within 4 units sideways and 3 vertically, and less
		// than 10 units ahead; objects behind also pass that last test. MoveUpdate retargets every
		// frame to a point 1 unit above the player.
		if (Player.i.pDir == 1 && (Mathf.Abs (Player.i.player.transform.position.x - transform.position.x) < 4f) && (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 3f) && (transform.position.z - Player.i.player.transform.position.z < 10f)) {
			magnetized = true;
			iTween.MoveUpdate (gameObject, new Vector3 (Player.i.player.transform.position.x, Player.i.player.transform.position.y + 1f, Player.i.player.transform.position.z), 1f);
		} else if (Player.i.pDir == 2 && (Mathf.Abs (Player.i.player.transform.position.z - transform.position.z) < 4f) && (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 3f) && (transform.position.x - Player.i.player.transform.position.x < 10f)) {
			magnetized = true;
			iTween.MoveUpdate (gameObject, new Vector3 (Player.i.player.transform.position.x, Player.i.player.transform.position.y + 1f, Player.i.player.transform.position.z), 1f);
		} else if (Player.i.pDir == 3 && (Mathf.Abs (Player.i.player.transform.position.x - transform.position.x) < 4f) && (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 3f) && (Player.i.player.transform.position.z - transform.position.z < 10f)) {
			magnetized = true;
			iTween.MoveUpdate (gameObject, new Vector3 (Player.i.player.transform.position.x, Player.i.player.transform.position.y + 1f, Player.i.player.transform.position.z), 1f);
		} else if (Player.i.pDir == 4 && Mathf.Abs (Player.i.player.transform.position.z - transform.position.z) < 4f && Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 3f && Player.i.player.transform.position.x - transform.position.x < 10f) {
			magnetized = true;
			iTween.MoveUpdate (gameObject, new Vector3 (Player.i.player.transform.position.x, Player.i.player.transform.position.y + 1f, Player.i.player.transform.position.z), 1f);
		}
	}
	public void TakenSoul () {
		// The reward is the tier value times soulMultiply, added to both gainedSoul and tempSoul.
		// Soul, Candy and Staffcandy give 3/2/1, and Song, Lollipop and Gingerbread give 4/3/2,
		// with any other texture getting the lowest value. For example, a red Soul with
		// soulMultiply 2 adds 6 to each total.
		taken = true;
		SoundControl.i.getSoul.Play ();
		if (tag == "Soul") {
			if (soulRenderer.material.mainTexture == redSoul) {
				DataControl.i.gainedSoul += 3 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 3 * DataControl.i.soulMultiply;
			} else if (soulRenderer.material.mainTexture == yellowSoul) {
				DataControl.i.gainedSoul += 2 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 2 * DataControl.i.soulMultiply;
			} else {
				DataControl.i.gainedSoul += 1 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 1 * DataControl.i.soulMultiply;
			}
		} else if (tag == "Song") {
			if (soulRenderer.material.mainTexture == pinkSong) {
				DataControl.i.gainedSoul += 4 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 4 * DataControl.i.soulMultiply;
			} else if (soulRenderer.material.mainTexture == greenSong) {
				DataControl.i.gainedSoul += 3 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 3 * DataControl.i.soulMultiply;
			} else {
				DataControl.i.gainedSoul += 2 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 2 * DataControl.i.soulMultiply;
			}
		} else if (tag == "Candy") {
			if (soulRenderer.material.mainTexture == redCandy) {
				DataControl.i.gainedSoul += 3 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 3 * DataControl.i.soulMultiply;
			} else if (soulRenderer.material.mainTexture == yellowCandy) {
				DataControl.i.gainedSoul += 2 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 2 * DataControl.i.soulMultiply;
			} else {
				DataControl.i.gainedSoul += 1 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 1 * DataControl.i.soulMultiply;
			}
		} else if (tag == "Lollipop") {
			if (soulRenderer.material.mainTexture == redLoll) {
				DataControl.i.gainedSoul += 4 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 4 * DataControl.i.soulMultiply;
			} else if (soulRenderer.material.mainTexture == yellowLoll) {
				DataControl.i.gainedSoul += 3 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 3 * DataControl.i.soulMultiply;
			} else {
				DataControl.i.gainedSoul += 2 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 2 * DataControl.i.soulMultiply;
			}
		} else if (tag == "Staffcandy") {
			if (soulRenderer.material.mainTexture == redStaff) {
				DataControl.i.gainedSoul += 3 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 3 * DataControl.i.soulMultiply;
			} else if (soulRenderer.material.mainTexture == yellowStaff) {
				DataControl.i.gainedSoul += 2 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 2 * DataControl.i.soulMultiply;
			} else {
				DataControl.i.gainedSoul += 1 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 1 * DataControl.i.soulMultiply;
			}
		} else if (tag == "Gingerbread") {
			if (soulRenderer.material.mainTexture == brownGinger) {
				DataControl.i.gainedSoul += 4 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 4 * DataControl.i.soulMultiply;
			} else if (soulRenderer.material.mainTexture == yellowGinger) {
				DataControl.i.gainedSoul += 3 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 3 * DataControl.i.soulMultiply;
			} else {
				DataControl.i.gainedSoul += 2 * DataControl.i.soulMultiply;
				DataControl.i.tempSoul += 2 * DataControl.i.soulMultiply;
			}
		}
		// Screen x maps to the range -aspect to +aspect, and screen y maps to 39 to 41, at z 6.5.
		// At 16:9 the screen centre becomes (0, 40, 6.5).
		uiPosition = gameCamera.WorldToScreenPoint (transform.position);
		transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
		transform.position = new Vector3 (-(float)Screen.width / (float)Screen.height + 2 * ((float)Screen.width / (float)Screen.height) * (uiPosition.x / Screen.width), 39 + 2 * (uiPosition.y / Screen.height), 6.5f);
		// Layer 8 stays set for the flight, and ToPool puts it back to 0.
		forLayer.layer = 8;
		iTween.ScaleTo (gameObject, new Vector3 (0.15f, 0.15f, 0.15f), 1f);
		// iTween calls ToPool by name through oncomplete, so renaming that method stops the object
		// being recycled after it is collected.
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (moveTarget.transform.position.x - 0.2f, moveTarget.transform.position.y - 0.22f, moveTarget.transform.position.z), "time", 1f, "oncomplete", "ToPool"));
	}
	public void ToPool () {
		// Resets scale and parks the object at (-10, 30, -10), above the y 5 cutoff in Update.
		// localPosition is set last, so it decides the final spot when the object has a parent.
		transform.localScale = new Vector3 (1f, 1f, 1f);
		transform.position = new Vector3 (-10, 30, -10);
		transform.localPosition = new Vector3 (-10, 30, -10);
		transform.eulerAngles = new Vector3 (0, 0, 0);
		forLayer.layer = 0;
		// Clearing both flags lets the pooled object behave as fresh when it is placed again.
		taken = false;
		magnetized = false;
		if (tag == "Soul") {
			soulRenderer.material.mainTexture = blueSoul;
		} else if (tag == "Song") {
			soulRenderer.material.mainTexture = whiteSong;
		} else if (tag == "Candy") {
			soulRenderer.material.mainTexture = blueCandy;
		} else if (tag == "Lollipop") {
			soulRenderer.material.mainTexture = blueLoll;
		} else if (tag == "Staffcandy") {
			soulRenderer.material.mainTexture = blueStaff;
		} else if (tag == "Gingerbread") {
			soulRenderer.material.mainTexture = blueGinger;
		}
		// Stops the PlayAni coroutine started by name and rewinds the animation before the object
		// goes back into Souls' pool.
		StopCoroutine ("PlayAni");
		ani.Stop ();
		ani.Rewind ();
		Souls.i.soulPool.Add (gameObject);
	}
}
