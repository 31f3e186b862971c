/*
 * Recycles a fixed ring of stage pieces as the player runs. While playing, once the player is more
 * than pieceLength past the first piece, that piece moves to just after the last one and takes its
 * rotation, and LayCorridor refills it with a fall type, items, souls and a ghost. ResetCorridors
 * lines every piece up again from this object and lays souls only. Player, Souls, PlayItems,
 * Ghosts and MainControl are reached through their static i.
 */
using UnityEngine;

public class Corridors : MonoBehaviour {

	public static Corridors i;

	public bool stageTutorial;
	public bool stageOldBuild;
	public bool stageOverpass;
	public int currentStage;

	// The stage's pieces in their order, laid one after another from this object along its forward
	public GameObject[] pieces;
	public float pieceLength;

	/// <summary>
	/// Index of the piece the player is currently on; it advances modulo the piece count, so the
	/// ring wraps from the last piece back to 0.
	/// </summary>
	int first;

	void Awake () {
		i = this;
	}

	void Update () {
		if (!MainControl.i.playing) {
			return;
		}
		GameObject c = pieces [first];
		// The dot product with the piece's forward measures how far along it the player is: with
		// 30 m pieces at z 0 to 150 and the player at z 31, piece 0 moves to z 180 and first
		// becomes 1.
		if (Vector3.Dot (Player.i.player.transform.position - c.transform.position, c.transform.forward) > pieceLength) {
			GameObject last = pieces [(first + pieces.Length - 1) % pieces.Length];
			c.transform.position = last.transform.position + last.transform.forward * pieceLength;
			c.transform.eulerAngles = last.transform.eulerAngles;
			first = (first + 1) % pieces.Length;
			LayCorridor (c);
		}
	}

	public void ResetCorridors () {
		for (int n = 0; n < pieces.Length; n++) {
			pieces [n].transform.position = transform.position + transform.forward * pieceLength * n;
			pieces [n].transform.eulerAngles = transform.eulerAngles;
			pieces [n].GetComponent<Corridor> ().Reset ();
			Souls.i.LaySouls (pieces [n]);
		}
		first = 0;
	}

	void LayCorridor (GameObject c) {
		Corridor corridor = c.GetComponent<Corridor> ();
		corridor.Reset ();
		// Only pieces tagged for the current stage fall; Random.Range with ints excludes 13, so
		// fallType runs 1 to 12.
		if ((stageOldBuild && c.tag == "OldS") || (stageOverpass && c.tag == "OverS")) {
			corridor.activated = true;
			corridor.fallType = Random.Range (1, 13);
		}
		PlayItems.i.SpawnItem (c);
		PlayItems.i.SpawnEventItem (c);
		Souls.i.LaySouls (c);
		Ghosts.i.SpawnGhost (c);
	}

	// 1 faces +z, 2 +x, 3 -z, 4 -x, like Player.pDir
	public int cDir (GameObject c) {
		// eulerAngles.y runs from 0 to 360: 90 gives 2 and 270 gives 4, and 359.9 rounds to 4,
		// which % 4 turns back into 1.
		return Mathf.RoundToInt (c.transform.eulerAngles.y / 90f) % 4 + 1;
	}
}
