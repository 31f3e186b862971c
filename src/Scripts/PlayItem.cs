/*
 * Runs one pooled pickup in the corridor run. While the object sits above y = 5 it is idle. Once
 * placed lower, each frame it checks whether the player's latest hit is this object and applies
 * the reward for its tag, then checks whether the player has run past it. Either way, ToPool sends
 * it back to the position recorded in Awake. The taken flag and PlayItems' event spawn flags are
 * the state shared with the spawner.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayItem : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so with several items in the scene it refers to whichever instance woke last.
    /// </summary>
    public static PlayItem i;

    /// <summary>
    /// Home position captured at startup; ToPool and Reset move the item back here.
    /// </summary>
    public Vector3 initPosition;

    /// <summary>
    /// Blocks a second pickup or pass while the item is handled; ToPool clears it again.
    /// </summary>
    public bool taken;

    public Transform lookTarget;

    void Awake ()
    {
        i = this;

        initPosition = transform.position;
    }

    void Update ()
    {
        // Items above this height are parked and skip the pickup and pass checks.
        if (transform.position.y > 5.0f)
            return;

        TakeItem();

        PassItem ();
    }

    public void TakeItem ()
    {
        // CheckCollideItem runs first so that Player.i.hit holds the latest hit before its
        // collider is compared with this object.
        if (!taken && Player.i.CheckCollideItem()) {
            if (Player.i.hit.collider.gameObject == gameObject)
                    TakenItem();
        }
    }

    public void PassItem ()
    {
        // pDir picks the running axis and sign. The item counts as passed when the player is
        // within 4 units of it sideways and more than 3 units beyond it along the run. For
        // example, with pDir 1, player z 10 and item z 6, the difference 4 is greater than 3, so
        // the item is recycled.
        if ((Player.i.pDir == 1 && Mathf.Abs(Player.i.player.transform.position.x - transform.position.x) < 4.0f && Player.i.player.transform.position.z - transform.position.z > 3.0f && !taken) ||
            (Player.i.pDir == 2 && Mathf.Abs(Player.i.player.transform.position.z - transform.position.z) < 4.0f && Player.i.player.transform.position.x - transform.position.x > 3.0f && !taken) ||
            (Player.i.pDir == 3 && Mathf.Abs(Player.i.player.transform.position.x - transform.position.x) < 4.0f && transform.position.z - Player.i.player.transform.position.z > 3.0f && !taken) ||
            (Player.i.pDir == 4 && Mathf.Abs(Player.i.player.transform.position.z - transform.position.z) < 4.0f && transform.position.x - Player.i.player.transform.position.x > 3.0f && !taken))
        {
            taken = true;
            ToPool();
        }
    }
    
    public void TakenItem () {
        // Needs an EffectItem child with a ParticleSystem on the player; ItemEffect reads the tag
        // before ToPool moves the item.
        Player.i.player.transform.FindChild("EffectItem").GetComponent<ParticleSystem>().Play();

        taken = true;

        ItemEffect ();

        ToPool();

        // Sound
        SoundControl.i.bonusSoul.Play();
    }

    public void ItemEffect ()
    {
        // Power-up tags trigger the player's effect and count one pickup for the run, while Blood
        // adds to the stored total. Tags not listed do nothing.
        switch (tag) {
            case "ItemShield" : 
                Player.i.UseItem1 ();
                DataControl.i.gainedItem1 += 1;
                break;
            case "ItemBooster" : 
                Player.i.UseItem2 ();
                DataControl.i.gainedItem2 += 1;
                break;
            case "ItemMagnet" : 
                Player.i.UseItem3 ();
                DataControl.i.gainedItem3 += 1;
                break;
            case "ItemSlow" : 
                Player.i.UseItem4 ();
                DataControl.i.gainedItem4 += 1;
                break;
            case "ItemSoul" : 
                Player.i.UseItem5 ();
                DataControl.i.gainedItem5 += 1;
                break;
            case "ItemScore" : 
                Player.i.UseItem6 ();
                DataControl.i.gainedItem6 += 1;
				break;
			case "Blood" :
				DataManager.i.TotalBlood += 1;
				break;
			case "ItemEventHat" :
				break;
			case "ItemEventSkull" :
				break;
			case "ItemEventPumpkin" :
				break;
			case "ItemEventBok" :
				EventEffect ("Bok");
				break;
        }
    }

	public void EventEffect (string type)
	{
		// Integer Random.Range excludes its maximum, so 0 to 2 picks the reward category with
		// equal odds.
		int gachaValue = Random.Range (0, 3);

		if (gachaValue == 0) {
			// The soul reward is 500 plus 100 per index; for example, index 3 gives 800.
			int item = Random.Range (0, 6);
			
			switch (item) {
			case 0 :
				DataManager.i.TotalSoul += 500;
				break;
			case 1 :
				DataManager.i.TotalSoul += 600;
				break;
			case 2 :
				DataManager.i.TotalSoul += 700;
				break;
			case 3 :
				DataManager.i.TotalSoul += 800;
				break;
			case 4 :
				DataManager.i.TotalSoul += 900;
				break;
			case 5 :
				DataManager.i.TotalSoul += 1000;
				break;
			}

			MenuControl.i.PopUpEventReward (0, item);
			DataManager.i.SaveSoulData ();
		} else if (gachaValue == 1) {
			// The blood reward is the index plus 2, so it ranges from 2 to 5.
			int item = Random.Range (0, 4);
			
			switch (item) {
			case 0 :
				DataManager.i.TotalBlood += 2;
				break;
			case 1 :
				DataManager.i.TotalBlood += 3;
				break;
			case 2 :
				DataManager.i.TotalBlood += 4;
				break;
			case 3 :
				DataManager.i.TotalBlood += 5;
				break;
			}
			
			MenuControl.i.PopUpEventReward (1, item);
			DataManager.i.SaveSoulData ();
		} else {
			// Each index from 0 to 5 adds one to the matching stored item count.
			int item = Random.Range (0, 6);
			
			switch (item) {
			case 0 :
				DataManager.i.Item1 += 1;
				break;
			case 1 :
				DataManager.i.Item2 += 1;
				break;
			case 2 :
				DataManager.i.Item3 += 1;
				break;
			case 3 :
				DataManager.i.Item4 += 1;
				break;
			case 4 :
				DataManager.i.Item5 += 1;
				break;
			case 5 :
				DataManager.i.Item6 += 1;
				break;
			}
			
			MenuControl.i.PopUpEventReward (2, item);
			DataManager.i.SaveItemData ();
		}
	}

    public void ToPool ()
    {
		// Clearing the spawn flag lets PlayItems place this event item again.
		if (tag == "ItemEventHat")
			PlayItems.i.eventHatSpawned = false;
		if (tag == "ItemEventSkull")
			PlayItems.i.eventSkullSpawned = false;
		if (tag == "ItemEventPumpkin")
			PlayItems.i.eventPumpkinSpawned = false;
		if (tag == "ItemEventBok")
			PlayItems.i.eventBokSpawned = false;
		
        taken = false;
        // Blood keeps its own rotation; other items return to the upright facing that ArrangeItem
        // also starts from.
        transform.position = initPosition;
        // Vector
		if (tag != "Blood")
			transform.eulerAngles = new Vector3 (90.0f, -180.0f, 0.0f);
    }

    /// <summary>
    /// Works like ToPool but leaves the PlayItems event flags alone; ResetItems clears those
    /// itself.
    /// </summary>
    public void Reset ()
    {
        taken = false;
        transform.position = initPosition;
        // Vector
        if (tag != "Blood")
            transform.eulerAngles = new Vector3 (90.0f, -180.0f, 0.0f);
    }
}
