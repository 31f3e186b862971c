/*
 * Drives a floor segment that collapses as the player nears it. Each frame Update checks the tag
 * and height, and while the game is playing and the segment is activated it calls PlayOld or
 * PlayOver according to the Corridors stage flags. Those start the collapse clip once when
 * DetectApproach reports the player close, then every frame DetectFall tests the player against up
 * to three hole rectangles and triggers a fall death. Deactivate rewinds the clip once the player
 * is well past and pays a soul bonus through PassBonus, and Reset rewinds it and returns fallType
 * to 1. The fields moved, activated and fallType carry the state between these steps.
 */
using UnityEngine;

public class Corridor : MonoBehaviour {
	
	/// <summary>
	/// Static reference set by every instance in Awake, so it points at whichever Corridor woke
	/// last.
	/// </summary>
	public static Corridor i;
	public Animation ani;
	
	/// <summary>
	/// Set once the collapse clip has started, so the sound and clip start only once per approach;
	/// Deactivate and Reset clear it.
	/// </summary>
	public bool moved = false;
	/// <summary>
	/// PlayOld and PlayOver run only while this is true; Deactivate and Reset set it back to false.
	/// </summary>
	public bool activated = false;
	public bool changed = false;
	
	/// <summary>
	/// One-based choice of clip and hole row: fType[fallType-1] and row fallType-1 of the size
	/// tables, so it must lie in 1 to 12 or the lookups throw. For example, 2 selects "RS" and its
	/// row.
	/// </summary>
	public int fallType = 1;
	public GameObject floorEffect;
	/// <summary>
	/// Clip names played on ani, in the same order as the rows of fSizeI and fSizeO.
	/// </summary>
	string[] fType = { "LSRS", "RS", "LS", "RL", "LL", "LLRS1", "LSRL1", "LLRS2", "LSRL2", "LLRL1", "LLRL2", "LSRSx2" };
	/// <summary>
	/// Each row packs three hole rectangles of four values each, passed to DetectFall as
	/// half-width, half-depth, lateral offset and forward offset. A rectangle whose depth is 0 can
	/// never match, because DetectFall needs the forward distance to be below it, so trailing zeros
	/// mean fewer holes. PlayOld reads this table.
	/// </summary>
	float[,] fSizeI = { {1.3f, 2.3f, 0f, 0.5f, 0f, 0, 0f, 0, 0f, 0f, 0f, 0f}, //LSRS
						{0.6f, 4.5f, 0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //RS
						{0.6f, 4.5f, -0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //LS
						{0.6f, 9.5f, 0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //RL
						{0.6f, 9.5f, -0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //LL
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, -0.8f, 5.5f, 0f, 0f, 0f, 0f}, //LLRS1
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, 5.5f, 0f, 0f, 0f, 0f}, //LSRL1
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, -0.8f, -4.5f, 0f, 0f, 0f, 0f}, //LLRS2
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, -4.5f, 0f, 0f, 0f, 0f}, //LSRL2
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, -4.5f, 0.6f, 4f, -0.8f, 5.5f}, //LLRL1
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, 5.5f, 0.6f, 4f, -0.8f, -4.5f}, //LLRL2
						{1.3f, 2f, 0f, -6.5f, 1.3f, 2f, 0f, 7.5f, 0f, 0f, 0f, 0f} //LSRSx2
						};
	/// <summary>
	/// Same layout as fSizeI, read by PlayOver.
	/// </summary>
	float[,] fSizeO = { {1.3f, 2.3f, 0f, 0.5f, 0f, 0, 0f, 0, 0f, 0f, 0f, 0f}, //LSRS
						{0.6f, 4.5f, 0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //RS
						{0.6f, 4.5f, -0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //LS
						{0.6f, 9.5f, 0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //RL
						{0.6f, 9.5f, -0.8f, 0.5f, 0, 0, 0, 0, 0f, 0f, 0f, 0f}, //LL
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, -0.8f, 5.5f, 0f, 0f, 0f, 0f}, //LLRS1
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, 5.5f, 0f, 0f, 0f, 0f}, //LSRL1
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, -0.8f, -4.5f, 0f, 0f, 0f, 0f}, //LLRS2
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, -4.5f, 0f, 0f, 0f, 0f}, //LSRL2
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, -4.5f, 0.6f, 4f, -0.8f, 5.5f}, //LLRL1
						{1.3f, 2.3f, 0f, 0.5f, 0.6f, 4f, 0.8f, 5.5f, 0.6f, 4f, -0.8f, -4.5f}, //LLRL2
						{1.3f, 2f, 0f, -6.5f, 1.3f, 2f, 0f, 7.5f, 0f, 0f, 0f, 0f} //LSRSx2
						};
	
	void Awake () {
		i = this;
		// Objects tagged NewS never fetch the Animation, and Update returns early for them, so
		// they never touch ani.
		if (gameObject.tag != "NewS") {
			ani = GetComponent<Animation> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Segments above 3 on y and NewS segments do nothing this frame.
		if (transform.position.y > 3 || gameObject.tag == "NewS") {
			return;
		}
		if (gameObject.tag == "OverS"|| gameObject.tag == "OldS") {
			if (MainControl.i.playing == true && activated == true) {
				if (Corridors.i.stageOldBuild == true) {
					PlayOld (fallType);
				}
				if (Corridors.i.stageOverpass == true) {
					PlayOver (fallType);
				}

			}
			
				// Runs each frame for OverS and OldS segments at this height, even when not
				// playing, so the floor effect follows the booster state.
				if (Player.i.usingBooster == true) {
					floorEffect.SetActive (true);
				} else {
					floorEffect.SetActive (false);
				}

			// Called every frame; it returns at once unless activated is true.
			Deactivate ();
		}
	}
	
	public void PlayOld (int n) {
		if (DetectApproach (23) == true && moved == false) {
			SoundControl.i.groundFall2.Play ();
			// Speed is set back to 1 because a rewind by Deactivate or Reset leaves the clip at
			// -1.
			ani [fType [n - 1]].speed = 1;
			ani.Play (fType [n - 1]);
			moved = true;
		}
		// Checked every frame while activated, both before and after the collapse starts.
		DetectFall (fSizeI [n - 1, 0], fSizeI [n - 1, 1], fSizeI [n - 1, 2], fSizeI [n - 1, 3], fSizeI [n - 1, 4], fSizeI [n - 1, 5], fSizeI [n - 1, 6], fSizeI [n - 1, 7], fSizeI [n - 1, 8], fSizeI [n - 1, 9], fSizeI [n - 1, 10], fSizeI [n - 1, 11]);
	}
	
	public void PlayOver (int n) {
		if (DetectApproach (23) == true && moved == false) {
			// Same flow as PlayOld, with the groundFall sound and the fSizeO table.
			SoundControl.i.groundFall.Play ();
			ani [fType [n - 1]].speed = 1;
			ani.Play (fType [n - 1]);
			moved = true;
		}
		DetectFall (fSizeO [n - 1, 0], fSizeO [n - 1, 1], fSizeO [n - 1, 2], fSizeO [n - 1, 3], fSizeO [n - 1, 4], fSizeO [n - 1, 5], fSizeO [n - 1, 6], fSizeO [n - 1, 7], fSizeO [n - 1, 8], fSizeO [n - 1, 9], fSizeO [n - 1, 10], fSizeO [n - 1, 11]);
	}
	
	/// <summary>
	/// True when the player, heading in direction pDir 1 to 4, is within 5 units sideways and 2.5
	/// vertically and the segment lies less than d ahead along the travel axis. Only an upper bound
	/// is applied, so a segment already behind the player also counts. For pDir 1 with segment z 30
	/// and player z 10, 30 - 10 = 20 &lt; 23 gives true. Any other pDir gives false.
	/// </summary>
	public bool DetectApproach (float d) {
		if (Player.i.pDir == 1) {
			if (Mathf.Abs (Player.i.player.transform.position.x - transform.position.x) < 5) {
				if (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 2.5) {
					if (transform.position.z - Player.i.player.transform.position.z < d) {
						return true;
					}
				}
			}
			return false;
		} else if (Player.i.pDir == 2) {
			if (Mathf.Abs (Player.i.player.transform.position.z - transform.position.z) < 5) {
				if (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 2.5) {
					if (transform.position.x - Player.i.player.transform.position.x < d) {
						return true;
					}
				}
			}
			return false;
		} else if (Player.i.pDir == 3) {
			if (Mathf.Abs (Player.i.player.transform.position.x - transform.position.x) < 5) {
				if (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 2.5) {
					if (Player.i.player.transform.position.z - transform.position.z < d) {
						return true;
					}
				}
			}
			return false;
		} else if (Player.i.pDir == 4) {
			if (Mathf.Abs (Player.i.player.transform.position.z - transform.position.z) < 5) {
				if (Mathf.Abs (Player.i.player.transform.position.y - transform.position.y) < 2.5) {
					if (Player.i.player.transform.position.x - transform.position.x < d) {
						return true;
					}
				}
			}
			return false;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Tests the player position against three rectangles around the segment, swapping axes and
	/// mirroring offset signs per pDir so the table values apply in every heading. Width uses &lt;=
	/// and depth uses &lt;.
	/// </summary>
	public void DetectFall (float w1, float d1, float aw1, float ad1, float w2, float d2, float aw2, float ad2, float w3, float d3, float aw3, float ad3) {
		// Invincible players skip the test entirely.
		if (Player.i.invincible == true) {
			return;
		}
		if (Player.i.pDir == 1) {
			if (Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x + aw1)) <= w1 && Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z + ad1)) < d1
				|| Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x + aw2)) <= w2 && Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z + ad2)) < d2
				|| Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x + aw3)) <= w3 && Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z + ad3)) < d3) {
				// A jump still in its first 80 percent of normalized time carries the player over
				// the hole.
				if (Player.i.player.animation.IsPlaying ("Jump") == true && Player.i.player.animation ["Jump"].normalizedTime < 0.8f) {
					return;
				}
				// OverS segments report die type 16 and others 3, set before PlayerClash runs.
				if (gameObject.tag == "OverS") {
					// The fall counter rises only for character 2 with kimM12[0] set and the
					// player not already falling.
					if (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[0] == true && Player.i.pFalling == false) {
						DataControl.i.dieByFall [DataControl.i.selectedCharacter]++;
					}
					MenuControl.i.dieType = 16;
				} else {
					MenuControl.i.dieType = 3;
				}
				Player.i.PlayerClash ("Fall");
			} else {
				return;
			}
		} else if (Player.i.pDir == 2) {
			// For pDir 2 the travel axis is x, and the lateral offset is subtracted on z.
			if (Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z - aw1)) <= w1 && Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x + ad1)) < d1
				|| Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z - aw2)) <= w2 && Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x + ad2)) < d2
				|| Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z - aw3)) <= w3 && Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x + ad3)) < d3) {
				if (Player.i.player.animation.IsPlaying ("Jump") == true && Player.i.player.animation ["Jump"].normalizedTime < 0.8f) {
					return;
				}
				if (gameObject.tag == "OverS") {
					if (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[0] == true && Player.i.pFalling == false) {
						DataControl.i.dieByFall [DataControl.i.selectedCharacter]++;
					}
					MenuControl.i.dieType = 16;
				} else {
					MenuControl.i.dieType = 3;
				}
				Player.i.PlayerClash ("Fall");
			} else {
				return;
			}
		} else if (Player.i.pDir == 3) {
			// For pDir 3 the travel is toward negative z, so both offsets are subtracted.
			if (Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x - aw1)) <= w1 && Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z - ad1)) < d1
				|| Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x - aw2)) <= w2 && Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z - ad2)) < d2
				|| Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x - aw3)) <= w3 && Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z - ad3)) < d3) {
				if (Player.i.player.animation.IsPlaying ("Jump") == true && Player.i.player.animation ["Jump"].normalizedTime < 0.8f) {
					return;
				}
				if (gameObject.tag == "OverS") {
					if (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[0] == true && Player.i.pFalling == false) {
						DataControl.i.dieByFall [DataControl.i.selectedCharacter]++;
					}
					MenuControl.i.dieType = 16;
				} else {
					MenuControl.i.dieType = 3;
				}
				Player.i.PlayerClash ("Fall");
			} else {
				return;
			}
		} else if (Player.i.pDir == 4) {
			// For pDir 4 the travel is toward negative x: the lateral offset is added on z and the
			// forward offset subtracted on x.
			if (Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z + aw1)) <= w1 && Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x - ad1)) < d1
				|| Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z + aw2)) <= w2 && Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x - ad2)) < d2
				|| Mathf.Abs (Player.i.player.transform.position.z - (transform.position.z + aw3)) <= w3 && Mathf.Abs (Player.i.player.transform.position.x - (transform.position.x - ad3)) < d3) {
				if (Player.i.player.animation.IsPlaying ("Jump") == true && Player.i.player.animation ["Jump"].normalizedTime < 0.8f) {
					return;
				}
				if (gameObject.tag == "OverS") {
					if (DataControl.i.selectedCharacter == 2 && DataControl.i.kimM12[0] == true && Player.i.pFalling == false) {
						DataControl.i.dieByFall [DataControl.i.selectedCharacter]++;
					}
					MenuControl.i.dieType = 16;
				} else {
					MenuControl.i.dieType = 3;
				}
				Player.i.PlayerClash ("Fall");
			} else {
				return;
			}
		} else {
			return;
		}
	}
	
	/// <summary>
	/// Once the player is within 1.5 units sideways and more than 12 units past the segment along
	/// its heading, plays the clip backwards from time 0.05, clears moved and activated and calls
	/// PassBonus. Because activated is cleared, the bonus is paid once per activation.
	/// </summary>
	public void Deactivate () {
		if (activated == false) {
			return;
		}
		if (Player.i.pDir == 1 && Mathf.Abs(Player.i.player.transform.position.x-transform.position.x) <1.5f && Player.i.player.transform.position.z-transform.position.z > 12f) {
			ani[fType[fallType-1]].speed = -1f;
			ani[fType[fallType-1]].time = 0.05f;
			ani.Play (fType[fallType-1]);
			moved = false;
			activated = false;
			PassBonus ();
		} else if (Player.i.pDir == 2 && Mathf.Abs(Player.i.player.transform.position.z-transform.position.z) <1.5f && Player.i.player.transform.position.x-transform.position.x > 12f) {
			ani[fType[fallType-1]].speed = -1f;
			ani[fType[fallType-1]].time = 0.05f;
			ani.Play (fType[fallType-1]);
			moved = false;
			activated = false;
			PassBonus ();
		} else if (Player.i.pDir == 3 && Mathf.Abs(Player.i.player.transform.position.x-transform.position.x) <1.5f && transform.position.z-Player.i.player.transform.position.z > 12f) {
			ani[fType[fallType-1]].speed = -1f;
			ani[fType[fallType-1]].time = 0.05f;
			ani.Play (fType[fallType-1]);
			moved = false;
			activated = false;
			PassBonus ();
		} else if (Player.i.pDir == 4 && Mathf.Abs(Player.i.player.transform.position.z-transform.position.z) <1.5f && transform.position.x-Player.i.player.transform.position.x > 12f) {
			ani[fType[fallType-1]].speed = -1f;
			ani[fType[fallType-1]].time = 0.05f;
			ani.Play (fType[fallType-1]);
			moved = false;
			activated = false;
			PassBonus ();
		}
	}
	
	// Souls for passing a falling floor: the costume's bonus, and Halloween's in its hours
	public void PassBonus () {
		// Character 0 with costume 1 or 2 and character 3 with costume 2 get 100 souls, or 200
		// during the Halloween event in local hours 8 and 9. All other characters get 100 only in
		// those Halloween hours and nothing otherwise.
		if ((DataControl.i.selectedCharacter == 0 && DataControl.i.selectedCostume[0] == 1) || (DataControl.i.selectedCharacter == 0 && DataControl.i.selectedCostume[0] == 2) || (DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 2)) {
			if (DataControl.i.CheckEvent () == "Halloween") {
				if (System.DateTime.Now.Hour == 8 || System.DateTime.Now.Hour == 9) {
					// gainedSoul and tempSoul rise together, and the early return keeps the 100
					// branch below from adding as well.
					DataControl.i.gainedSoul += 200;
					DataControl.i.tempSoul += 200;
					MenuControl.i.BonusSoulEffect ("200");
					return;
				}
			}
			DataControl.i.gainedSoul += 100;
			DataControl.i.tempSoul += 100;
			MenuControl.i.BonusSoulEffect ("100");
		} else {
			if (DataControl.i.CheckEvent () == "Halloween") {
				if (System.DateTime.Now.Hour == 8 || System.DateTime.Now.Hour == 9) {
					DataControl.i.gainedSoul += 100;
					DataControl.i.tempSoul += 100;
					MenuControl.i.BonusSoulEffect ("100");
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Rewinds the current clip before fallType is set to 1, since the clip name comes from the old
	/// fallType. Segments with other tags are left untouched.
	/// </summary>
	public void Reset () {
		if (gameObject.tag == "OverS" || gameObject.tag == "OldS") {
			ani[fType[fallType-1]].speed = -1f;
			ani[fType[fallType-1]].time = 0.05f;
			ani.Play (fType[fallType-1]);
			fallType = 1;
			moved = false;
			activated = false;
		}
	}
}
