/*
 * Runs one ghost obstacle. Each frame while play is on, the ghost's tag picks a behaviour that
 * waits for the player to come within range, then plays its sound and either unfreezes its
 * animation or slides the ghost. Each behaviour also raycasts from the player for a ghost in the
 * way, which costs a shield or the gauge progress unless the player is invincible or slides under
 * one of the low kinds. Once the player is past, ToPool plays a pass sound, may grant a Halloween
 * soul bonus, and Reset returns the ghost to its spawn pose with cleared flags. costumeEffect is
 * shared by every bonus path, so a ghost pays out at most once between resets.
 */
using UnityEngine;

public class Ghost : MonoBehaviour
{
	public static Ghost i;

    /// <summary>
    /// Spawn pose captured in Awake and written back by Reset each time the ghost is recycled.
    /// </summary>
    public Vector3 initPosition;
    public Vector3 initAngle;

    public Animation ani;

    /// <summary>
    /// moved marks that the trigger sound and motion have fired; waited marks that the Move
    /// animation has been frozen on its first frame.
    /// </summary>
    public bool moved;
    public bool waited;

    public bool gCollided;

    /// <summary>
    /// Set by whichever bonus pays first and checked by all of them, so one ghost grants a bonus at
    /// most once until Reset.
    /// </summary>
    public bool costumeEffect;

    /// <summary>
    /// Shared by the three raycasts in CollideGhost; because the || short-circuits, it holds the
    /// result of the first ray that hit.
    /// </summary>
    public RaycastHit hit;
	
	void Awake ()
    {
        i = this;

        initPosition = this.transform.position;
        initAngle = this.transform.eulerAngles;

        ani = this.GetComponent<Animation>();
	}
	
	void Update ()
    {
        // A ghost above y = 10 skips everything, including the pool check below.
        if (transform.position.y > 10f)
            return;

        if (MainControl.i.playing)
        {
            // A tag outside these ten gets no behaviour, but it still goes through ToPool.
            switch (tag)
            {
                case "OverGhost1":
                    PlayOverG1();
                    break;

                case "OverGhost2":
                    PlayOverG2();
                    break;

                case "OverGhost3":
                    PlayOverG3();
                    break;

                case "OverGhost4":
                    PlayOverG4();
                    break;

                case "OverGhost5":
                    PlayOverG5();
                    break;

                case "OldGhost1":
                    PlayOldG1();
                    break;

                case "OldGhost2":
                    PlayOldG2();
                    break;

                case "OldGhost3":
                    PlayOldG3();
                    break;

                case "OldGhost4":
                    PlayOldG4();
                    break;

                case "OldGhost5":
                    PlayOldG5();
                    break;
            }
        }

        ToPool();
	}

    public void PlayOverG1()
    {
        // Unlike the one-shot kinds, this one keeps falling at 10 units per second on every frame
        // the player is in range and the spawn flag is set. The sound is restarted only when it
        // has stopped, so it is not retriggered each frame.
        if (DetectApproach(25f, 2.5f) && Ghosts.i.overG1Spawned)
        {
            if (!SoundControl.i.overghost1.isPlaying)
                SoundControl.i.overghost1.Play();

            transform.Translate(0f, -10f * Time.deltaTime, 0f);
        }

        CollideGhost(0.5f, 2f);
    }

    public void PlayOverG2()
    {
        // Freeze-at-start pattern: Play resets the clip, and on the frame normalizedTime reads 0
        // the speed is set to 0 so the ghost holds its opening pose. waited then stops Play from
        // being called again.
        if (!waited)
        {
            ani.Play("Move");

            if (ani["Move"].normalizedTime == 0f)
            {
                ani["Move"].speed = 0f;
                waited = true;
            }
        }

        // One-shot trigger: the first in-range frame resumes the frozen clip at normal speed and
        // plays the sound; moved blocks repeats.
        if (DetectApproach(20f, 2.5f) && !moved)
        {
            SoundControl.i.overghost2.Play();
            ani["Move"].speed = 1f;
            moved = true;
        }

        CollideGhost(0.8f, 2f);
    }

    public void PlayOverG3()
    {
        if (!waited)
        {
            ani.Play("Move");

            if (ani["Move"].normalizedTime == 0f)
            {
                ani["Move"].speed = 0f;
                waited = true;
            }
        }

        if (DetectApproach(30f, 2.5f) && !moved)
        {
            SoundControl.i.overghost3.Play();
            ani["Move"].speed = 1f;
            moved = true;
        }

        CollideGhost(0.8f, 2f);
    }

    public void PlayOverG4()
    {
        if (!waited)
        {
            ani.Play("Move");

            if (ani["Move"].normalizedTime == 0f)
            {
                ani["Move"].speed = 0f;
                waited = true;
            }
        }

        if (DetectApproach(20f, 2.5f) && !moved)
        {
            SoundControl.i.overghost4.Play();
            ani["Move"].speed = 1f;
            moved = true;
        }

        CollideGhost(0.9f, 2f);
    }

    public void PlayOverG5()
    {
        // This kind has no animation handling and only plays its sound once on approach.
        if (DetectApproach(25f, 4f) && !moved)
        {
            SoundControl.i.overghost5.Play();
            moved = true;
        }

        CollideGhost(0.8f, 2f);
    }

    public void PlayOldG1()
    {
        if(DetectApproach(20f, 2.5f) && !moved)
        {
            SoundControl.i.oldghost1.Play();
            moved = true;
        }

        CollideGhost(0.6f, 2f);
    }

    public void PlayOldG2()
    {
        if (DetectApproach(35f, 2.5f) && Ghosts.i.oldG2Spawned)
        {
            if (!SoundControl.i.oldghost2.isPlaying)
                SoundControl.i.oldghost2.Play();

            // Moves along the ghost's own forward axis at 5 units per second for as long as the
            // player stays in range.
            transform.Translate(0f, 0f, 5f * Time.deltaTime);
        }

        CollideGhost(1.0f, 2f);
    }

    public void PlayOldG3()
    {
        if (!waited)
        {
            ani.Play("Move");

            if (ani["Move"].normalizedTime == 0f)
            {
                ani["Move"].speed = 0f;
                waited = true;
            }
        }

        if (DetectApproach(20f, 2.5f) && !moved)
        {
            SoundControl.i.oldghost3.Play();
            ani["Move"].speed = 1f;
            moved = true;
        }

        CollideGhost(3.0f, 2f);
    }

    public void PlayOldG4()
    {
        if (!waited)
        {
            ani.Play("Move");

            if (ani["Move"].normalizedTime == 0f)
            {
                ani["Move"].speed = 0f;
                waited = true;
            }
        }

        if (DetectApproach(20f, 2.5f) && !moved)
        {
            SoundControl.i.oldghost4.Play();
            ani["Move"].speed = 1f;
            moved = true;
        }

        CollideGhost(0.4f, 2f);
    }

    public void PlayOldG5()
    {
        if (!waited)
        {
            ani.Play("Move");

            if (ani["Move"].normalizedTime == 0f)
            {
                ani["Move"].speed = 0f;
                waited = true;
            }
        }

        if (DetectApproach(15f, 2.5f) && !moved)
        {
            SoundControl.i.oldghost5.Play();
            ani["Move"].speed = 1f;
            moved = true;
        }

        CollideGhost(0.5f, 2f);
    }

    /// <summary>
    /// Returns true when the player is within 5 units sideways, within y vertically and less than d
    /// ahead of the ghost along the heading pDir gives. A true result also sets facedGhost and may
    /// pay the character-3 costume bonus once.
    /// </summary>
    public bool DetectApproach(float d, float y)
    {
        if (Player.i.pDir == 1)
        {
            if (Mathf.Abs(Player.i.player.transform.position.x - this.transform.position.x) < 5f)
            {
                if (Mathf.Abs(Player.i.player.transform.position.y - this.transform.position.y) < y)
                {
                    // The difference is signed, so a ghost behind the player (negative value) also
                    // passes. Example: ghost z 120, player z 100, d 25 gives 20 < 25, true.
                    if (this.transform.position.z - Player.i.player.transform.position.z < d)
                    {
                        if (!DataControl.i.facedGhost)
                            DataControl.i.facedGhost = true;

                        // && binds before ||, so this reads as character 3 wearing costume 1 or 2.
                        if (DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 1 || DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 2)
                            if (!costumeEffect)
                            {
                                //할로윈(영혼 2배)
                                if (DataControl.i.CheckEvent() == "Halloween" && System.DateTime.Now.Hour > 20 && System.DateTime.Now.Hour < 24)
                                {
                                    // DateTime.Now.Hour between 20 and 24 exclusive means 21:00 to
                                    // 23:59 local time; in that window on the Halloween event the
                                    // bonus is 1600, otherwise 800.
                                    DataControl.i.gainedSoul += 1600;
                                    DataControl.i.tempSoul += 1600;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("1600");
                                }
                                else
                                {
                                    //평소 유령 피하기 보상
                                    DataControl.i.gainedSoul += 800;
                                    DataControl.i.tempSoul += 800;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("800");
                                }
                            }

                        return true;
                    }
                }
            }

            return false;
        }

        else if (Player.i.pDir == 2)
        {
            // Heading along +x: lateral distance is measured on z and ahead on x.
            if (Mathf.Abs(Player.i.player.transform.position.z - this.transform.position.z) < 5f)
            {
                if (Mathf.Abs(Player.i.player.transform.position.y - this.transform.position.y) < y)
                {
                    if (this.transform.position.x - Player.i.player.transform.position.x < d)
                    {
                        if (!DataControl.i.facedGhost)
                            DataControl.i.facedGhost = true;

                        if(DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 1 || DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 2)
                            if (!costumeEffect)
                            {
                                //할로윈(영혼 2배)
                                if (DataControl.i.CheckEvent() == "Halloween" && System.DateTime.Now.Hour > 20 && System.DateTime.Now.Hour < 24)
                                {
                                    DataControl.i.gainedSoul += 1600;
                                    DataControl.i.tempSoul += 1600;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("1600");
                                }
                                else
                                {
                                    //평소 유령 피하기 보상
                                    DataControl.i.gainedSoul += 800;
                                    DataControl.i.tempSoul += 800;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("800");
                                }
                            }

                        return true;
                    }
                }
            }

            return false;
        }

        else if (Player.i.pDir == 3)
        {
            // Heading along -z, so ahead is player z minus ghost z.
            if (Mathf.Abs(Player.i.player.transform.position.x - this.transform.position.x) < 5f)
            {
                if (Mathf.Abs(Player.i.player.transform.position.y - this.transform.position.y) < y)
                {
                    if (Player.i.player.transform.position.z - this.transform.position.z < d)
                    {
                        if (!DataControl.i.facedGhost)
                            DataControl.i.facedGhost = true;

                        if (DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 1 || DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 2)
                            if (!costumeEffect)
                            {
                                //할로윈(영혼 2배)
                                if (DataControl.i.CheckEvent() == "Halloween" && System.DateTime.Now.Hour > 20 && System.DateTime.Now.Hour < 24)
                                {
                                    DataControl.i.gainedSoul += 1600;
                                    DataControl.i.tempSoul += 1600;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("1600");
                                }
                                else
                                {
                                    //평소 유령 피하기 보상
                                    DataControl.i.gainedSoul += 800;
                                    DataControl.i.tempSoul += 800;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("800");
                                }
                            }

                        return true;
                    }
                }
            }

            return false;
        }

        else if (Player.i.pDir == 4)
        {
            // Heading along -x, so ahead is player x minus ghost x.
            if (Mathf.Abs(Player.i.player.transform.position.z - this.transform.position.z) < 5f)
            {
                if (Mathf.Abs(Player.i.player.transform.position.y - this.transform.position.y) < y)
                {
                    if (Player.i.player.transform.position.x - this.transform.position.x < d)
                    {
                        if (!DataControl.i.facedGhost)
                            DataControl.i.facedGhost = true;

                        if (DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 1 || DataControl.i.selectedCharacter == 3 && DataControl.i.selectedCostume[3] == 2)
                            if (!costumeEffect)
                            {
                                //할로윈(영혼 2배)
                                if (DataControl.i.CheckEvent() == "Halloween" && System.DateTime.Now.Hour > 20 && System.DateTime.Now.Hour < 24)
                                {
                                    DataControl.i.gainedSoul += 1600;
                                    DataControl.i.tempSoul += 1600;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("1600");
                                }
                                else
                                {
                                    //평소 유령 피하기 보상
                                    DataControl.i.gainedSoul += 800;
                                    DataControl.i.tempSoul += 800;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("800");
                                }
                            }

                        return true;
                    }
                }
            }

            return false;
        }

        // A pDir outside 1 to 4 never counts as an approach.
        return false;
    }

    public void CollideGhost(float x, float y)
    {
        // Layer mask 1 << 9 limits the rays to layer 9: 2 units straight ahead of the player and
        // 0.1 units to each side.
        if (Physics.Raycast(Player.i.player.transform.position, Player.i.player.transform.forward, out hit, 2f, 1 << 9) || Physics.Raycast(Player.i.player.transform.position, Player.i.player.transform.right, out hit, 0.1f, 1 << 9)
            || Physics.Raycast(Player.i.player.transform.position, -Player.i.player.transform.right, out hit, 0.1f, 1 << 9))
        {
            if (hit.collider.gameObject.tag == "OverGhost1" || hit.collider.gameObject.tag == "OverGhost2" || hit.collider.gameObject.tag == "OverGhost3"
                || hit.collider.gameObject.tag == "OverGhost4" || hit.collider.gameObject.tag == "OverGhost5" || hit.collider.gameObject.tag == "OldGhost1"
                || hit.collider.gameObject.tag == "OldGhost2" || hit.collider.gameObject.tag == "OldGhost3" || hit.collider.gameObject.tag == "OldGhost4"
                || hit.collider.gameObject.tag == "OldGhost5")
            {
                // && binds first: OldGhost3 to 5 are passable only while the Sliding clip plays,
                // but invincibility lets the player through any ghost.
                if ((hit.collider.gameObject.tag == "OldGhost3" || hit.collider.gameObject.tag == "OldGhost4" || hit.collider.gameObject.tag == "OldGhost5")
                    && CharacterAni.i.ani.IsPlaying("Sliding")  || Player.i.invincible)
                {
                    //할로윈(유령통과 영혼 보상)
                    if (DataControl.i.CheckEvent() == "Halloween")
                    {
                        if (System.DateTime.Now.Hour > 20 && System.DateTime.Now.Hour < 24)
                        {
                            if (!costumeEffect)
                            {
                                // The two nested tests skip only character 3 in costume 1 or 2,
                                // whose bonus DetectApproach already handles.
                                if (DataControl.i.selectedCharacter != 3 || DataControl.i.selectedCostume[3] != 1)
                                    if (DataControl.i.selectedCharacter != 3 || DataControl.i.selectedCostume[3] != 2)
                                    {
                                        DataControl.i.gainedSoul += 800;
                                        DataControl.i.tempSoul += 800;
                                        costumeEffect = true;

                                        MenuControl.i.BonusSoulEffect("800");
                                    }
                            }
                        }
                    }

                    return;
                }

                CharacterAni.i.ani.Play("Interrupted");

                SoundControl.i.PlayVoice("Die1");

                SoundControl.i.PlayVib();

                gCollided = true;

                // Damage is taken in order: a normal shield first, then a soul shield, and only
                // without either does the gauge progress reset.
                if (Player.i.usingShield)
                    Player.i.StopShield();

                else if (Player.i.usingSoulShield)
                    Player.i.StopSoulShield();

                else
                {
                    MenuControl.i.gaugeA.enabled = false;
                    MenuControl.i.gaugeB.enabled = false;
                    MenuControl.i.gaugeC.enabled = false;
                    MenuControl.i.gaugeD.enabled = false;

                    // Keeps only the remainder past the last multiple of 200: a gainedSoul of 1450
                    // leaves a tempSoul of 50.
                    DataControl.i.tempSoul = DataControl.i.gainedSoul % 200;
                    DataControl.i.distanceWith4Gauges = 0;
                }
            }
        }
    }

    public void ToPool()
    {
        // Recycles the ghost once it is more than 3 units behind the player along the heading and
        // within 7 sideways. Example for pDir 1: player z 105, ghost z 101, gap 4 > 3.
        if (Player.i.pDir == 1 && (Mathf.Abs(Player.i.player.transform.position.x - this.transform.position.x) < 7f && Player.i.player.transform.position.z - this.transform.position.z > 3f)
        || Player.i.pDir == 2 && (Mathf.Abs(Player.i.player.transform.position.z - this.transform.position.z) < 7 && Player.i.player.transform.position.x - this.transform.position.x > 3f)
        || Player.i.pDir == 3 && (Mathf.Abs(Player.i.player.transform.position.x - this.transform.position.x) < 7f && this.transform.position.z - Player.i.player.transform.position.z > 3f)
        || Player.i.pDir == 4 && (Mathf.Abs(Player.i.player.transform.position.z - this.transform.position.z) < 7f && this.transform.position.x - Player.i.player.transform.position.x > 3f))
        {
            // A ghost that was hit earns no pass sound or Halloween bonus.
            if (!gCollided)
            {
                SoundControl.i.gaugePlus.Play();

                //할로윈(영혼 2배)
                if (DataControl.i.CheckEvent() == "Halloween")
                {
                    if (System.DateTime.Now.Hour > 20 && System.DateTime.Now.Hour < 24)
                    {
                        if (!costumeEffect)
                        {
                            if (DataControl.i.selectedCharacter != 3 || DataControl.i.selectedCostume[3] != 1)
                                if (DataControl.i.selectedCharacter != 3 || DataControl.i.selectedCostume[3] != 2)
                                {
                                    DataControl.i.gainedSoul += 800;
                                    DataControl.i.tempSoul += 800;
                                    costumeEffect = true;

                                    MenuControl.i.BonusSoulEffect("800");
                                }
                        }
                    }
                }
            }

            // Reset runs whether or not the ghost was hit, so every passed ghost goes back to its
            // spawn pose.
            Reset();
        }
    }

    public void Reset()
    {
        transform.position = initPosition;
        transform.eulerAngles = initAngle;

		// Only the six kinds that use the freeze-at-start pattern have their animation stopped.
		if (this.tag == "OverGhost2" || this.tag == "OverGhost3" || this.tag ==  "OverGhost4" || this.tag == "OldGhost3" || this.tag == "OldGhost4" || this.tag == "OldGhost5")
			ani.Stop(); //Stop -> 저장과 함께 초기값으로 되돌아가게 함

        // Clearing these lets the wait, trigger and bonus cycle run again the next time the ghost
        // is reached.
        moved = false;
        waited = false;

        gCollided = false;

        costumeEffect = false;
        return;
    }
}
