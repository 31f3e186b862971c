using UnityEngine;

public class Ghosts : MonoBehaviour {

	public static Ghosts i;

	public bool overG1Spawned;
	public bool oldG2Spawned;

	void Awake () {
		i = this;
	}
}
