/*
 * Places one shared instance of each pickup onto corridor pieces as the run advances. Placement is
 * gated by distance and by flags that keep one of each kind active at a time. SpawnItem and
 * SpawnEventItem set an item's position relative to a piece, and ArrangeItem then turns that
 * offset to the piece's direction. The flags are cleared by Update for blood, by PlayItem.ToPool
 * for event items, and by the two reset methods.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayItems : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; PlayItem reaches the event flags through it.
    /// </summary>
    public static PlayItems i;

    public GameObject itemShield;

    public GameObject itemBooster;

    public GameObject itemMagnet;

    public GameObject itemSlow;

    public GameObject itemSoul;

    public GameObject itemScore;

    public GameObject itemBlood;

    public GameObject itemEventHat;

    public GameObject itemEventSkull;

    public GameObject itemEventPumpkin;

    public GameObject itemEventBok;

    /// <summary>
    /// Set when a regular item is placed below 500 distance, which allows one item in the 250 to
    /// 500 span separately from itemSpawned.
    /// </summary>
    public bool itemSpawned250;

    /// <summary>
    /// Set once a regular item is placed at 500 or more. Here only the reset methods clear it, so
    /// at most one such item appears per stage.
    /// </summary>
    public bool itemSpawned;

    /// <summary>
    /// Prevents a second blood pickup until Update or a reset clears the flag.
    /// </summary>
    public bool bloodSpawned;

	public bool eventHatSpawned;

	public bool eventSkullSpawned;

	public bool eventPumpkinSpawned;

	public bool eventBokSpawned;

    void Awake ()
    {
        i = this;
    }

    void Update ()
    {
        // 血瓶没吃掉 重置標記
        if (bloodSpawned && DataControl.i.distance > 4000) {
            // Uncollected blood is released in 50-unit windows, 1000 past each multiple of 3000,
            // once the distance is beyond 4000. For example, at 4020, (4020 - 1000) % 3000 = 20,
            // which is under 50; the next window starts at 7000.
            if ((DataControl.i.distance - 1000) % 3000 < 50)
                bloodSpawned = false;
        }
    }

    public void SpawnItem (GameObject c)
    {
        // No items are placed during the tutorial or on pieces with these tags.
        if (!c || Corridors.i.stageTutorial ||
            c.gameObject.tag == "NewL" || c.gameObject.tag == "NewR" || c.gameObject.tag == "NewT" ||
            c.gameObject.tag == "OverL" || c.gameObject.tag == "OverR" || c.gameObject.tag == "OverT" ||
            c.gameObject.tag == "OldL" || c.gameObject.tag == "OldR" || c.gameObject.tag == "OldT")
            return;

        if (!bloodSpawned && DataControl.i.distance > 1000) {
            // Blood sits 2.5 up and 10 back from the piece before ArrangeItem turns that offset
            // with the piece.
            itemBlood.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -10.0f);
            // Rotation
            ArrangeItem (itemBlood, c);
            bloodSpawned = true;
        }

        // 距離檢測
        if (DataControl.i.distance < 250.0f)
            return;

        // Below 250, regular items are skipped; from 250 to 500 itemSpawned250 governs, and from
        // 500 onward itemSpawned does.
        if ((!itemSpawned && DataControl.i.distance >= 500.0f) || (!itemSpawned250 && DataControl.i.distance < 500.0f)) {
            // 0 - 5
            int newItem = Random.Range (0, 6);
            
            // Picks one of six kinds with equal odds.
            switch (newItem) {
            case 0 :
                itemShield.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -5.0f);
                // Rotation
                ArrangeItem (itemShield, c);
                break;
            case 1 :
                itemBooster.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -5.0f);
                // Rotation
                ArrangeItem (itemBooster, c);
                break;
            case 2 :
                itemMagnet.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -5.0f);
                // Rotation
                ArrangeItem (itemMagnet, c);
                break;
            // Before stage 6 the slow item returns without setting a flag, so a later call rolls
            // again.
            case 3 :
                // 關卡檢測
                if (Corridors.i.currentStage < 6)
                    return;
                itemSlow.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -5.0f);
                // Rotation
                ArrangeItem (itemSlow, c);
                break;
            case 4 :
                itemSoul.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -5.0f);
                // Rotation
                ArrangeItem(itemSoul, c);
                break;
            case 5 :
                itemScore.transform.position = c.transform.position + new Vector3(0.0f, 2.5f, -5.0f);
                // Rotation
                ArrangeItem (itemScore, c);
                break;
            }
			
			// The flag that gets set depends on the distance at the moment of placement.
			if (DataControl.i.distance < 500.0f) {
				itemSpawned250 = true;
			} else {
				itemSpawned = true;
			}
        }
	}

	public void SpawnEventItem (GameObject c)
	{
		// Event items appear only when the event check returns "Seol", and only on pieces tagged
		// NewS, OverS or OldS.
		if (DataControl.i.CheckEvent () != "Seol") {
			return;
		}
		if (eventBokSpawned || c == null || (c.tag != "NewS" && c.tag != "OverS" && c.tag != "OldS"))
			return;

		// Placement windows are 70 units long, every 500 after 300. For example, at 820, (820 -
		// 300) % 500 = 20; the item is then placed 15 units ahead.
		if (DataControl.i.distance > 300 && (DataControl.i.distance - 300) % 500 < 70) {
			itemEventBok.transform.position = c.transform.position + new Vector3 (0.0f, 2.5f, 15.0f);
			// Rotation
			ArrangeItem (itemEventBok, c);
			eventBokSpawned = true;
		}
	}

    /// <summary>
    /// First resets non-blood items to the upright facing, then rotates the item about the piece's
    /// centre by 90 degrees for each cDir step beyond 1. This turns both the offset and the facing;
    /// with cDir 2, an offset of (0, 2.5, -5) becomes (-5, 2.5, 0).
    /// </summary>
    public void ArrangeItem (GameObject i, GameObject c)
    {
        // Vector
        if (i.tag != "Blood")
			i.transform.eulerAngles = new Vector3 (90.0f, -180.0f, 0.0f);
        if (Corridors.i.cDir(c) == 1) {
			i.transform.RotateAround (c.transform.position, Vector3.up, 0.0f);
		}
		if (Corridors.i.cDir(c) == 2) {
			i.transform.RotateAround (c.transform.position, Vector3.up, 90.0f);
		}
		if (Corridors.i.cDir(c) == 3) {
			i.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (Corridors.i.cDir(c) == 4) {
			i.transform.RotateAround (c.transform.position, Vector3.up, 270.0f);
		}
    }

    /// <summary>
    /// Only items below y 5, meaning those currently placed, are turned a half turn about the
    /// piece; parked items stay put.
    /// </summary>
    public void RotateItems (GameObject c)
    {
        if (itemShield.transform.position.y < 5.0f) {
            itemShield.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemBooster.transform.position.y < 5.0f) {
			itemBooster.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemMagnet.transform.position.y < 5.0f) {
			itemMagnet.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemSlow.transform.position.y < 5.0f) {
			itemSlow.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemSoul.transform.position.y < 5.0f) {
			itemSoul.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemScore.transform.position.y < 5.0f) {
			itemScore.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemBlood.transform.position.y < 5.0f) {
			itemBlood.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemEventHat.transform.position.y < 5.0f) {
			itemEventHat.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemEventSkull.transform.position.y < 5.0f) {
			itemEventSkull.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemEventPumpkin.transform.position.y < 5.0f) {
			itemEventPumpkin.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
		if (itemEventBok.transform.position.y < 5.0f) {
			itemEventBok.transform.RotateAround (c.transform.position, Vector3.up, 180.0f);
		}
	}

    /// <summary>
    /// Clears the regular-item flags and parks every item, but unlike ResetItems it keeps the blood
    /// and event flags.
    /// </summary>
    public void ResetStageItems ()
    {
        itemSpawned250 = false;
        itemSpawned = false;
        // PlayItem
        itemShield.GetComponent<PlayItem> ().Reset ();
        itemBooster.GetComponent<PlayItem> ().Reset ();
        itemMagnet.GetComponent<PlayItem> ().Reset ();
        itemSlow.GetComponent<PlayItem> ().Reset ();
        itemSoul.GetComponent<PlayItem> ().Reset ();
        itemScore.GetComponent<PlayItem> ().Reset ();
        itemBlood.GetComponent<PlayItem> ().Reset ();
		itemEventHat.GetComponent<PlayItem> ().Reset ();
		itemEventSkull.GetComponent<PlayItem> ().Reset ();
		itemEventPumpkin.GetComponent<PlayItem> ().Reset ();
		itemEventBok.GetComponent<PlayItem> ().Reset ();
    }

    /// <summary>
    /// Full reset of every flag and item; the event flags are cleared here because PlayItem.Reset
    /// leaves them set.
    /// </summary>
    public void ResetItems ()
    {
        itemSpawned250 = false;
        itemSpawned = false;
		bloodSpawned = false;
		eventHatSpawned = false;
		eventSkullSpawned = false;
		eventPumpkinSpawned = false;
		eventBokSpawned = false;
        // PlayItem
        itemShield.GetComponent<PlayItem> ().Reset ();
        itemBooster.GetComponent<PlayItem> ().Reset ();
        itemMagnet.GetComponent<PlayItem> ().Reset ();
        itemSlow.GetComponent<PlayItem> ().Reset ();
        itemSoul.GetComponent<PlayItem> ().Reset ();
        itemScore.GetComponent<PlayItem> ().Reset ();
        itemBlood.GetComponent<PlayItem> ().Reset ();
		itemEventHat.GetComponent<PlayItem> ().Reset ();
		itemEventSkull.GetComponent<PlayItem> ().Reset ();
		itemEventPumpkin.GetComponent<PlayItem> ().Reset ();
		itemEventBok.GetComponent<PlayItem> ().Reset ();
    }
}
