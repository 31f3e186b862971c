using UnityEngine;
using System.Collections.Generic;

public class Souls : MonoBehaviour {

	public static Souls i;

	public List<GameObject> soulPool = new List<GameObject> ();
	public int soulsInLine = 10;

	void Awake () {
		i = this;
	}

	// Souls on the course go back to the pool; those flying to the counter go back by themselves.
	public void ResetSouls () {
		foreach (Soul s in FindObjectsOfType<Soul> ()) {
			if (!s.taken && !soulPool.Contains (s.gameObject)) {
				s.ToPool ();
			}
		}
	}

	public void LaySouls (GameObject c) {
		for (int n = 0; n < soulsInLine && soulPool.Count > 0; n++) {
			soulPool [0].transform.position = c.transform.position + c.transform.forward * Corridors.i.pieceLength * ((n + 0.5f) / soulsInLine - 0.5f);
			soulPool.RemoveAt (0);
		}
	}
}
