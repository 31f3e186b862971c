/*
 * Exposes the character's Animation to other scripts through the static i that Awake sets.
 */
using UnityEngine;

public class CharacterAni : MonoBehaviour {

	public static CharacterAni i;

	public Animation ani;

	void Awake () {
		i = this;
	}
}
