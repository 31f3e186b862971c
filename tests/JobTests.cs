using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One test per job of ../shared/JOBS.md, started where the list says.
public class JobTests : Game
{
	[Fact]
	public void J01_StartUp_LoadsSaves_ChecksMissions_ShowsTexts_ReportsAchievements()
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
		Assert.Contains("do_you_understand_the_game", GooglePlayManager.instance.unlockedAchievements);
	}

	[Fact]
	public void J02_ARun_CountsDistanceAndScore_EndsByDeath_BanksTheSouls()
	{
		MainControl.i.StartGame();
		Frames(60);
		Assert.Equal(20, (int)DataControl.i.distance);
		Assert.True(DataControl.i.gainedSoul > 0);
		Assert.Equal(DataControl.i.distance * 100 + DataControl.i.gainedSoul * 10, DataControl.i.Score());

		RunUntil(() => !MainControl.i.playing);
		Assert.InRange(Z, 297f, 300f);
		Assert.Equal(9, (int)DataControl.i.gainedSoul);
		Assert.Equal(9, (int)DataManager.i.TotalSoul);
		Assert.Equal("9", Text("SoulLabel"));
		Assert.Equal(9, Saved<int>("totalsoul"));

		MainControl.i.StartGame();
		Assert.Equal(0, (int)DataControl.i.gainedSoul);
		Assert.Equal(0, (int)DataControl.i.distance);
		Assert.Equal(0f, Z);
	}

	[Fact]
	public void J03_GaugesLightFromTheRunsSouls_AndDistanceWithFourGaugesCounts()
	{
		MainControl.i.StartGame();
		DataControl.i.tempSoul = 450;
		Frames(1);
		Assert.True(Lit("GaugeA") && Lit("GaugeB"));
		Assert.False(Lit("GaugeC") || Lit("GaugeD"));
		Assert.Equal(0, DataControl.i.distanceWith4Gauges);

		DataControl.i.tempSoul = 800;
		Frames(30);
		Assert.True(Lit("GaugeC") && Lit("GaugeD"));
		Assert.InRange(DataControl.i.distanceWith4Gauges, 9, 11);
	}

	[Fact]
	public void J04_UpgradeWithSouls()
	{
		DataManager.i.TotalSoul = 20000;
		Tap("DataControl", "SelectUpgrade", 1);
		Assert.Equal("Lv.0", Text("UpgradeLevelLabel"));
		Assert.Equal("6000", Text("UpgradePriceLabel"));

		Tap("DataControl", "PurchaseUpgrade");
		Assert.Equal(1, DataManager.i.Upgrade1[0]);
		Assert.Equal("Lv.1", Text("UpgradeLevelLabel"));
		Assert.Equal("12000", Text("UpgradePriceLabel"));
		Assert.Equal("14000", Text("SoulLabel"));
		Assert.Equal(new[] { 1, 0, 0, 0 }, Saved<int[]>("upgrade1"));
		Assert.Equal(14000, Saved<int>("totalsoul"));
	}

	[Fact]
	public void J05_BuyPlayItemsWithSouls()
	{
		DataManager.i.TotalSoul = 10000;
		Tap("DataControl", "PurchaseItem", 3);
		Assert.Equal(1, DataManager.i.Item3);
		Assert.Equal("1", Text("ItemLabel3"));
		Assert.Equal("0", Text("SoulLabel"));
		Assert.True(SoundControl.i.itemBuy.isPlaying);
		Assert.Equal(1, Saved<int>("item3"));
	}

	[Fact]
	public void J06_SelectAndUnlockCharacters()
	{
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
	public void J07_SelectAndBuyCostumes_WithSoulsOrBlood()
	{
		DataManager.i.TotalSoul = 30000;
		DataManager.i.TotalBlood = 30;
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
	public void J08_SoulShop_BloodForSouls_Tabs_Close()
	{
		Find("Shop").SetActive(true);
		DataManager.i.TotalBlood = 5;
		Tap("Shop", "buySoul5");
		Assert.Equal("5000", Text("SoulLabel"));
		Assert.Equal(0, (int)DataManager.i.TotalBlood);
		Assert.Equal(5000, Saved<int>("totalsoul"));
		Assert.Contains("soul=5000", GooglePlayManager.instance.cloudSlots[0]);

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
	public void J09_BuyBlood_UnpaidChangesNothing_PaidAddsAndSaves()
	{
		Find("Shop").SetActive(true);
		Tap("Shop", "setBloodStore");
		Tap("Shop", "buyBlood50");
		Assert.Equal(0, (int)DataManager.i.TotalBlood);
		Assert.False(ES2.Exists("Gamedata.txt?tag=totalblood"));

		BillingService.AnswerPaidForTests(true);
		Tap("Shop", "buyBlood50");
		Assert.Equal("50", Text("BloodLabel"));
		Assert.Equal(50, Saved<int>("totalblood"));
		Assert.Contains("blood=50", GooglePlayManager.instance.cloudSlots[0]);
	}

	[Fact]
	public void J10_PushRewards_SoulOrBlood()
	{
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
	public void J11_StoryMissions_AchievedInARunAndInTheMenu()
	{
		DataManager.i.TutorialPassed = true;
		for (int m = 1; m <= 3; m++)
			DataManager.i.DaraeM[m] = true;
		MainControl.i.StartGame();
		Frames(1);
		Assert.True(DataManager.i.DaraeM[0]);
		Assert.True(Shown("MissionPopup"));
		Assert.Contains(TextControl.i.daraeMission[0], Text("MissionPopupLabel"));
		Player.i.PlayerDie();

		Reload();
		Assert.True(DataControl.i.daraeM12[1]);
		Assert.True(Lit("DaraeMCheck0") && Lit("DaraeMCheck3") && !Lit("DaraeMCheck4"));
		DataManager.i.TotalSoul = 6000;
		Tap("DataControl", "SelectUpgrade", 7);
		Tap("DataControl", "PurchaseUpgrade");
		Assert.True(DataManager.i.DaraeM[4]);
		Assert.Contains(TextControl.i.daraeMission[4], Text("MissionPopupLabel"));
		Assert.True(Lit("DaraeMCheck4"));
	}

	[Fact]
	public void J12_GoogleAchievements_ReportedInARun_ShownOnTheScreen()
	{
		MainControl.i.StartGame();
		DataControl.i.gainedSoul = 100;
		Frames(1);
		Assert.Contains("soul", GooglePlayManager.instance.unlockedAchievements);
		Assert.True(Saved<bool[]>("gachreceived")[(int)MbPresent.AchieveType.soul]);

		Find("Facebook").SetActive(true);
		Assert.Contains("soul", Tap("Facebook", "showAchivmentsUI"));
	}

	[Fact]
	public void J13_Leaderboard_SubmitAndShow()
	{
		Find("Facebook").SetActive(true);
		Tap("Facebook", "submitScoreById", 4321);
		Assert.Equal(4321, GooglePlayManager.instance.bestScores[DataManager.LEADERBOARD_ID]);
		Assert.Contains("4321", Tap("Facebook", "showLeaderBoard"));
	}

	[Fact]
	public void J14_Facebook_LoginOnceRewarded_FriendsRanked_Requests()
	{
		SPFacebook.instance.AddFriend("Mina", 500);
		SPFacebook.instance.AddFriend("Jun", 900);
		Find("Facebook").SetActive(true);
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

		Find("Facebook").SetActive(false);
		Find("Facebook").SetActive(true);
		Assert.False(Shown("PopupReward"));
		Assert.Equal(2, grid.childCount);

		Tap("Facebook", "showPopupRequestFriend");
		Assert.True(Shown("FBPopupPanel") && Shown("FBRequestFriendPopup"));
		Assert.Contains("to friends", Tap("Facebook", "requestToFriends"));
		Assert.False(Shown("FBPopupPanel") || Shown("FBRequestFriendPopup"));
		Assert.Contains("to friend2", Tap("Facebook", "requestToFriend", "friend2"));
	}

	[Fact]
	public void J15_PauseWhenTheAppLosesFocus()
	{
		Find("Facebook").SetActive(true);
		MainControl.i.StartGame();
		SPFacebook.instance.ChangeFocus(false);
		Assert.Equal(0f, Time.timeScale);
		Frames(30);
		Assert.Equal(0, (int)DataControl.i.distance);

		SPFacebook.instance.ChangeFocus(true);
		Frames(31);
		Assert.Equal(10, (int)DataControl.i.distance);
	}

	[Fact]
	public void J16_SaveAndLoad_AllProgress_InANewScene()
	{
		DataControl d = DataControl.i;
		d.tiltSensitivity = 0.5f;
		d.vibrationOn = false;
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
		MainControl.i.StartGame();
		Player.i.UseItem1();
		d.catched = 2;
		d.facedGhost = true;
		Player.i.PlayerDie();
		MainControl.i.StartGame();

		Reload();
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
	public void J17_Souls_ValueByColourAndMultiplier_Magnet_Pass_BackToThePool()
	{
		MainControl.i.StartGame();
		DataControl.i.soulMultiply = 2;
		Place("Song", 2f, 0f, 12f);
		Place("Gingerbread", 2f, 0f, 35f);
		RunUntil(() => Z > 16f);
		Assert.Equal(2, (int)DataControl.i.gainedSoul);
		Assert.Contains(Find("Song"), Souls.i.soulPool);

		Player.i.usingSoulPlus = true;
		Player.i.usingMagnet = true;
		Frames(110);
		Assert.Equal(2 + 6 + 8 + 6 + 8, (int)DataControl.i.gainedSoul);
		Assert.Equal(30, (int)DataControl.i.tempSoul);
		Assert.Equal(6, Souls.i.soulPool.Count);
		Assert.True(Near(new Vector3(-10, 30, -10), Find("Gingerbread").transform.position));
	}

	[Fact]
	public void J18_ItemPickups_AllKinds_AndTheLuckyBag()
	{
		string[] row = { "ItemShield", "ItemMagnet", "ItemSoul", "ItemScore", "Blood", "ItemEventBok", "ItemBooster", "ItemSlow" };
		MainControl.i.StartGame();
		for (int n = 0; n < row.Length; n++)
			Place(row[n], 0f, 2.5f, 5f + 5f * n);
		RunUntil(() => Z > 23f);
		Assert.Equal(1, (int)DataManager.i.TotalBlood);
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

		Frames(150);
		Assert.False(p.invincible || p.usingMagnet || p.usingSoulPlus || p.usingScorePlus);
		Assert.True(d.scorePlus > 0);
	}

	[Fact]
	public void J19_ItemPlacing_ByDistance_TurnedWithTheCorridor_Reset()
	{
		string[] items = { "ItemShield", "ItemBooster", "ItemMagnet", "ItemSlow", "ItemSoul", "ItemScore" };
		GameObject c = Find("Corridor300");
		DataControl.i.distance = 200;
		Tap("PlayItems", "SpawnItem", c);
		Assert.All(items, n => Assert.Equal(50f, Find(n).transform.position.y));

		DataControl.i.distance = 300;
		Tap("PlayItems", "SpawnItem", c);
		GameObject placed = Find(System.Array.Find(items, n => Find(n).transform.position.y < 5f));
		Assert.True(Near(new Vector3(0f, 2.5f, 295f), placed.transform.position));
		Tap("PlayItems", "RotateItems", c);
		Assert.True(Near(new Vector3(0f, 2.5f, 305f), placed.transform.position));

		c.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		DataControl.i.distance = 1200;
		Tap("PlayItems", "SpawnItem", c);
		Assert.True(Near(new Vector3(-10f, 2.5f, 300f), Find("Blood").transform.position));
		Tap("PlayItems", "SpawnEventItem", c);
		Assert.Equal(50f, Find("ItemEventBok").transform.position.y);

		Tap("PlayItems", "ResetItems");
		Assert.Equal(50f, Find("Blood").transform.position.y);
		Assert.Equal(50f, placed.transform.position.y);
		Assert.False(PlayItems.i.bloodSpawned || PlayItems.i.itemSpawned || PlayItems.i.itemSpawned250);
	}

	[Fact]
	public void J20_FallingFloor_FallsAsThePlayerNears_AndKills()
	{
		Corridor floor = Find("FallingFloor").GetComponent<Corridor>();
		MainControl.i.StartGame();
		RunUntil(() => floor.moved);
		Assert.InRange(Z, 276f, 278f);
		Assert.True(floor.ani.IsPlaying("LSRS"));
		Assert.True(SoundControl.i.groundFall2.isPlaying);
		Assert.True(MainControl.i.playing);

		RunUntil(() => !MainControl.i.playing);
		Assert.True(Player.i.pFalling);
		Assert.Equal(3, MenuControl.i.dieType);
	}

	[Fact]
	public void J21_Ghost_Approaches_SoundsAndMoves_HitEmptiesTheGauges_ThenBackToPool()
	{
		Place("OverGhost2", 0f, 0f, 60f);
		Animation ani = Find("OverGhost2").GetComponent<Animation>();
		MainControl.i.StartGame();
		DataControl.i.gainedSoul = 450;
		DataControl.i.tempSoul = 450;
		Frames(2);
		Assert.Equal(0f, ani["Move"].speed);

		RunUntil(() => Z > 41f);
		Assert.True(SoundControl.i.overghost2.isPlaying);
		Assert.Equal(1f, ani["Move"].speed);
		Assert.True(Lit("GaugeB"));

		RunUntil(() => Z > 59f);
		Assert.False(Lit("GaugeA") || Lit("GaugeB"));
		Assert.Equal(DataControl.i.gainedSoul % 200, (int)DataControl.i.tempSoul);
		Assert.True(CharacterAni.i.ani.IsPlaying("Interrupted"));

		RunUntil(() => Z > 64f);
		Assert.Equal(50f, Find("OverGhost2").transform.position.y);
	}

	[Fact]
	public void J22_DeadSun_SecondApproachCatches_Kills_ShowsItsFace_Darkens_Resets()
	{
		MainControl.i.StartGame();
		Frames(30);
		Tap("DeadSun", "Approach");
		Assert.True(DeadSun.i.approaching);
		Tap("DeadSun", "Approach");
		Assert.False(MainControl.i.playing);
		Assert.True(DeadSun.i.catching);
		Assert.Equal(1, MenuControl.i.dieType);
		Assert.Equal(1, DataControl.i.gCatched);

		Frames(25);
		Assert.True(Shown("SunFace"));
		Assert.True(SoundControl.i.deadSun2.isPlaying);
		Frames(30);
		Assert.True(RenderSettings.fogDensity > 0.3f);
		Assert.InRange(Find("DeadSun").transform.position.z - Z, -1f, -0.6f);

		MainControl.i.StartGame();
		Assert.False(Shown("SunFace") || DeadSun.i.catching);
		Frames(45);
		Assert.True(RenderSettings.fogDensity <= 0.041f);
	}

	[Fact]
	public void J23_CameraFollowsThePlayer_AndResets()
	{
		MainControl.i.StartGame();
		Frames(60);
		Transform cam = Find("Camera").transform;
		Vector3 target = Find("CameraTarget").transform.position;
		Assert.InRange(target.z - cam.position.z, 3.4f, 3.6f);
		Assert.True(Vector3.Dot(cam.forward, (target - cam.position).normalized) > 0.999f);

		Tap("Camera", "ResetCamera");
		Assert.True(Near(new Vector3(26f, 0f, 0f), cam.eulerAngles));
	}
}
