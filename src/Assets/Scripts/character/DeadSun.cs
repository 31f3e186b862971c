/*
 * Drives a chasing sun that trails the player: each frame it eases toward a point 3.5 units below
 * approachTarget, set back along the player's heading by distance, while fog density follows the
 * catch state. Approach starts a timed pursuit that StayAway ends. A second Approach inside that
 * window turns into Catch, which kills the player, darkens the scene and reveals a randomly chosen
 * face. ResetDeadSun clears the catch state and picks a new face for the next run.
 */
using UnityEngine;
using System.Collections;

public class DeadSun : MonoBehaviour
{
	public static DeadSun i;

	public Animation ani;
    public GameObject approachTarget;

    public GameObject sunFace;
    public UISprite sunFaceType;

    /// <summary>
    /// Offset from approachTarget along the heading axis: 0 when idle, 1.5 during a pursuit, 3.2
    /// after a catch.
    /// </summary>
    public float distance;
    public float seconds = 20f;

    public bool approaching;
    public bool catching;

    public bool darkEffect;

	
	void Awake ()
    {
        i = this;

        iTween.Init(this.gameObject);
        iTween.Init(sunFace);
	}

    void Update()
    {
        // While catching, density climbs 0.01 per frame until it passes 0.4. After the catch is
        // cleared it falls 0.01 per frame, and once it is at or under 0.04 darkEffect switches
        // off, so the fade runs on its own.
        if (darkEffect)
        {
            if (catching)
            {
                if (RenderSettings.fogDensity <= 0.4f)
                    RenderSettings.fogDensity += 0.01f;
            }
            else
            {
                if (RenderSettings.fogDensity >= 0.04f)
                    RenderSettings.fogDensity -= 0.01f;

                if (RenderSettings.fogDensity <= 0.04f)
                    darkEffect = false;
            }
        }

        // pDir 1 places the sun at +z, 2 at +x, 3 at -z and 4 at -x of the target; any other value
        // leaves it where it is. MoveUpdate is called every frame with a 1-second time, so the sun
        // eases toward the point instead of snapping to it.
        switch (Player.i.pDir)
        {
            case 1:
                iTween.MoveUpdate(this.gameObject, new Vector3(approachTarget.transform.position.x, approachTarget.transform.position.y - 3.5f, approachTarget.transform.position.z + distance), 1f);
                break;

            case 2:
                iTween.MoveUpdate(this.gameObject, new Vector3(approachTarget.transform.position.x + distance, approachTarget.transform.position.y - 3.5f, approachTarget.transform.position.z), 1f);
                break;

            case 3:
                iTween.MoveUpdate(this.gameObject, new Vector3(approachTarget.transform.position.x, approachTarget.transform.position.y - 3.5f, approachTarget.transform.position.z - distance), 1f);
                break;

            case 4:
                iTween.MoveUpdate(this.gameObject, new Vector3(approachTarget.transform.position.x - distance, approachTarget.transform.position.y - 3.5f, approachTarget.transform.position.z), 1f);
                break;
        }
    }

    public void Prepare()
    {
        RandomFace();
    }

	public void Approach()
    {
        if (Player.i.invincible || Corridors.i.stageTutorial)
            return;

        // Being hit again while a pursuit is still running is what turns into a catch.
        if (approaching)
        {
            Catch();
            return;
        }

        SoundControl.i.deadSun.Play();
		approaching = true;
        distance = 1.5f;

        // Started by name so that StopCoroutine("StayAway") in Catch and ResetDeadSun can cancel
        // it; Unity's string form only stops coroutines started with a string.
        StartCoroutine("StayAway", seconds);
	}

    IEnumerator StayAway(float sec)
    {
        yield return new WaitForSeconds(sec);

        distance = 0f;

        approaching = false;
    }

	public void Catch()
    {
        // Cancels the pending timer so it cannot later reset distance and approaching on a sun
        // that has already caught the player.
        StopCoroutine("StayAway");

        distance = 3.2f;

        if (DataControl.i.selectedCharacter == 1)
            DataControl.i.catched++;

        //리포트
        DataControl.i.gCatched++;

        // The check is greater than 9, so the report goes out on the tenth catch and again on
        // every later one.
        if (DataControl.i.gCatched > 9)
            DataManager.i.reportAchievement(MbPresent.AchieveType.seonyeong_is_weird);

		catching = true;

        darkEffect = true;

        approaching = false;

        Player.i.PlayerDie();

        ani["Move"].speed = 3f;
        ani.Play("Move");

        SoundControl.i.PlayVoice("Die3");

        StartCoroutine("ShowFace", 0.7f);

		MenuControl.i.dieType = 1;
	}

    public void RandomFace()
    {
        // The integer Range excludes its upper bound, giving 0 to 4, one value for each of the
        // five sprites.
        int rand = Random.Range(0, 5);

        switch (rand)
        {
            case 0:
                sunFaceType.spriteName = "deadsun1";
                break;

            case 1:
                sunFaceType.spriteName = "deadsun2";
                break;

            case 2:
                sunFaceType.spriteName = "deadsun3";
                break;

            case 3:
                sunFaceType.spriteName = "deadsun4";
                break;

            case 4:
                sunFaceType.spriteName = "deadsun5";
                break;
        }
    }

    IEnumerator ShowFace(float sec)
    {
        yield return new WaitForSeconds(sec);

        SoundControl.i.deadSun2.Play();

        sunFace.SetActive(true);

        // Values 0 to 3: 0 pops the scale, 1 enlarges and shakes, and 2 or 3 only fade.
        int r = Random.Range(0, 4);

        if (r == 0)
        {
            // A time of 0 with delays makes two instant jumps, to 1.5 at 0.4 s and to 2.2 at 0.6
            // s.
            iTween.ScaleTo(sunFace, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1f), "time", 0f, "delay", 0.4f));
            iTween.ScaleTo(sunFace, iTween.Hash("scale", new Vector3(2.2f, 2.2f, 1f), "time", 0f, "delay", 0.6f));
        }

        else if (r == 1)
        {
            sunFace.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            iTween.ShakePosition(sunFace, new Vector3(0.05f, 0.05f, 0f), 1f);
        }

        TweenColor.Begin(sunFace, 2.3f, Color.black);
    }

    /// <summary>
    /// Reverses ShowFace's scale and black tint so the next reveal starts at unit scale in white.
    /// Fog is not touched here: with catching cleared, Update lowers it and then clears darkEffect
    /// itself.
    /// </summary>
    public void ResetDeadSun()
    {
        sunFace.SetActive(false);
        sunFace.transform.localScale = new Vector3(1f, 1f, 1f);
        RandomFace();
        TweenColor.Begin(sunFace, 0f, Color.white);

        StopCoroutine("StayAway");

        distance = 0f;

        ani.Play("Wait");

		approaching = false;
		catching = false;
    }
}
