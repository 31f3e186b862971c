using UnityEngine;

public class Corridors : MonoBehaviour {

	public static Corridors i;

	public bool stageTutorial;
	public bool stageOldBuild;
	public bool stageOverpass;
	public int currentStage;

	void Awake () {
		i = this;
	}

	// 1 faces +z, 2 +x, 3 -z, 4 -x, like Player.pDir
	public int cDir (GameObject c) {
		return Mathf.RoundToInt (c.transform.eulerAngles.y / 90f) % 4 + 1;
	}
}
