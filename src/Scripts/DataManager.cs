/*
 * Holds the player's saved progress: currencies, item stocks, upgrade levels for four characters,
 * slot, character and costume unlocks, mission flags and received achievements. Awake sets the
 * static instance, fills each field from its own tag in Gamedata.txt through ES2 (a tag that is
 * absent leaves the field's default), then subscribes to the Facebook events and relays each one
 * to FBEventReceiver by SendMessage. The Save methods write groups of tags back to the same file,
 * and SaveGGCSlot0 packs everything into one text for cloud slot 0. Other scripts reach it through
 * i, so they must not use it before this Awake has run.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake is the one kept here.
	/// </summary>
	public static DataManager i;

	public const string LEADERBOARD_ID = "leaderboard_best_score";

	// Currencies

	public ObscuredInt TotalSoul;
	/// <summary>
	/// Both currencies stay obscured in memory and are cast to int wherever they are saved.
	/// </summary>
	public ObscuredInt TotalBlood;

	// Items

	public int Item1;
	public int Item2;
	public int Item3;
	public int Item4;
	public int Item5;
	public int Item6;

	// Upgrades: level 0..5 per character (0 Darae, 1 Somi, 2 Kim, 3 Sun)

	public int[] Upgrade1 = new int[4];
	/// <summary>
	/// Each upgrade array has one level per character index. A loaded array replaces the whole
	/// field, so its length comes from the file.
	/// </summary>
	public int[] Upgrade2 = new int[4];
	public int[] Upgrade3 = new int[4];
	public int[] Upgrade4 = new int[4];
	public int[] Upgrade5 = new int[4];
	public int[] Upgrade6 = new int[4];
	public int[] Upgrade7 = new int[4];

	// Characters, slots and costumes

	public bool Slot2Unlock;
	public bool Slot3Unlock;

	public bool SomiUnlocked;
	public bool KimUnlocked;
	public bool SunUnlocked;

	public bool DaraeCostume1;
	public bool DaraeCostume2;
	public bool DaraeCostume3;
	public bool DaraeCostume4;
	public bool SomiCostume1;
	public bool SomiCostume2;
	public bool SomiCostume3;
	public bool SomiCostume4;
	public bool KimCostume1;
	public bool KimCostume2;
	public bool KimCostume3;
	public bool KimCostume4;
	public bool SunCostume1;
	public bool SunCostume2;
	public bool SunCostume3;
	public bool SunCostume4;

	// Missions

	public bool[] DaraeM = new bool[34];
	/// <summary>
	/// The first character has 34 mission flags and the others 36. Loading replaces each array with
	/// the saved one.
	/// </summary>
	public bool[] SomiM = new bool[36];
	public bool[] KimM = new bool[36];
	public bool[] SunM = new bool[36];

	// Google Play and Facebook

	public bool[] GAchReceived = new bool[System.Enum.GetValues(typeof(MbPresent.AchieveType)).Length];

	public bool TutorialPassed;
	public bool RcvFBLoginCps;
	public int FbLoginRwVale;

	public GameObject GGcEventReceiver;
	public GameObject FBEventReceiver;
	public bool ReceiveGGCSlot0Failed;

	void Awake () {
		i = this;

		LoadData ();

		// LoadData runs before these subscriptions, so saved state is in place before any Facebook
		// event can be relayed.
		SPFacebook.instance.OnAuthCompleted += OnAuthCompleted;
		SPFacebook.instance.OnUserDataLoaded += OnUserDataLoaded;
		SPFacebook.instance.OnUserDataLoadFailed += OnUserDataLoadFailed;
		SPFacebook.instance.OnFocusChanged += OnFocusChanged;
		SPFacebook.instance.OnAppRequestCompleted += OnAppRequestCompleted;
	}

	// Facebook events, passed on to FBEventReceiver

	void OnAuthCompleted () {
		// An unset or destroyed receiver tests false, and the event is then dropped.
		if (FBEventReceiver)
			FBEventReceiver.SendMessage ("OnAuth");
	}

	void OnUserDataLoaded () {
		if (FBEventReceiver)
			FBEventReceiver.SendMessage ("OnUserDataLoaded");
	}

	void OnUserDataLoadFailed () {
		if (FBEventReceiver)
			FBEventReceiver.SendMessage ("OnUserDataLoadFailed");
	}

	void OnFocusChanged (bool focus) {
		if (FBEventReceiver)
			FBEventReceiver.SendMessage ("OnFocusChanged", new CEvent ("focus", focus));
	}

	void OnAppRequestCompleted (bool isSuccess) {
		if (FBEventReceiver)
			FBEventReceiver.SendMessage ("appRequestResult", isSuccess);
	}

	// Helpers

	public bool CharacterUnlocked (int character) {
		if (character == 1)
			return SomiUnlocked;
		if (character == 2)
			return KimUnlocked;
		if (character == 3)
			return SunUnlocked;
		return true;
	}

	/// <summary>
	/// Costume 0 is always owned. For costumes 1 to 4 the flag is picked from a per-character
	/// table, so (2, 3) returns KimCostume3. A character outside 1 to 3 uses the first character's
	/// table, and a costume outside 0 to 4 throws IndexOutOfRangeException.
	/// </summary>
	public bool CostumeOwned (int character, int costume) {
		if (costume == 0)
			return true;

		bool[] owned;
		switch (character) {
		case 1:
			owned = new bool[] { true, SomiCostume1, SomiCostume2, SomiCostume3, SomiCostume4 };
			break;
		case 2:
			owned = new bool[] { true, KimCostume1, KimCostume2, KimCostume3, KimCostume4 };
			break;
		case 3:
			owned = new bool[] { true, SunCostume1, SunCostume2, SunCostume3, SunCostume4 };
			break;
		default:
			owned = new bool[] { true, DaraeCostume1, DaraeCostume2, DaraeCostume3, DaraeCostume4 };
			break;
		}
		return owned[costume];
	}

	// Google Play

	public void reportAchievement (MbPresent.AchieveType type) {
		// NONE neither unlocks nor saves anything.
		if (type == MbPresent.AchieveType.NONE)
			return;

		// The achievement id sent to Google Play is the enum value's name.
		GooglePlayManager.instance.UnlockAchievement (type.ToString ());
		GAchReceived[(int)type] = true;

		// Only the received-achievement flags are written here, at once, without waiting for a
		// full save.
		ES2.Save (GAchReceived, "Gamedata.txt?tag=gachreceived");
	}

	public void SaveGGCSlot0 () {
		// Builds one "key=value" line per group. Arrays are comma-joined, bools print as True or
		// False, and the obscured currencies print as plain numbers through ToString, giving for
		// example "items=3,0,0,1,0,2".
		string text = "soul=" + TotalSoul
			+ "\nblood=" + TotalBlood
			+ "\nitems=" + string.Join (",", new int[] { Item1, Item2, Item3, Item4, Item5, Item6 })
			+ "\nupgrade1=" + string.Join (",", Upgrade1)
			+ "\nupgrade2=" + string.Join (",", Upgrade2)
			+ "\nupgrade3=" + string.Join (",", Upgrade3)
			+ "\nupgrade4=" + string.Join (",", Upgrade4)
			+ "\nupgrade5=" + string.Join (",", Upgrade5)
			+ "\nupgrade6=" + string.Join (",", Upgrade6)
			+ "\nupgrade7=" + string.Join (",", Upgrade7)
			+ "\nslots=" + Slot2Unlock + "," + Slot3Unlock
			+ "\ncharacters=" + SomiUnlocked + "," + KimUnlocked + "," + SunUnlocked
			+ "\ndaraecostumes=" + DaraeCostume1 + "," + DaraeCostume2 + "," + DaraeCostume3 + "," + DaraeCostume4
			+ "\nsomicostumes=" + SomiCostume1 + "," + SomiCostume2 + "," + SomiCostume3 + "," + SomiCostume4
			+ "\nkimcostumes=" + KimCostume1 + "," + KimCostume2 + "," + KimCostume3 + "," + KimCostume4
			+ "\nsuncostumes=" + SunCostume1 + "," + SunCostume2 + "," + SunCostume3 + "," + SunCostume4
			+ "\ndaraem=" + string.Join (",", DaraeM)
			+ "\nsomim=" + string.Join (",", SomiM)
			+ "\nkimm=" + string.Join (",", KimM)
			+ "\nsunm=" + string.Join (",", SunM)
			+ "\ntutorialpassed=" + TutorialPassed;

		// Each call overwrites cloud slot 0 with the newest text.
		GooglePlayManager.instance.SaveToCloud (0, text);
	}

	// Save Data

	public void SaveDataInLocal () {
		// Each ES2.Save reads and rewrites the whole Gamedata.txt, so a full save rewrites the
		// file once for every tag.
		SaveSoulData ();
		SaveItemData ();
		SaveUpgradeData ();
		SaveCharacterData ();
		SaveMissionData ();

		ES2.Save (GAchReceived, "Gamedata.txt?tag=gachreceived");
		ES2.Save (RcvFBLoginCps, "Gamedata.txt?tag=rcvfblogincps");
		ES2.Save (TutorialPassed, "Gamedata.txt?tag=tutorialpassed");
	}

	public void SaveSoulData () {
		// The cast stores a plain number. On loading, the int read back is turned into an
		// ObscuredInt again by implicit conversion, which gives it a new key.
		ES2.Save ((int)TotalSoul, "Gamedata.txt?tag=totalsoul");
		ES2.Save ((int)TotalBlood, "Gamedata.txt?tag=totalblood");
	}

	public void SaveItemData () {
		ES2.Save (Item1, "Gamedata.txt?tag=item1");
		ES2.Save (Item2, "Gamedata.txt?tag=item2");
		ES2.Save (Item3, "Gamedata.txt?tag=item3");
		ES2.Save (Item4, "Gamedata.txt?tag=item4");
		ES2.Save (Item5, "Gamedata.txt?tag=item5");
		ES2.Save (Item6, "Gamedata.txt?tag=item6");
	}

	public void SaveUpgradeData () {
		// The upgrade arrays are saved whole, one tag each, in the same order they are loaded.
		ES2.Save (Upgrade1, "Gamedata.txt?tag=upgrade1");
		ES2.Save (Upgrade2, "Gamedata.txt?tag=upgrade2");
		ES2.Save (Upgrade3, "Gamedata.txt?tag=upgrade3");
		ES2.Save (Upgrade4, "Gamedata.txt?tag=upgrade4");
		ES2.Save (Upgrade5, "Gamedata.txt?tag=upgrade5");
		ES2.Save (Upgrade6, "Gamedata.txt?tag=upgrade6");
		ES2.Save (Upgrade7, "Gamedata.txt?tag=upgrade7");
	}

	public void SaveCharacterData () {
		ES2.Save (SomiUnlocked, "Gamedata.txt?tag=somiunlocked");
		ES2.Save (KimUnlocked, "Gamedata.txt?tag=kimunlocked");
		ES2.Save (SunUnlocked, "Gamedata.txt?tag=sununlocked");

		ES2.Save (Slot2Unlock, "Gamedata.txt?tag=slot2unlock");
		ES2.Save (Slot3Unlock, "Gamedata.txt?tag=slot3unlock");

		ES2.Save (DaraeCostume1, "Gamedata.txt?tag=daraecostume1");
		ES2.Save (DaraeCostume2, "Gamedata.txt?tag=daraecostume2");
		ES2.Save (DaraeCostume3, "Gamedata.txt?tag=daraecostume3");
		ES2.Save (DaraeCostume4, "Gamedata.txt?tag=daraecostume4");
		ES2.Save (SomiCostume1, "Gamedata.txt?tag=somicostume1");
		ES2.Save (SomiCostume2, "Gamedata.txt?tag=somicostume2");
		ES2.Save (SomiCostume3, "Gamedata.txt?tag=somicostume3");
		ES2.Save (SomiCostume4, "Gamedata.txt?tag=somicostume4");
		ES2.Save (KimCostume1, "Gamedata.txt?tag=kimcostume1");
		ES2.Save (KimCostume2, "Gamedata.txt?tag=kimcostume2");
		ES2.Save (KimCostume3, "Gamedata.txt?tag=kimcostume3");
		ES2.Save (KimCostume4, "Gamedata.txt?tag=kimcostume4");
		ES2.Save (SunCostume1, "Gamedata.txt?tag=suncostume1");
		ES2.Save (SunCostume2, "Gamedata.txt?tag=suncostume2");
		ES2.Save (SunCostume3, "Gamedata.txt?tag=suncostume3");
		ES2.Save (SunCostume4, "Gamedata.txt?tag=suncostume4");
	}

	public void SaveMissionData () {
		ES2.Save (DaraeM, "Gamedata.txt?tag=daraem");
		ES2.Save (SomiM, "Gamedata.txt?tag=somim");
		ES2.Save (KimM, "Gamedata.txt?tag=kimm");
		ES2.Save (SunM, "Gamedata.txt?tag=sunm");
	}

	// Load Data

	void LoadData () {
		if (ES2.Exists ("Gamedata.txt?tag=totalsoul"))
			TotalSoul = ES2.Load<int> ("Gamedata.txt?tag=totalsoul");
		if (ES2.Exists ("Gamedata.txt?tag=totalblood"))
			TotalBlood = ES2.Load<int> ("Gamedata.txt?tag=totalblood");

		if (ES2.Exists ("Gamedata.txt?tag=item1"))
			Item1 = ES2.Load<int> ("Gamedata.txt?tag=item1");
		if (ES2.Exists ("Gamedata.txt?tag=item2"))
			Item2 = ES2.Load<int> ("Gamedata.txt?tag=item2");
		if (ES2.Exists ("Gamedata.txt?tag=item3"))
			Item3 = ES2.Load<int> ("Gamedata.txt?tag=item3");
		if (ES2.Exists ("Gamedata.txt?tag=item4"))
			Item4 = ES2.Load<int> ("Gamedata.txt?tag=item4");
		if (ES2.Exists ("Gamedata.txt?tag=item5"))
			Item5 = ES2.Load<int> ("Gamedata.txt?tag=item5");
		if (ES2.Exists ("Gamedata.txt?tag=item6"))
			Item6 = ES2.Load<int> ("Gamedata.txt?tag=item6");

		if (ES2.Exists ("Gamedata.txt?tag=upgrade1"))
			Upgrade1 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade1");
		if (ES2.Exists ("Gamedata.txt?tag=upgrade2"))
			Upgrade2 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade2");
		if (ES2.Exists ("Gamedata.txt?tag=upgrade3"))
			Upgrade3 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade3");
		if (ES2.Exists ("Gamedata.txt?tag=upgrade4"))
			Upgrade4 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade4");
		if (ES2.Exists ("Gamedata.txt?tag=upgrade5"))
			Upgrade5 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade5");
		if (ES2.Exists ("Gamedata.txt?tag=upgrade6"))
			Upgrade6 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade6");
		if (ES2.Exists ("Gamedata.txt?tag=upgrade7"))
			Upgrade7 = ES2.LoadArray<int> ("Gamedata.txt?tag=upgrade7");

		if (ES2.Exists ("Gamedata.txt?tag=somiunlocked"))
			SomiUnlocked = ES2.Load<bool> ("Gamedata.txt?tag=somiunlocked");
		if (ES2.Exists ("Gamedata.txt?tag=kimunlocked"))
			KimUnlocked = ES2.Load<bool> ("Gamedata.txt?tag=kimunlocked");
		if (ES2.Exists ("Gamedata.txt?tag=sununlocked"))
			SunUnlocked = ES2.Load<bool> ("Gamedata.txt?tag=sununlocked");

		if (ES2.Exists ("Gamedata.txt?tag=slot2unlock"))
			Slot2Unlock = ES2.Load<bool> ("Gamedata.txt?tag=slot2unlock");
		if (ES2.Exists ("Gamedata.txt?tag=slot3unlock"))
			Slot3Unlock = ES2.Load<bool> ("Gamedata.txt?tag=slot3unlock");

		if (ES2.Exists ("Gamedata.txt?tag=daraecostume1"))
			DaraeCostume1 = ES2.Load<bool> ("Gamedata.txt?tag=daraecostume1");
		if (ES2.Exists ("Gamedata.txt?tag=daraecostume2"))
			DaraeCostume2 = ES2.Load<bool> ("Gamedata.txt?tag=daraecostume2");
		if (ES2.Exists ("Gamedata.txt?tag=daraecostume3"))
			DaraeCostume3 = ES2.Load<bool> ("Gamedata.txt?tag=daraecostume3");
		if (ES2.Exists ("Gamedata.txt?tag=daraecostume4"))
			DaraeCostume4 = ES2.Load<bool> ("Gamedata.txt?tag=daraecostume4");
		if (ES2.Exists ("Gamedata.txt?tag=somicostume1"))
			SomiCostume1 = ES2.Load<bool> ("Gamedata.txt?tag=somicostume1");
		if (ES2.Exists ("Gamedata.txt?tag=somicostume2"))
			SomiCostume2 = ES2.Load<bool> ("Gamedata.txt?tag=somicostume2");
		if (ES2.Exists ("Gamedata.txt?tag=somicostume3"))
			SomiCostume3 = ES2.Load<bool> ("Gamedata.txt?tag=somicostume3");
		if (ES2.Exists ("Gamedata.txt?tag=somicostume4"))
			SomiCostume4 = ES2.Load<bool> ("Gamedata.txt?tag=somicostume4");
		if (ES2.Exists ("Gamedata.txt?tag=kimcostume1"))
			KimCostume1 = ES2.Load<bool> ("Gamedata.txt?tag=kimcostume1");
		if (ES2.Exists ("Gamedata.txt?tag=kimcostume2"))
			KimCostume2 = ES2.Load<bool> ("Gamedata.txt?tag=kimcostume2");
		if (ES2.Exists ("Gamedata.txt?tag=kimcostume3"))
			KimCostume3 = ES2.Load<bool> ("Gamedata.txt?tag=kimcostume3");
		if (ES2.Exists ("Gamedata.txt?tag=kimcostume4"))
			KimCostume4 = ES2.Load<bool> ("Gamedata.txt?tag=kimcostume4");
		if (ES2.Exists ("Gamedata.txt?tag=suncostume1"))
			SunCostume1 = ES2.Load<bool> ("Gamedata.txt?tag=suncostume1");
		if (ES2.Exists ("Gamedata.txt?tag=suncostume2"))
			SunCostume2 = ES2.Load<bool> ("Gamedata.txt?tag=suncostume2");
		if (ES2.Exists ("Gamedata.txt?tag=suncostume3"))
			SunCostume3 = ES2.Load<bool> ("Gamedata.txt?tag=suncostume3");
		if (ES2.Exists ("Gamedata.txt?tag=suncostume4"))
			SunCostume4 = ES2.Load<bool> ("Gamedata.txt?tag=suncostume4");

		if (ES2.Exists ("Gamedata.txt?tag=daraem"))
			DaraeM = ES2.LoadArray<bool> ("Gamedata.txt?tag=daraem");
		if (ES2.Exists ("Gamedata.txt?tag=somim"))
			SomiM = ES2.LoadArray<bool> ("Gamedata.txt?tag=somim");
		if (ES2.Exists ("Gamedata.txt?tag=kimm"))
			KimM = ES2.LoadArray<bool> ("Gamedata.txt?tag=kimm");
		if (ES2.Exists ("Gamedata.txt?tag=sunm"))
			SunM = ES2.LoadArray<bool> ("Gamedata.txt?tag=sunm");

		if (ES2.Exists ("Gamedata.txt?tag=gachreceived"))
			GAchReceived = ES2.LoadArray<bool> ("Gamedata.txt?tag=gachreceived");
		if (ES2.Exists ("Gamedata.txt?tag=rcvfblogincps"))
			RcvFBLoginCps = ES2.Load<bool> ("Gamedata.txt?tag=rcvfblogincps");
		if (ES2.Exists ("Gamedata.txt?tag=tutorialpassed"))
			TutorialPassed = ES2.Load<bool> ("Gamedata.txt?tag=tutorialpassed");
	}
}
