using UnityEngine;
using System.Collections.Generic;

public class Souls : MonoBehaviour {

	public static Souls i;

	public List<GameObject> soulPool = new List<GameObject> ();

	void Awake () {
		i = this;
	}
}
