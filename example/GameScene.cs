// The game's one scene, as the Unity editor would hold it: its objects, their scripts and the values the
// inspector sets. Each object is built inactive, its fields set, then activated, so that Awake sees them.
using System.Collections.Generic;
using UnityEngine;

public static class GameScene {

	/// <summary>
	/// The UI root; menus, popups and HUD parts are all parented under it. It is made live first,
	/// so any child shows as soon as its own SetActive(true) runs.
	/// </summary>
	static GameObject ui;

	/// <summary>
	/// Steps depend on one another: BuildSouls fills Souls.i.soulPool, BuildDeadSun looks up the
	/// SunTarget child made in BuildPlayer, and BuildShop and BuildSouls both need the menu that
	/// BuildMenu returns.
	/// </summary>
	public static void Build (string saveFolder) {
		Engine.ClearScene ();
		// The save folder and fog are set before any manager object exists, so every Awake or
		// Start that reads them sees these values.
		Application.persistentDataPath = saveFolder;
		RenderSettings.fogDensity = 0.04f;

		ui = Live (Make ("UI", null, Vector3.zero));

		// Managers read by the others' Awake and Start come first.
		GameObject dataManager = Make ("DataManager", null, Vector3.zero);
		// Set while DataManager's object is still inactive, so the value is already there when its
		// Awake runs on Live.
		dataManager.AddComponent<DataManager> ().FbLoginRwVale = 1000;
		Live (dataManager);

		BuildDataControl ();
		Live (WithScript<TextControl> ("TextControl"));
		BuildSoundControl ();

		// Souls and Ghosts go live before the objects they manage: BuildSouls adds to
		// Souls.i.soulPool, and Ghosts.Start collects only the Ghost objects that are active when
		// it runs.
		Live (WithScript<Souls> ("Souls"));
		Live (WithScript<Ghosts> ("Ghosts"));
		Live (WithScript<IABControl> ("IABControl"));
		// MainControl.Start calls into DataControl.i and MenuControl.i, and MenuControl is built
		// only by BuildMenu below, so Build relies on Start running after these steps return.
		Live (WithScript<MainControl> ("MainControl"));

		GameObject menu = BuildMenu ();
		BuildShop (menu);
		BuildFacebook ();

		// The player, its camera and the stage
		GameObject character = BuildPlayer ();
		Camera camera = BuildCamera ();
		BuildDeadSun (character);
		BuildStage ();
		// The soul label object becomes every soul's moveTarget.
		BuildSouls (camera, menu.GetComponent<MenuControl> ().soulLabel.gameObject);
		BuildItems ();
		BuildGhosts ();
	}

	// Any scene object by name, active or not.
	public static GameObject Find (string name) {
		// Scans FindObjectsOfTypeAll instead of GameObject.Find, which sees only active objects,
		// so hidden popups and panels can be found too. With repeated names, the first one the
		// scan meets wins; null comes back when nothing matches.
		foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject> ()) {
			if (go.name == name)
				return go;
		}
		return null;
	}

	// ---- managers ----

	static void BuildDataControl () {
		GameObject go = Make ("DataControl", null, Vector3.zero);
		DataControl d = go.AddComponent<DataControl> ();

		// Per-character arrays have four slots, matching characterPrice's four entries and the
		// four character locks; missionPrice is an empty array, not null.
		d.selectedCostume = new int[4];
		d.selectedLockedCostume = new int[4];
		d.characterPrice = new int[] { 0, 30000, 60000, 100000 };
		d.missionPrice = new int[0];

		// Zeroed int[4] counters for item use, avoided obstacles and deaths, indexed by character
		// like the arrays above.
		d.gUsedShield = new int[4]; d.gUsedBoost = new int[4]; d.gUsedMagnet = new int[4];
		d.gUsedSlow = new int[4]; d.gUsedSoulPlus = new int[4]; d.gUsedScorePlus = new int[4];
		d.usedShield = new int[4]; d.usedBoost = new int[4]; d.usedMagnet = new int[4];
		d.usedSlow = new int[4]; d.usedSoulPlus = new int[4]; d.usedScorePlus = new int[4];
		d.avoidedShutter = new int[4]; d.avoidedPot = new int[4]; d.avoidedStove = new int[4];
		d.avoidedStatue = new int[4]; d.avoidedRoot = new int[4]; d.avoidedOrgan = new int[4];
		d.avoidedEasel = new int[4]; d.avoidedDesk = new int[4]; d.avoidedLight = new int[4];
		d.dieByShutter = new int[4]; d.dieByEasel = new int[4]; d.dieByDesk = new int[4]; d.dieByPot = new int[4];
		d.dieByFall = new int[4]; d.dieByStove = new int[4]; d.dieByOrgan = new int[4]; d.dieByLight = new int[4];

		d.bgmOn = true;
		d.soundOn = true;
		d.vibrationOn = true;
		d.pushOn = true;
		d.tutorialOn = true;
		d.tiltSensitivity = 1f;

		// The mission board: chapter titles, missions and their check marks
		GameObject board = Make ("MissionBoard", ui, Vector3.zero);
		// Twelve titles per character; the 34 or 36 mission labels and their check sprites come in
		// equal counts, so mission n pairs label n with check n, named from DaraeMission0 up.
		d.daraeTitle = Labels (board, "DaraeTitle", 12);
		d.somiTitle = Labels (board, "SomiTitle", 12);
		d.kimTitle = Labels (board, "KimTitle", 12);
		d.sunTitle = Labels (board, "SunTitle", 12);
		d.daraeMission = Labels (board, "DaraeMission", 34);
		d.somiMission = Labels (board, "SomiMission", 36);
		d.kimMission = Labels (board, "KimMission", 36);
		d.sunMission = Labels (board, "SunMission", 36);
		d.daraeMCheck = Sprites (board, "DaraeMCheck", 34, "check");
		d.somiMCheck = Sprites (board, "SomiMCheck", 36, "check");
		d.kimMCheck = Sprites (board, "KimMCheck", 36, "check");
		d.sunMCheck = Sprites (board, "SunMCheck", 36, "check");
		// Every title, mission and check object is a direct child of the board, so this one loop
		// activates them all.
		foreach (Transform t in Children (board))
			Live (t.gameObject);

		Live (go);
	}

	static void BuildSoundControl () {
		GameObject go = Make ("SoundControl", null, Vector3.zero);
		SoundControl s = go.AddComponent<SoundControl> ();
		// Each Audio call adds another AudioSource to this object, so it ends up with nineteen
		// effect sources, each holding one 0.5 s clip, plus the voice source.
		s.bonusSoul = Audio (go, "bonusSoul");
		s.itemBuy = Audio (go, "itemBuy");
		s.getSoul = Audio (go, "getSoul");
		s.bTap = Audio (go, "bTap");
		s.gaugePlus = Audio (go, "gaugePlus");
		s.groundFall = Audio (go, "groundFall");
		s.groundFall2 = Audio (go, "groundFall2");
		s.deadSun = Audio (go, "deadSun");
		s.deadSun2 = Audio (go, "deadSun2");
		s.overghost1 = Audio (go, "overghost1");
		s.overghost2 = Audio (go, "overghost2");
		s.overghost3 = Audio (go, "overghost3");
		s.overghost4 = Audio (go, "overghost4");
		s.overghost5 = Audio (go, "overghost5");
		s.oldghost1 = Audio (go, "oldghost1");
		s.oldghost2 = Audio (go, "oldghost2");
		s.oldghost3 = Audio (go, "oldghost3");
		s.oldghost4 = Audio (go, "oldghost4");
		s.oldghost5 = Audio (go, "oldghost5");
		s.voice = go.AddComponent<AudioSource> ();
		// The voice source gets no clip here; voiceClips holds two one-second clips.
		s.voiceClips = new AudioClip[] { new AudioClip { name = "Die1", length = 1f }, new AudioClip { name = "Die3", length = 1f } };
		Live (go);
	}

	// ---- menus ----

	static GameObject BuildMenu () {
		GameObject go = Make ("MenuControl", ui, Vector3.zero);
		MenuControl m = go.AddComponent<MenuControl> ();

		// play screen: the gauges start unlit, the item slots empty
		m.gaugeA = Sprite (go, "GaugeA", "gauge");
		m.gaugeB = Sprite (go, "GaugeB", "gauge");
		m.gaugeC = Sprite (go, "GaugeC", "gauge");
		m.gaugeD = Sprite (go, "GaugeD", "gauge");
		// Hidden before play; MenuControl.Update lights each gauge as tempSoul reaches 200, 400,
		// 600 and 800.
		m.gaugeA.enabled = m.gaugeB.enabled = m.gaugeC.enabled = m.gaugeD.enabled = false;
		m.playItem1 = Sprite (go, "PlayItem1", "blank");
		m.playItem2 = Sprite (go, "PlayItem2", "blank");
		m.playItem3 = Sprite (go, "PlayItem3", "blank");
		m.bonusSoulLabel = Label (go, "BonusSoulLabel", "");
		// Deactivated here and skipped by the activation loop below, so it stays hidden until
		// BonusSoulEffect shows it for a second.
		m.bonusSoulLabel.gameObject.SetActive (false);

		// currencies, items, slots
		m.soulLabel = Label (go, "SoulLabel", "0");
		// transform.position is a world position, unlike the local one Make sets; with the menu at
		// the origin under ui, the two are the same here.
		m.soulLabel.transform.position = new Vector3 (-1.5f, 40.5f, 6.5f);
		m.bloodLabel = Label (go, "BloodLabel", "0");
		// first = 1 changes only the names, ItemLabel1 to ItemLabel6; the array is still read at
		// indices 0 to 5 by ApplyItemData.
		m.itemLabels = Labels (go, "ItemLabel", 6, 1);
		m.slot2Lock = Sprite (go, "Slot2Lock", "lock");
		m.slot3Lock = Sprite (go, "Slot3Lock", "lock");

		// upgrade board
		m.upgradeLevelLabel = Label (go, "UpgradeLevelLabel", "");
		m.upgradePriceLabel = Label (go, "UpgradePriceLabel", "");

		// characters and costumes
		m.characterLocks = Sprites (go, "CharacterLock", 4, "lock");
		m.costumeLocks = Sprites (go, "CostumeLock", 5, "lock");
		m.costumeChecks = Sprites (go, "CostumeCheck", 5, "check");
		// Left inactive here; SetCostumePurchaseButton decides whether to show it and fills its
		// price and currency.
		m.costumePurchaseButton = Make ("CostumePurchaseButton", go, Vector3.zero);
		m.costumePriceLabel = Label (m.costumePurchaseButton, "CostumePriceLabel", "");
		m.costumeCurrency = Sprite (m.costumePurchaseButton, "CostumeCurrency", "soul");

		// popups, hidden until shown
		m.soulPopup = Popup ("SoulPopup", "소울이 부족합니다. 상점에서 교환할 수 있습니다.");
		m.bloodPopup = Popup ("BloodPopup", "블러드가 부족합니다. 상점에서 구매할 수 있습니다.");
		m.sunPopup = Popup ("SunPopup", null);
		// The generic Live hands back the label itself, so the field gets the component while its
		// object is activated inside the still hidden popup.
		m.sunPopupLabel = Live (Label (m.sunPopup, "SunPopupLabel", ""));
		m.missionPopup = Popup ("MissionPopup", null);
		m.missionPopupLabel = Live (Label (m.missionPopup, "MissionPopupLabel", ""));
		m.rewardPopup = Popup ("RewardPopup", null);
		m.rewardPopupLabel = Live (Label (m.rewardPopup, "RewardPopupLabel", ""));

		// Also under ui and left inactive; showRewardPopup fills its five fields and then
		// activates it.
		GameObject pr = Make ("PopupReward", ui, Vector3.zero);
		PopupReward p = pr.AddComponent<PopupReward> ();
		p.title = Label (pr, "RewardTitle", "");
		p.icon = Sprite (pr, "RewardIcon", "");
		p.desc = Label (pr, "RewardDesc", "");
		p.btnIcon = Sprite (pr, "RewardButtonIcon", "");
		p.btnText = Label (pr, "RewardButtonText", "");
		m.popupReward = p;

		// Activates the menu's direct children except the two that must start hidden. The button's
		// own children sit a level deeper, beyond Children's reach, hence the separate loop after
		// this one.
		foreach (Transform t in Children (go)) {
			if (t.gameObject != m.bonusSoulLabel.gameObject && t.gameObject != m.costumePurchaseButton)
				Live (t.gameObject);
		}
		foreach (Transform t in Children (m.costumePurchaseButton))
			Live (t.gameObject);
		foreach (Transform t in Children (pr))
			Live (t.gameObject);

		Live (go);
		return go;
	}

	static GameObject Popup (string name, string text) {
		GameObject go = Make (name, ui, Vector3.zero);
		// With null text the caller adds its own label; otherwise a live label named name plus
		// "Label" carries the text.
		if (text != null)
			Live (Label (go, name + "Label", text).gameObject);
		return go;
	}

	static void BuildShop (GameObject menu) {
		// The shop root never goes live here, so the panel starts hidden, and closeShop hides it
		// again through shopPanel.
		GameObject go = Make ("Shop", ui, Vector3.zero);
		ShopControl s = go.AddComponent<ShopControl> ();
		s.receiver = menu;
		s.soulStoreRoot = Make ("SoulStore", go, Vector3.zero);
		Live (Label (s.soulStoreRoot, "SoulStoreLabel", "블러드 5 → 소울 5000 / 50 → 50000 / 150 → 150000 / 500 → 500000").gameObject);
		Live (s.soulStoreRoot);
		// The blood store page stays inactive while the soul page and all six tab parts are live.
		s.bloodStoreRoot = Make ("BloodStore", go, Vector3.zero);
		Live (Label (s.bloodStoreRoot, "BloodStoreLabel", "블러드 5 / 50 / 150 / 500").gameObject);
		s.btnSoulBack = Live (Sprite (go, "SoulTabBack", "tab"));
		s.btnSoulIcon = Live (Sprite (go, "SoulTabIcon", "soul"));
		s.btnSoulLabel = Live (Label (go, "SoulTabLabel", "소울"));
		s.btnBloodBack = Live (Sprite (go, "BloodTabBack", "tab"));
		s.btnBloodIcon = Live (Sprite (go, "BloodTabIcon", "blood"));
		s.btnBloodLabel = Live (Label (go, "BloodTabLabel", "블러드"));
		menu.GetComponent<MenuControl> ().shopPanel = go;
	}

	static void BuildFacebook () {
		GameObject go = Make ("Facebook", ui, Vector3.zero);
		SocialControl s = go.AddComponent<SocialControl> ();

		// The login area and its reward note start live; the rank area, popup panel and friend
		// request popup start inactive, and the rank grid stays hidden under its inactive parent.
		s.loginRoot = Live (Make ("FBLogin", go, Vector3.zero));
		Live (Label (s.loginRoot, "FBLoginLabel", "페이스북 로그인"));
		s.rewardDesc = Make ("FBRewardDesc", s.loginRoot, Vector3.zero);
		Live (Label (s.rewardDesc, "FBRewardDescLabel", "로그인 보상: 1000 소울"));
		Live (s.rewardDesc);

		s.rankRoot = Make ("FBRank", go, Vector3.zero);
		s.uiRankGrid = Live (Make ("RankGrid", s.rankRoot, Vector3.zero));

		s.popupPannel = Make ("FBPopupPanel", go, Vector3.zero);
		s.popupRequestFriend = Make ("FBRequestFriendPopup", go, Vector3.zero);
		Live (Label (s.popupRequestFriend, "FBRequestFriendLabel", "친구에게 초대를 보낼까요?"));

		// the rank line prefab: built inactive, taken out of the scene, then set active so its clones are
		GameObject item = Make ("RankItem", null, Vector3.zero);
		RankItem r = item.AddComponent<RankItem> ();
		r.nameLabel = Live (Label (item, "RankName", ""));
		r.rankLabel = Live (Label (item, "RankNumber", ""));
		r.scoreLabel = Live (Label (item, "RankScore", ""));
		r.picture = Live (Sprite (item, "RankPicture", "blank"));
		Engine.MakePrefab (item);
		item.SetActive (true);
		s.rankItem = item;
		Live (go);
	}

	// ---- player ----

	static GameObject BuildPlayer () {
		GameObject character = Make ("Character", null, Vector3.zero);
		Animation ani = character.AddComponent<Animation> ();
		// The clips are registered by name on the character's Animation, the same component
		// CharacterAni.ani gets below.
		ani.AddClip (new AnimationClip { name = "Jump", length = 0.8f }, "Jump");
		ani.AddClip (new AnimationClip { name = "Sliding", length = 0.8f }, "Sliding");
		ani.AddClip (new AnimationClip { name = "Interrupted", length = 0.5f }, "Interrupted");
		ani.AddClip (new AnimationClip { name = "Die", length = 1f }, "Die");

		// The effect and camera target both sit 1 m above the character's root.
		GameObject effect = Make ("EffectItem", character, new Vector3 (0f, 1f, 0f));
		effect.AddComponent<ParticleSystem> ();
		Live (effect);
		GameObject target = Make ("CameraTarget", character, new Vector3 (0f, 1f, 0f));
		target.tag = "CameraTarget";
		Live (target);
		// SunTarget sits 4 m behind the character; BuildDeadSun finds it by this exact name.
		Live (Make ("SunTarget", character, new Vector3 (0f, 0f, -4f)));
		Live (character);

		GameObject characterAni = Make ("CharacterAni", null, Vector3.zero);
		characterAni.AddComponent<CharacterAni> ().ani = ani;
		Live (characterAni);

		GameObject player = Make ("Player", null, Vector3.zero);
		// The Player script lives on its own object; its player field points at the character,
		// whose position Corridors and Ghosts read every frame.
		player.AddComponent<Player> ().player = character;
		Live (player);
		return character;
	}

	static Camera BuildCamera () {
		GameObject go = Make ("Camera", null, new Vector3 (0f, 2.5f, -3.5f));
		// The camera starts 2.5 m up and 3.5 m back, pitched down 26 degrees.
		go.transform.eulerAngles = new Vector3 (26f, 0f, 0f);
		Camera c = go.AddComponent<Camera> ();
		go.AddComponent<PlayerCamera> ();
		Live (go);
		return c;
	}

	static void BuildDeadSun (GameObject character) {
		// The face sprite lives under ui, apart from the DeadSun object, which holds both the face
		// object and its UISprite.
		GameObject face = Make ("SunFace", ui, Vector3.zero);
		UISprite faceSprite = face.AddComponent<UISprite> ();
		faceSprite.spriteName = "deadsun1";

		GameObject go = Make ("DeadSun", null, new Vector3 (0f, -3.5f, -4f));
		Animation ani = go.AddComponent<Animation> ();
		ani.AddClip (new AnimationClip { name = "Move", length = 1f }, "Move");
		ani.AddClip (new AnimationClip { name = "Wait", length = 1f }, "Wait");
		DeadSun d = go.AddComponent<DeadSun> ();
		d.ani = ani;
		// transform.Find searches the character's direct children by name; renaming SunTarget
		// would make it return null and .gameObject would throw.
		d.approachTarget = character.transform.Find ("SunTarget").gameObject;
		d.sunFace = face;
		d.sunFaceType = faceSprite;
		Live (go);
	}

	// ---- stage: the old building, six straight pieces of 30 m, the third and fifth falling floors ----

	static void BuildStage () {
		GameObject[] pieces = new GameObject[6];
		for (int n = 0; n < pieces.Length; n++) {
			// Piece n starts at z = 30n, so the six pieces cover z 0 to 180, the last one starting
			// at 150.
			GameObject c = Make ("Corridor" + n, null, new Vector3 (0f, 0f, 30f * n));
			// Only the OldS pieces get the twelve fall clips, one for each fallType value from 1
			// to 12 that Corridors.LayCorridor can pick.
			c.tag = n == 2 || n == 4 ? "OldS" : "NewS";
			if (c.tag == "OldS") {
				Animation ani = c.AddComponent<Animation> ();
				foreach (string clip in new string[] { "LSRS", "RS", "LS", "RL", "LL", "LLRS1", "LSRL1", "LLRS2", "LSRL2", "LLRL1", "LLRL2", "LSRSx2" })
					ani.AddClip (new AnimationClip { name = clip, length = 1f }, clip);
			}
			Corridor corridor = c.AddComponent<Corridor> ();
			// The floor effect child is left inactive.
			corridor.floorEffect = Make ("FloorEffect" + n, c, Vector3.zero);
			pieces [n] = Live (c);
		}

		GameObject go = Make ("Corridors", null, Vector3.zero);
		Corridors cs = go.AddComponent<Corridors> ();
		cs.stageOldBuild = true;
		cs.currentStage = 6;
		cs.pieces = pieces;
		// Must equal the 30 m spacing above: Corridors.Update moves a piece once the player is
		// more than pieceLength past it and places it pieceLength after the last piece.
		cs.pieceLength = 30f;
		Live (go);
	}

	static void BuildSouls (Camera camera, GameObject counter) {
		// One Texture per name, shared by all 72 pool objects.
		Dictionary<string, Texture> tex = new Dictionary<string, Texture> ();
		foreach (string n in new string[] { "blueSoul", "yellowSoul", "redSoul", "whiteSong", "greenSong", "pinkSong",
			"blueCandy", "yellowCandy", "redCandy", "blueLoll", "yellowLoll", "redLoll",
			"blueGinger", "yellowGinger", "brownGinger", "blueStaff", "yellowStaff", "redStaff" })
			tex [n] = new Texture { name = n };

		// twelve of each kind, waiting in the pool
		string[] tags = { "Soul", "Song", "Candy", "Lollipop", "Staffcandy", "Gingerbread" };
		// start lists each kind's first texture in the same order as tags, so start[n] belongs to
		// tags[n].
		string[] start = { "blueSoul", "whiteSong", "blueCandy", "blueLoll", "blueStaff", "blueGinger" };
		// k % 6 picks the kind and k / 6 + 1 its number: k = 0 gives Soul1, k = 7 gives Song2, k =
		// 71 gives Gingerbread12.
		for (int k = 0; k < 72; k++) {
			int n = k % tags.Length;
			// Pool objects wait at (-10, 30, -10), clear of the stage pieces at y 0.
			GameObject go = Make (tags [n] + (k / tags.Length + 1), null, new Vector3 (-10f, 30f, -10f));
			go.tag = tags [n];
			go.layer = 10;
			go.AddComponent<BoxCollider> ();
			// The mesh child goes live first and serves as both the renderer's object and
			// forLayer.
			GameObject mesh = Live (Make (tags [n] + "Mesh", go, Vector3.zero));

			Soul s = go.AddComponent<Soul> ();
			s.ani = go.AddComponent<Animation> ();
			s.moveTarget = counter;
			s.gameCamera = camera;
			s.forLayer = mesh;
			s.soulRenderer = mesh.AddComponent<Renderer> ();
			s.blueSoul = tex ["blueSoul"]; s.yellowSoul = tex ["yellowSoul"]; s.redSoul = tex ["redSoul"];
			s.whiteSong = tex ["whiteSong"]; s.greenSong = tex ["greenSong"]; s.pinkSong = tex ["pinkSong"];
			s.blueCandy = tex ["blueCandy"]; s.yellowCandy = tex ["yellowCandy"]; s.redCandy = tex ["redCandy"];
			s.blueLoll = tex ["blueLoll"]; s.yellowLoll = tex ["yellowLoll"]; s.redLoll = tex ["redLoll"];
			s.blueGinger = tex ["blueGinger"]; s.yellowGinger = tex ["yellowGinger"]; s.brownGinger = tex ["brownGinger"];
			s.blueStaff = tex ["blueStaff"]; s.yellowStaff = tex ["yellowStaff"]; s.redStaff = tex ["redStaff"];
			s.soulRenderer.material.mainTexture = tex [start [n]];
			// Souls.i must already exist, which Build arranges by making Souls live earlier.
			Souls.i.soulPool.Add (Live (go));
		}
	}

	static void BuildItems () {
		string[] tags = { "ItemShield", "ItemBooster", "ItemMagnet", "ItemSlow", "ItemSoul", "ItemScore", "Blood",
			"ItemEventHat", "ItemEventSkull", "ItemEventPumpkin", "ItemEventBok" };
		GameObject[] items = new GameObject[tags.Length];
		for (int n = 0; n < tags.Length; n++) {
			// Items wait 50 m up and 10 m apart along x, in the order of tags.
			GameObject go = Make (tags [n], null, new Vector3 (10f * n, 50f, 0f));
			go.tag = tags [n];
			go.layer = 11;
			if (tags [n] != "Blood")
				go.transform.eulerAngles = new Vector3 (90f, -180f, 0f);
			// tall and deep: an item set 2.5 m up is met by the player's ray at the floor, however it is turned
			go.AddComponent<BoxCollider> ().size = new Vector3 (1f, 6f, 6f);
			go.AddComponent<PlayItem> ();
			items [n] = Live (go);
		}

		GameObject p = Make ("PlayItems", null, Vector3.zero);
		PlayItems pi = p.AddComponent<PlayItems> ();
		// These assignments follow the order of tags, from shield at 0 to Bok at 10; reordering
		// tags would give each field a different item.
		pi.itemShield = items [0];
		pi.itemBooster = items [1];
		pi.itemMagnet = items [2];
		pi.itemSlow = items [3];
		pi.itemSoul = items [4];
		pi.itemScore = items [5];
		pi.itemBlood = items [6];
		pi.itemEventHat = items [7];
		pi.itemEventSkull = items [8];
		pi.itemEventPumpkin = items [9];
		pi.itemEventBok = items [10];
		Live (p);
	}

	static void BuildGhosts () {
		string[] tags = { "OverGhost1", "OverGhost2", "OverGhost3", "OverGhost4", "OverGhost5",
			"OldGhost1", "OldGhost2", "OldGhost3", "OldGhost4", "OldGhost5" };
		for (int n = 0; n < tags.Length; n++) {
			// Ghosts wait at y 50, above the 10 m line Ghosts uses to tell a waiting ghost from
			// one out on the stage; SpawnGhost picks by the OverGhost or OldGhost prefix.
			GameObject go = Make (tags [n], null, new Vector3 (10f * n, 50f, 20f));
			go.tag = tags [n];
			go.layer = 9;
			go.AddComponent<Animation> ().AddClip (new AnimationClip { name = "Move", length = 1f }, "Move");
			go.AddComponent<BoxCollider> ();
			go.AddComponent<Ghost> ();
			Live (go);
		}
	}

	// ---- helpers ----

	// A new object, inactive until Live, under parent at that local position.
	static GameObject Make (string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject (name);
		// Deactivating before parenting and adding components holds back Awake until Live.
		// SetParent with false keeps the local transform, and the given position is then set as
		// local.
		go.SetActive (false);
		if (parent != null)
			go.transform.SetParent (parent.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Live (GameObject go) {
		// Returns the same object so creation and activation chain in one expression.
		go.SetActive (true);
		return go;
	}

	static T Live<T> (T c) where T : Component {
		// Activates the component's object and hands back the component, so a field can be
		// assigned and shown in one line.
		c.gameObject.SetActive (true);
		return c;
	}

	static GameObject WithScript<T> (string name) where T : MonoBehaviour {
		// The object comes back inactive; each caller wraps it in Live.
		GameObject go = Make (name, null, Vector3.zero);
		go.AddComponent<T> ();
		return go;
	}

	static List<Transform> Children (GameObject go) {
		// Copies only direct children, in sibling order; grandchildren need a call of their own.
		List<Transform> list = new List<Transform> ();
		for (int n = 0; n < go.transform.childCount; n++)
			list.Add (go.transform.GetChild (n));
		return list;
	}

	static AudioSource Audio (GameObject go, string clip) {
		// A new source on each call, so one object can hold many clips side by side.
		AudioSource a = go.AddComponent<AudioSource> ();
		a.clip = new AudioClip { name = clip, length = 0.5f };
		return a;
	}

	// A label or sprite on a child object of its own (inactive until Live).
	static UILabel Label (GameObject parent, string name, string text) {
		// The label's object stays inactive until the caller makes it live.
		UILabel l = Make (name, parent, Vector3.zero).AddComponent<UILabel> ();
		l.text = text;
		return l;
	}

	static UISprite Sprite (GameObject parent, string name, string spriteName) {
		UISprite s = Make (name, parent, Vector3.zero).AddComponent<UISprite> ();
		s.spriteName = spriteName;
		return s;
	}

	static UILabel[] Labels (GameObject parent, string prefix, int count, int first = 0) {
		UILabel[] labels = new UILabel[count];
		for (int n = 0; n < count; n++)
			labels [n] = Label (parent, prefix + (n + first), "");
		return labels;
	}

	static UISprite[] Sprites (GameObject parent, string prefix, int count, string spriteName) {
		UISprite[] sprites = new UISprite[count];
		for (int n = 0; n < count; n++)
			sprites [n] = Sprite (parent, prefix + n, spriteName);
		return sprites;
	}
}
