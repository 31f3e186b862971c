/*
 * Plays the game through its scene the way a player would, with one xUnit fact per job. Each test
 * gets a fresh save folder and seed from Game, then calls the game's singletons or taps objects
 * through SendMessage. It advances play with Frames or RunUntil, one frame being 1/30 s at time
 * scale 1, so 30 frames make a second of play. Results are read back from labels, sprites, saved
 * ES2 tags and the records of the platform services. Tests of saved progress write it, call Reload
 * to rebuild the scene on the same folder, and check what comes back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One test per job the game offers, started where a player starts it.
public class JobTests : Game
{
	/// <summary>
	/// Values are saved first and the scene is rebuilt with Reload, so every assertion checks what
	/// start-up loads from disk rather than the values set in memory.
	/// </summary>
	[Fact]
	public void StartUp_LoadsSaves_ChecksMissions_ShowsTexts_ReportsAchievements()
	{
		DataManager.i.TotalSoul = 1234;
		DataManager.i.DaraeM[0] = true;
		DataManager.i.TutorialPassed = true;
		DataManager.i.SaveDataInLocal();
		Reload();

		Assert.Equal("1234", Text("SoulLabel"));
		Assert.True(DataControl.i.daraeM12[0]);
		Assert.True(Lit("DaraeMCheck0"));
		Assert.False(Lit("DaraeMCheck1"));
		Assert.Equal(TextControl.i.daraeMission[0], Text("DaraeMission0"));
		Assert.Equal(TextControl.i.sunTitle[11], Text("SunTitle11"));
		Assert.NotEmpty(Text("SunMission35"));
		// The tutorial-passed flag saved above is what this achievement check expects to find
		// reported at start-up.
		Assert.Contains("do_you_understand_the_game", GooglePlayManager.instance.unlockedAchievements);
	}

	[Fact]
	public void ARun_CountsDistanceAndScore_EndsByDeath_BanksTheSouls()
	{
		MainControl.i.StartGame();
		// 60 frames are two seconds of play, and the test expects a distance of 20 from them.
		Frames(60);
		Assert.Equal(20, (int)DataControl.i.distance);
		Assert.True(DataControl.i.gainedSoul > 0);
		// The score formula is pinned here: 20 m and, say, 3 souls give 20*100 + 3*10 = 2030.
		Assert.Equal(DataControl.i.distance * 100 + DataControl.i.gainedSoul * 10, DataControl.i.Score());

		// RunUntil allows at most 3600 frames, two minutes of play, for the player to die without
		// help.
		RunUntil(() => !MainControl.i.playing);
		Assert.True(Player.i.pFalling);
		int gained = DataControl.i.gainedSoul;
		// The save folder is new, so the banked total must equal exactly the souls of this one
		// run.
		Assert.Equal(gained, (int)DataManager.i.TotalSoul);
		Assert.Equal(gained.ToString(), Text("SoulLabel"));
		Assert.Equal(gained, Saved<int>("totalsoul"));

		MainControl.i.StartGame();
		Assert.Equal(0, (int)DataControl.i.gainedSoul);
		Assert.Equal(0, (int)DataControl.i.distance);
		Assert.Equal(0f, Z);
		// After a restart, each soul is either laid before z 165 or parked up high, above y 5.
		Assert.All(Object.FindObjectsOfType<Soul>(), s => Assert.True(s.transform.position.z < 165f || s.transform.position.y > 5f));
		// Ghosts wait in their pool at a height of 50 until a laid piece places one.
		Assert.All(Object.FindObjectsOfType<Ghost>(), g => Assert.Equal(50f, g.transform.position.y));
		Frames(60);
		Assert.True(DataControl.i.gainedSoul > 0);
	}

	[Fact]
	public void GaugesLightFromTheRunsSouls_AndDistanceWithFourGaugesCounts()
	{
		MainControl.i.StartGame();
		DataControl.i.tempSoul = 450;
		// One frame is enough for the gauges to follow tempSoul. At 450 souls only A and B light,
		// and no distance is counted with four gauges yet.
		Frames(1);
		Assert.True(Lit("GaugeA") && Lit("GaugeB"));
		Assert.False(Lit("GaugeC") || Lit("GaugeD"));
		Assert.Equal(0, DataControl.i.distanceWith4Gauges);

		DataControl.i.tempSoul = 800;
		Frames(30);
		Assert.True(Lit("GaugeC") && Lit("GaugeD"));
		// 30 frames are about a second of play. The range allows for the frame in which the fourth
		// gauge lit.
		Assert.InRange(DataControl.i.distanceWith4Gauges, 9, 11);
	}

	[Fact]
	public void UpgradeWithSouls()
	{
		DataManager.i.TotalSoul = 20000;
		// Tap fails the test if the object is hidden or the message has no receiver, so this also
		// checks that the button is wired.
		Tap("DataControl", "SelectUpgrade", 1);
		Assert.Equal("Lv.0", Text("UpgradeLevelLabel"));
		Assert.Equal("6000", Text("UpgradePriceLabel"));

		Tap("DataControl", "PurchaseUpgrade");
		Assert.Equal(1, DataManager.i.Upgrade1[0]);
		Assert.Equal("Lv.1", Text("UpgradeLevelLabel"));
		Assert.Equal("12000", Text("UpgradePriceLabel"));
		// 20000 minus the 6000 price leaves 14000, and the next level's price doubles to 12000.
		Assert.Equal("14000", Text("SoulLabel"));
		Assert.Equal(new[] { 1, 0, 0, 0 }, Saved<int[]>("upgrade1"));
		Assert.Equal(14000, Saved<int>("totalsoul"));

		// The second character is unlocked first, because selecting a locked one leaves the
		// selection at 0, as the next test shows. The level label then follows the selected
		// character, whose first upgrade is still 0.
		DataManager.i.SomiUnlocked = true;
		Tap("Player", "SelectCharacter", 1);
		Assert.Equal("Lv.0", Text("UpgradeLevelLabel"));
	}

	[Fact]
	public void BuyPlayItemsWithSouls()
	{
		DataManager.i.TotalSoul = 10000;
		Tap("DataControl", "PurchaseItem", 3);
		Assert.Equal(1, DataManager.i.Item3);
		Assert.Equal("1", Text("ItemLabel3"));
		// 10000 souls buy exactly one of item 3 and leave nothing.
		Assert.Equal("0", Text("SoulLabel"));
		Assert.True(SoundControl.i.itemBuy.isPlaying);
		Assert.Equal(1, Saved<int>("item3"));
	}

	[Fact]
	public void SelectAndUnlockCharacters()
	{
		// Selecting a locked character changes nothing and keeps its lock sprite lit.
		Tap("Player", "SelectCharacter", 1);
		Assert.Equal(0, DataControl.i.selectedCharacter);
		Assert.True(Lit("CharacterLock1"));

		DataManager.i.TotalSoul = 30000;
		Tap("DataControl", "PurchaseCharacter");
		Assert.True(DataManager.i.SomiUnlocked);
		Assert.Equal(1, DataControl.i.selectedCharacter);
		Assert.False(Lit("CharacterLock1"));
		Assert.Equal("0", Text("SoulLabel"));
		Assert.True(Saved<bool>("somiunlocked"));
		Assert.Equal(1, Saved<int>("selectedcharacter"));

		Tap("Player", "SelectCharacter", 0);
		Assert.Equal(0, DataControl.i.selectedCharacter);
	}

	[Fact]
	public void SelectAndBuyCostumes_WithSoulsOrBlood()
	{
		DataManager.i.TotalSoul = 30000;
		DataManager.i.TotalBlood = 30;
		// Costume 1 is priced in souls and costume 2 in blood. The balances are set to exactly
		// their prices, so both must drop to 0.
		Tap("Player", "SelectCostume", 1);
		Assert.True(Shown("CostumePurchaseButton"));
		Assert.Equal("30000", Text("CostumePriceLabel"));
		Assert.Equal("soul", Find("CostumeCurrency").GetComponent<UISprite>().spriteName);
		Tap("DataControl", "PurchaseCostume");
		Assert.True(DataManager.i.DaraeCostume1);
		Assert.Equal(1, DataControl.i.selectedCostume[0]);
		Assert.True(Lit("CostumeCheck1") && !Lit("CostumeCheck0") && !Lit("CostumeLock1"));
		Assert.False(Shown("CostumePurchaseButton"));
		Assert.Equal(0, (int)DataManager.i.TotalSoul);
		Assert.Contains("you_became_the_demon", GooglePlayManager.instance.unlockedAchievements);

		Tap("Player", "SelectCostume", 2);
		Assert.Equal("blood", Find("CostumeCurrency").GetComponent<UISprite>().spriteName);
		Tap("DataControl", "PurchaseCostume");
		Assert.True(DataManager.i.DaraeCostume2);
		Assert.Equal(2, DataControl.i.selectedCostume[0]);
		Assert.Equal("0", Text("BloodLabel"));
		Assert.True(Saved<bool>("daraecostume2"));

		Tap("Player", "SelectCostume", 1);
		Assert.Equal(1, DataControl.i.selectedCostume[0]);
	}

	[Fact]
	public void SoulShop_BloodForSouls_Tabs_Close()
	{
		Find("Shop").SetActive(true);
		DataManager.i.TotalBlood = 5;
		// 5 blood buy 5000 souls, and the new total is also written to the first cloud slot.
		Tap("Shop", "buySoul5");
		Assert.Equal("5000", Text("SoulLabel"));
		Assert.Equal(0, (int)DataManager.i.TotalBlood);
		Assert.Equal(5000, Saved<int>("totalsoul"));
		Assert.Contains("soul=5000", GooglePlayManager.instance.cloudSlots[0]);

		// With no blood left, a second purchase must leave the soul total as it was.
		Tap("Shop", "buySoul5");
		Assert.Equal(5000, (int)DataManager.i.TotalSoul);

		Tap("Shop", "setBloodStore");
		Assert.True(Shown("BloodStore") && !Shown("SoulStore"));
		Assert.Equal(Color.white, Find("BloodTabBack").GetComponent<UISprite>().color);
		Assert.NotEqual(Color.white, Find("SoulTabBack").GetComponent<UISprite>().color);
		Tap("Shop", "setSoulStore");
		Assert.True(Shown("SoulStore") && !Shown("BloodStore"));
		Assert.Equal(Color.white, Find("SoulTabBack").GetComponent<UISprite>().color);

		Tap("Shop", "close");
		Assert.False(Shown("Shop"));
	}

	[Fact]
	public void BuyBlood_UnpaidChangesNothing_PaidAddsAndSaves()
	{
		Find("Shop").SetActive(true);
		Tap("Shop", "setBloodStore");
		// No payment has been answered yet, so the purchase must neither add blood nor create the
		// save tag.
		Tap("Shop", "buyBlood50");
		Assert.Equal(0, (int)DataManager.i.TotalBlood);
		Assert.False(ES2.Exists("Gamedata.txt?tag=totalblood"));

		// From here on, purchases are answered as paid.
		BillingService.AnswerPaidForTests(true);
		Tap("Shop", "buyBlood50");
		Assert.Equal("50", Text("BloodLabel"));
		Assert.Equal(50, Saved<int>("totalblood"));
		Assert.Contains("blood=50", GooglePlayManager.instance.cloudSlots[0]);
	}

	[Fact]
	public void PushRewards_SoulOrBlood()
	{
		// A push delivery with a soul or blood amount adds it to the total, saves it, and
		// announces it in the reward popup.
		OneSignal.Deliver("gift", new Dictionary<string, object> { { "soul", 500 } });
		Assert.Equal("500", Text("SoulLabel"));
		Assert.True(Shown("RewardPopup"));
		Assert.Equal("선물 도착: 500 소울", Text("RewardPopupLabel"));
		Assert.Equal(500, Saved<int>("totalsoul"));

		OneSignal.Deliver("gift", new Dictionary<string, object> { { "blood", 3 } });
		Assert.Equal("3", Text("BloodLabel"));
		Assert.Equal("선물 도착: 3 블러드", Text("RewardPopupLabel"));
		Assert.Equal(3, Saved<int>("totalblood"));
	}

	[Fact]
	public void StoryMissions_AchievedInARunAndInTheMenu()
	{
		DataManager.i.TutorialPassed = true;
		// Missions 1 to 3 are marked done beforehand, so that mission 0 can be achieved in the
		// run's first frame and mission 4 by buying an upgrade.
		for (int m = 1; m <= 3; m++)
			DataManager.i.DaraeM[m] = true;
		MainControl.i.StartGame();
		Frames(1);
		Assert.True(DataManager.i.DaraeM[0]);
		Assert.True(Shown("MissionPopup"));
		Assert.Contains(TextControl.i.daraeMission[0], Text("MissionPopupLabel"));
		// The run has to end before the menu's mission checks and the list kept by daraeM12 are
		// updated.
		Player.i.PlayerDie();

		Assert.True(DataControl.i.daraeM12[1]);
		Assert.True(Lit("DaraeMCheck0") && Lit("DaraeMCheck3") && !Lit("DaraeMCheck4"));
		DataManager.i.TotalSoul = 6000;
		// Upgrade 7 costs 6000 at level 0, which the balance is set to; buying it achieves mission
		// 4.
		Tap("DataControl", "SelectUpgrade", 7);
		Tap("DataControl", "PurchaseUpgrade");
		Assert.True(DataManager.i.DaraeM[4]);
		Assert.Contains(TextControl.i.daraeMission[4], Text("MissionPopupLabel"));
		Assert.True(Lit("DaraeMCheck4"));
	}

	[Fact]
	public void GoogleAchievements_ReportedInARun_ShownOnTheScreen()
	{
		MainControl.i.StartGame();
		// 100 souls in a run are enough for the soul achievement. Its flag is saved at the index
		// of MbPresent.AchieveType.soul.
		DataControl.i.gainedSoul = 100;
		Frames(1);
		Assert.Contains("soul", GooglePlayManager.instance.unlockedAchievements);
		Assert.True(Saved<bool[]>("gachreceived")[(int)MbPresent.AchieveType.soul]);

		// The achievements screen prints its entries, and Tap returns that printed text.
		Assert.Contains("soul", Tap("Facebook", "showAchivmentsUI"));
	}

	[Fact]
	public void Leaderboard_ARunsScoreSubmittedAtItsEnd_Shown()
	{
		MainControl.i.StartGame();
		// 90 frames are three seconds of play, a longer run than the one that follows.
		Frames(90);
		Player.i.PlayerDie();
		int score = DataControl.i.Score();
		Assert.Equal(score, GooglePlayManager.instance.bestScores[DataManager.LEADERBOARD_ID]);
		Assert.Contains(" " + score, Tap("Facebook", "showLeaderBoard"));

		MainControl.i.StartGame();
		Frames(30);
		Player.i.PlayerDie();
		// The shorter second run scores less, so the best score on the board stays as it was.
		Assert.Equal(score, GooglePlayManager.instance.bestScores[DataManager.LEADERBOARD_ID]);
	}

	[Fact]
	public void Facebook_LoginOnceRewarded_FriendsRanked_Requests()
	{
		// SPFacebook names friends by their order of adding, so Mina is friend1 and Jun is
		// friend2. Its LoadFriendsInfo sorts them by score, highest first, giving Jun (900) rank 1
		// and Mina (500) rank 2.
		SPFacebook.instance.AddFriend("Mina", 500);
		SPFacebook.instance.AddFriend("Jun", 900);
		Assert.True(Shown("FBLogin") && Shown("FBRewardDesc") && !Shown("FBRank"));

		Tap("Facebook", "requestFBLogin");
		Assert.True(Shown("FBRank") && !Shown("FBLogin"));
		Transform grid = Find("RankGrid").transform;
		Assert.Equal(2, grid.childCount);
		Assert.Equal("Jun", grid.GetChild(0).Find("RankName").GetComponent<UILabel>().text);
		Assert.Equal("2", grid.GetChild(1).Find("RankNumber").GetComponent<UILabel>().text);
		Assert.True(Shown("PopupReward"));
		Assert.Equal("1000 소울", Text("RewardDesc"));

		Tap("PopupReward", "OnClickReward");
		Assert.False(Shown("PopupReward"));
		Assert.Equal("1000", Text("SoulLabel"));
		Assert.True(Saved<bool>("rcvfblogincps"));

		// Hiding and showing the Facebook panel again must neither offer the login reward a second
		// time nor add the friend rows twice.
		Find("Facebook").SetActive(false);
		Find("Facebook").SetActive(true);
		Assert.False(Shown("PopupReward"));
		Assert.Equal(2, grid.childCount);

		Tap("Facebook", "showPopupRequestFriend");
		Assert.True(Shown("FBPopupPanel") && Shown("FBRequestFriendPopup"));
		// SPFacebook's AppRequest without arguments prints "Facebook app request to friends". The
		// overload with recipients prints " to " followed by the ids joined with commas, which
		// gives "to friend2".
		Assert.Contains("to friends", Tap("Facebook", "requestToFriends"));
		Assert.False(Shown("FBPopupPanel") || Shown("FBRequestFriendPopup"));
		Assert.Contains("to friend2", Tap("Facebook", "requestToFriend", "friend2"));
	}

	[Fact]
	public void PauseWhenTheAppLosesFocus()
	{
		MainControl.i.StartGame();
		// ChangeFocus raises OnFocusChanged. With the time scale at 0, Time.deltaTime is 0, so 30
		// frames add no distance.
		SPFacebook.instance.ChangeFocus(false);
		Assert.Equal(0f, Time.timeScale);
		Frames(30);
		Assert.Equal(0, (int)DataControl.i.distance);

		SPFacebook.instance.ChangeFocus(true);
		// One frame more than a second of play is run, with the distance truncated to an int for
		// the check.
		Frames(31);
		Assert.Equal(10, (int)DataControl.i.distance);
	}

	[Fact]
	public void SaveAndLoad_AllProgress_InANewScene()
	{
		DataControl d = DataControl.i;
		d.tiltSensitivity = 0.5f;
		d.vibrationOn = false;
		// Options and the notice flag have their own save calls. The rest is saved through
		// purchases, selections and the end of a run.
		d.SaveOptionData();
		MenuControl.i.noticeSeolShowed = true;
		d.SaveNoticeData();
		DataManager.i.SomiUnlocked = true;
		DataManager.i.SomiCostume3 = true;
		DataManager.i.TotalSoul = 10000;
		DataManager.i.TotalBlood = 7;
		Tap("Player", "SelectCharacter", 1);
		Tap("Player", "SelectCostume", 3);
		Tap("DataControl", "PurchaseItem", 6);
		// The run with item 1 and the catch counters has to end, and a new run has to start,
		// before Reload; the test then expects all of these to survive.
		MainControl.i.StartGame();
		Player.i.UseItem1();
		d.catched = 2;
		d.facedGhost = true;
		Player.i.PlayerDie();
		MainControl.i.StartGame();

		Reload();
		// Reload builds a new scene, so the reference is fetched again rather than reading the old
		// instance.
		d = DataControl.i;
		Assert.Equal(0.5f, d.tiltSensitivity);
		Assert.False(d.vibrationOn);
		Assert.True(MenuControl.i.noticeSeolShowed);
		Assert.Equal(1, d.selectedCharacter);
		Assert.Equal(3, d.selectedCostume[1]);
		Assert.Equal(1, d.usedShield[1]);
		Assert.Equal(2, d.catched);
		Assert.True(d.facedGhost);
		Assert.True(DataManager.i.SomiUnlocked && DataManager.i.SomiCostume3);
		Assert.Equal(1, DataManager.i.Item6);
		Assert.Equal("0", Text("SoulLabel"));
		Assert.Equal("7", Text("BloodLabel"));
		Assert.False(Lit("CharacterLock1"));
		Assert.True(Lit("CostumeCheck3"));
	}

	[Fact]
	public void Souls_LaidFromThePool_ValueByColourAndMultiplier_SoulPlus_Magnet_Pass_BackToThePool()
	{
		MainControl.i.StartGame();
		// Starting a run lays 60 of the 72 pooled souls, leaving 12 in the pool.
		Assert.Equal(72 - 60, Souls.i.soulPool.Count);
		Assert.True(Near(new Vector3(0f, 0f, 1.5f), Find("Gingerbread1").transform.position));
		DataControl.i.soulMultiply = 2;
		RunUntil(() => Z > 8f);
		// Gingerbread1 (2), Soul2 (1) and Song2 (2) taken, doubled; Lollipop1 behind the start passed
		Assert.Equal(10, (int)DataControl.i.gainedSoul);
		Assert.Contains(Find("Lollipop1"), Souls.i.soulPool);

		Player.i.usingSoulPlus = true;
		RunUntil(() => Z > 12.5f);
		// red: Candy2 3, Lollipop2 4
		Assert.Equal(10 + 14, (int)DataControl.i.gainedSoul);
		Assert.Contains(Find("Gingerbread1"), Souls.i.soulPool);
		Assert.True(Near(new Vector3(-10, 30, -10), Find("Gingerbread1").transform.position));

		Player.i.usingSoulPlus = false;
		Player.i.usingMagnet = true;
		// With the magnet on, Soul3 is taken while the player is still short of z 20.
		RunUntil(() => Find("Soul3").GetComponent<Soul>().taken);
		Assert.True(Z < 20f);

		RunUntil(() => Z > 30.5f);
		// By z 30.5 the pool has laid a soul further on, at z 166.5.
		Assert.Contains(Object.FindObjectsOfType<Soul>(), soul => Near(new Vector3(0f, 0f, 166.5f), soul.transform.position));
	}

	[Fact]
	public void ItemPickups_AllKinds_AndTheLuckyBag()
	{
		string[] row = { "ItemShield", "ItemMagnet", "ItemSoul", "ItemScore", "Blood", "ItemEventBok", "ItemBooster", "ItemSlow" };
		MainControl.i.StartGame();
		// Item n is placed at z 5 + 5n, so the eight items sit from z 5 to z 40 at a height of 2.5
		// on the player's line.
		for (int n = 0; n < row.Length; n++)
			Place(row[n], 0f, 2.5f, 5f + 5f * n);
		RunUntil(() => Z > 23f);
		Assert.Equal(1, (int)DataManager.i.TotalBlood);
		// z 42 is past the last item, at 40.
		RunUntil(() => Z > 42f);

		DataControl d = DataControl.i;
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { d.gainedItem1, d.gainedItem2, d.gainedItem3, d.gainedItem4, d.gainedItem5, d.gainedItem6 });
		Player p = Player.i;
		Assert.True(p.usingShield && p.usingBooster && p.invincible && p.usingMagnet && p.usingSoulPlus && p.usingScorePlus);
		Assert.True(Shown("RewardPopup"));
		Assert.StartsWith("이벤트 보상", Text("RewardPopupLabel"));
		Assert.True(DataManager.i.TotalSoul + DataManager.i.TotalBlood + DataManager.i.Item1 + DataManager.i.Item2 + DataManager.i.Item3
			+ DataManager.i.Item4 + DataManager.i.Item5 + DataManager.i.Item6 > 1);
		foreach (string item in row)
			Assert.Equal(50f, Find(item).transform.position.y);
		Assert.True(Find("EffectItem").GetComponent<ParticleSystem>().isPlaying);

		// 150 frames are five seconds of play, after which the timed effects have run out, while
		// the score bonus they earned remains.
		Frames(150);
		Assert.False(p.invincible || p.usingMagnet || p.usingSoulPlus || p.usingScorePlus);
		Assert.True(d.scorePlus > 0);
	}

	[Fact]
	public void ItemPlacing_OnALaidPiecePast250m_ResetAtANewRun()
	{
		DataControl.i.tutorialOn = false;
		MainControl.i.StartGame();
		// Invincibility keeps the run alive until the item checks past 250 m.
		Player.i.invincible = true;
		RunUntil(() => Z > 245f);
		Assert.All(PlayItemNames, n => Assert.Equal(50f, Find(n).transform.position.y));

		RunUntil(() => System.Array.Exists(PlayItemNames, n => Find(n).transform.position.y < 5f));
		GameObject placed = Find(System.Array.Find(PlayItemNames, n => Find(n).transform.position.y < 5f));
		Assert.InRange(Z, 250f, 280f);
		// The item is expected 5 m before the piece laid 150 m ahead. For example, Z = 260 gives
		// round(8.67) = 9, then 9*30 + 150 = 420, with the item at z 415.
		float far = Mathf.Round(Z / 30f) * 30f + 150f;
		Assert.True(Near(new Vector3(0f, 2.5f, far - 5f), placed.transform.position));

		// One item before 500 m
		RunUntil(() => Z > 470f);
		Assert.All(PlayItemNames, n => Assert.Equal(50f, Find(n).transform.position.y));

		MainControl.i.StartGame();
		Assert.Equal(50f, placed.transform.position.y);
		// A new run must park the placed item and clear both spawn flags, so that items can be
		// placed again.
		Assert.False(PlayItems.i.itemSpawned || PlayItems.i.itemSpawned250);
	}

	[Fact]
	public void FallingFloor_ArmedWhenLaid_FallsAsThePlayerNears_AndKills()
	{
		Corridor floor = Find("Corridor2").GetComponent<Corridor>();
		MainControl.i.StartGame();
		Assert.False(floor.activated);
		RunUntil(() => floor.activated);
		// The falling floor is armed once its piece is laid, at z 240.
		Assert.Equal(240f, floor.transform.position.z);

		RunUntil(() => floor.moved);
		Assert.InRange(Z, 216f, 218f);
		Assert.True(SoundControl.i.groundFall2.isPlaying);
		Assert.True(MainControl.i.playing);

		RunUntil(() => !MainControl.i.playing);
		Assert.True(Player.i.pFalling);
		// Death by falling is recorded as die type 3 and counted for the first character.
		Assert.Equal(3, MenuControl.i.dieType);
		Assert.Equal(1, DataControl.i.dieByFall[0]);
	}

	[Fact]
	public void Ghost_PlacedOnALaidPiece_Approaches_SoundsAndMoves_HitEmptiesTheGauges_ThenBackToPool()
	{
		GameObject ghost = Find("OldGhost5");
		Animation ani = ghost.GetComponent<Animation>();
		MainControl.i.StartGame();
		RunUntil(() => ghost.transform.position.y < 10f);
		Assert.True(Near(new Vector3(0f, 0f, 180f), ghost.transform.position));
		Frames(1);
		// The ghost's Move clip plays at speed 0, which holds it in place until the player comes
		// near.
		Assert.Equal(0f, ani["Move"].speed);

		DataControl.i.gainedSoul = 450;
		// 450 souls light gauges A and B, and the hit must empty them both.
		DataControl.i.tempSoul = 450;
		RunUntil(() => Z > 166f);
		Assert.True(SoundControl.i.oldghost5.isPlaying);
		Assert.Equal(1f, ani["Move"].speed);
		Assert.True(Lit("GaugeB"));

		RunUntil(() => Z > 179f);
		Assert.False(Lit("GaugeA") || Lit("GaugeB"));
		// The hit keeps only the remainder of gainedSoul over 200, recomputed when the assertion
		// runs; 450 would leave 50.
		Assert.Equal(DataControl.i.gainedSoul % 200, (int)DataControl.i.tempSoul);
		Assert.True(CharacterAni.i.ani.IsPlaying("Interrupted"));

		RunUntil(() => Z > 184f);
		Assert.Equal(50f, ghost.transform.position.y);
	}

	[Fact]
	public void DeadSun_SecondApproachCatches_Kills_ShowsItsFace_Darkens_Resets()
	{
		// With the tutorial off, DeadSun can approach.
		DataControl.i.tutorialOn = false;
		MainControl.i.StartGame();
		Frames(30);
		Tap("DeadSun", "Approach");
		Assert.True(DeadSun.i.approaching);
		// A second approach while one is already under way catches the player: the run ends as die
		// type 1.
		Tap("DeadSun", "Approach");
		Assert.False(MainControl.i.playing);
		Assert.True(DeadSun.i.catching);
		Assert.Equal(1, MenuControl.i.dieType);
		Assert.Equal(1, DataControl.i.gCatched);

		Frames(25);
		Assert.True(Shown("SunFace"));
		Assert.True(SoundControl.i.deadSun2.isPlaying);
		Frames(30);
		// The fog thickens well past its default of 0.01 once the face has been shown.
		Assert.True(RenderSettings.fogDensity > 0.3f);
		Assert.InRange(Find("DeadSun").transform.position.z - Z, -1f, -0.6f);

		MainControl.i.StartGame();
		Assert.False(Shown("SunFace") || DeadSun.i.catching);
		Frames(45);
		// 45 frames into the new run, the fog has thinned to about its starting level.
		Assert.True(RenderSettings.fogDensity <= 0.041f);
	}

	[Fact]
	public void CameraFollowsThePlayer_AndResetsAtANewRun()
	{
		MainControl.i.StartGame();
		Frames(60);
		Transform cam = Find("Camera").transform;
		Vector3 target = Find("CameraTarget").transform.position;
		Assert.InRange(target.z - cam.position.z, 3.4f, 3.6f);
		// A dot product above 0.999 means the camera points within about 2.6 degrees of the
		// target.
		Assert.True(Vector3.Dot(cam.forward, (target - cam.position).normalized) > 0.999f);

		Player.i.PlayerDie();
		// The camera is turned away on purpose, so that the next start must set its angles back to
		// (26, 0, 0).
		cam.eulerAngles = new Vector3(0f, 90f, 0f);
		MainControl.i.StartGame();
		Assert.True(Near(new Vector3(26f, 0f, 0f), cam.eulerAngles));
	}

	[Fact]
	public void TheTutorialRun_NoItemsOrDeadSun_ItsEndMarksTheTutorialPassed()
	{
		MainControl.i.StartGame();
		// The save folder is new and the tutorial has not been passed, so the first run is the
		// tutorial stage.
		Assert.True(Corridors.i.stageTutorial);
		Player.i.invincible = true;
		RunUntil(() => Z > 280f);
		Assert.All(PlayItemNames, n => Assert.Equal(50f, Find(n).transform.position.y));
		Player.i.invincible = false;
		// During the tutorial, an approach by DeadSun is ignored.
		Tap("DeadSun", "Approach");
		Assert.False(DeadSun.i.approaching);

		Player.i.PlayerDie();
		Assert.True(Saved<bool>("tutorialpassed"));
		Assert.False(Saved<bool>("tutorialon"));
		MainControl.i.StartGame();
		Assert.False(Corridors.i.stageTutorial);
		// After the tutorial has been passed, the next run achieves mission 0 in its first frame.
		Frames(1);
		Assert.True(DataManager.i.DaraeM[0]);
	}
}
