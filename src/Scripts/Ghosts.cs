/*
 * Keeps the stage's ghosts and places one on a newly laid piece. A ghost counts as waiting while
 * above y 10 and as out otherwise. The two flags record that OverGhost1 or OldGhost2 was placed,
 * and Update clears each flag once that ghost is back above the line.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ghosts : MonoBehaviour {

	public static Ghosts i;

	public bool overG1Spawned;
	public bool oldG2Spawned;

	Ghost[] ghosts;

	void Awake () {
		i = this;
	}

	void Start () {
		// FindObjectsOfType returns only active Ghost objects and runs once, so ghosts activated
		// later are never in this array.
		ghosts = FindObjectsOfType<Ghost> ();
	}

	void Update () {
		foreach (Ghost g in ghosts) {
			if (g.transform.position.y > 10f) {
				overG1Spawned &= g.tag != "OverGhost1";
				oldG2Spawned &= g.tag != "OldGhost2";
			}
		}
	}

	// A waiting ghost of the stage on the runner's line of a laid piece, while none of them is out.
	public void SpawnGhost (GameObject c) {
		string stage = Corridors.i.stageOldBuild ? "OldGhost" : Corridors.i.stageOverpass ? "OverGhost" : null;
		if (stage == null || c.GetComponent<Corridor> ().activated) {
			return;
		}
		List<Ghost> waiting = new List<Ghost> ();
		foreach (Ghost g in ghosts) {
			if (g.tag.StartsWith (stage)) {
				// Any ghost of this stage already out ends the call, so this method never puts out
				// a second one.
				if (g.transform.position.y <= 10f) {
					return;
				}
				waiting.Add (g);
			}
		}
		Ghost ghost = waiting [Random.Range (0, waiting.Count)];
		// Placed at the piece's x and z, at the player's current height.
		ghost.transform.position = new Vector3 (c.transform.position.x, Player.i.player.transform.position.y, c.transform.position.z);
		overG1Spawned |= ghost.tag == "OverGhost1";
		oldG2Spawned |= ghost.tag == "OldGhost2";
	}

	public void ResetGhosts () {
		foreach (Ghost g in ghosts) {
			g.Reset ();
		}
		overG1Spawned = false;
		oldG2Spawned = false;
	}
}
