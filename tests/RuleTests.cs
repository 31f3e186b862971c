/*
 * xUnit tests that drive the game through helpers inherited from Game. They set values on the
 * DataManager, DataControl and Player singletons, call named handlers and step frames, then assert
 * on balances, saved keys, label texts and which objects are shown or lit. Where start-up must
 * read the set values, a test saves them and calls Reload before the checked call.
 */
using UnityEngine;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests : Game
{
	[Fact]
	public void NotEnoughSoulsOrBlood_OpensTheAskPopup_AndChangesNothing()
	{
		// With these balances every purchase below fails, and the asserts afterwards show that no
		// balance, level, item count or unlock has changed.
		DataManager.i.TotalSoul = 5999;
		DataManager.i.TotalBlood = 29;
		Tap("DataControl", "SelectUpgrade", 1);
		Tap("DataControl", "PurchaseUpgrade");
		Assert.True(Shown("SoulPopup"));
		// The popup is hidden between attempts so that each Shown check sees a fresh opening, not
		// the one left by the previous tap.
		Find("SoulPopup").SetActive(false);
		Tap("DataControl", "PurchaseItem", 1);
		Assert.True(Shown("SoulPopup"));
		Find("SoulPopup").SetActive(false);
		Tap("Player", "SelectCharacter", 1);
		Tap("DataControl", "PurchaseCharacter");
		Assert.True(Shown("SoulPopup"));
		Assert.Equal(0, DataManager.i.Upgrade1[0]);
		Assert.Equal(0, DataManager.i.Item1);
		Assert.False(DataManager.i.SomiUnlocked);
		Assert.Equal("5999", Text("SoulLabel"));

		foreach (int costume in new[] { 2, 3 }) {
			// BloodPopup is hidden before each costume attempt for the same reason.
			Find("BloodPopup").SetActive(false);
			Tap("Player", "SelectCostume", costume);
			Tap("DataControl", "PurchaseCostume");
			Assert.True(Shown("BloodPopup"));
		}
		Assert.False(DataManager.i.DaraeCostume2 || DataManager.i.DaraeCostume3);
		// A failed costume purchase also leaves the selected costume at 0.
		Assert.Equal(0, DataControl.i.selectedCostume[0]);
		Assert.Equal(29, (int)DataManager.i.TotalBlood);
	}

	[Fact]
	public void UpgradeStopsAtLevel5_ItemsStopAt10()
	{
		// The balance is 236000. Five upgrade levels bring it to 110000, so they cost 126000
		// together. Ten items then bring it to 10000, so they cost 100000 together.
		DataManager.i.TotalSoul = 126000 + 110000;
		Tap("DataControl", "SelectUpgrade", 2);
		for (int n = 0; n < 6; n++)
			Tap("DataControl", "PurchaseUpgrade");
		Assert.Equal(5, DataManager.i.Upgrade2[0]);
		Assert.Equal("Lv.5", Text("UpgradeLevelLabel"));
		Assert.Equal("MAX", Text("UpgradePriceLabel"));
		// The sixth tap at level 5 charges nothing.
		Assert.Equal(110000, (int)DataManager.i.TotalSoul);

		for (int n = 0; n < 11; n++)
			Tap("DataControl", "PurchaseItem", 1);
		Assert.Equal(10, DataManager.i.Item1);
		Assert.Equal(10000, (int)DataManager.i.TotalSoul);
		// The eleventh item tap is refused without the soul popup, even though 10000 souls remain.
		Assert.False(Shown("SoulPopup"));
	}

	[Fact]
	public void Sun_OnlyOnceTheNamedMissionsAreDone()
	{
		DataManager m = DataManager.i;
		m.SomiUnlocked = m.KimUnlocked = true;
		// All of Somi's 36 flags are set. Darae's flags 34 and 35 stay unset, yet Sun unlocks
		// later, so those two are not required. Kim's flag 34 is the one requirement left missing.
		for (int n = 0; n < 36; n++) {
			if (n < 34)
				m.DaraeM[n] = true;
			m.SomiM[n] = true;
			m.KimM[n] = n != 34;
		}
		m.TotalSoul = 100000;
		// The flags are saved and reloaded so that start-up reads them in.
		m.SaveDataInLocal();
		Reload();

		Tap("Player", "SelectCharacter", 3);
		Tap("DataControl", "PurchaseCharacter");
		Assert.True(Shown("SunPopup"));
		Assert.False(DataManager.i.SunUnlocked);
		// The price is not taken while the mission popup is shown.
		Assert.Equal(100000, (int)DataManager.i.TotalSoul);

		DataManager.i.KimM[34] = true;
		Tap("DataControl", "PurchaseCharacter");
		Assert.True(DataManager.i.SunUnlocked);
		Assert.Equal(3, DataControl.i.selectedCharacter);
		// Here unlocking Sun spends the whole 100000.
		Assert.Equal("0", Text("SoulLabel"));
		Assert.False(Lit("CharacterLock3"));
	}

	[Fact]
	public void Chapters_OpenOnlyAfterThePreviousOne_ChecksFollowTheFlags()
	{
		for (int n = 1; n <= 3; n++)
			DataManager.i.DaraeM[n] = true;
		DataManager.i.SomiM[1] = DataManager.i.SomiM[2] = true;
		DataManager.i.SaveMissionData();
		Reload();

		// daraeM12 and somiM12 stay false because mission 0 of each is unset, while each check
		// mark follows its own flag.
		Assert.False(DataControl.i.daraeM12[0] || DataControl.i.daraeM12[1]);
		Assert.False(DataControl.i.somiM12[0]);
		Assert.True(Lit("DaraeMCheck1") && Lit("DaraeMCheck3") && Lit("SomiMCheck2"));
		Assert.False(Lit("DaraeMCheck0") || Lit("SomiMCheck0"));

		// With Darae's mission 0 still open, buying upgrade 7 neither sets DaraeM[4] nor shows the
		// mission popup.
		DataManager.i.TotalSoul = 16000;
		Tap("DataControl", "SelectUpgrade", 7);
		Tap("DataControl", "PurchaseUpgrade");
		Assert.False(DataManager.i.DaraeM[4]);
		Assert.False(Shown("MissionPopup"));

		DataManager.i.SomiM[0] = true;
		// The item purchase is what brings somiM12[0] and its check up to date after SomiM[0] is
		// set directly.
		Tap("DataControl", "PurchaseItem", 1);
		Assert.True(DataControl.i.somiM12[0]);
		Assert.True(Lit("SomiMCheck0"));
	}

	[Fact]
	public void FallingFloor_InvinciblePasses_JumpPasses_FloorRises_CostumeBonus()
	{
		Corridor floor = Find("Corridor2").GetComponent<Corridor>();
		MainControl.i.StartGame();
		Player.i.invincible = true;
		// While invincible, the run passes Corridor2 without the floor activating or moving, and
		// the game goes on.
		RunUntil(() => Z > 253f);
		Assert.True(MainControl.i.playing);
		Assert.False(floor.moved || floor.activated);
		Assert.Equal(-1f, floor.ani["LLRS2"].speed);

		Reload();
		floor = Find("Corridor2").GetComponent<Corridor>();
		DataManager.i.DaraeCostume1 = true;
		Tap("Player", "SelectCostume", 1);
		MainControl.i.StartGame();
		RunUntil(() => floor.activated);
		// fallType is set only once the floor is active, which fixes the fall that the jump at Z
		// 237.4 must clear.
		floor.fallType = 1;
		RunUntil(() => Z > 237.4f);
		Tap("Player", "Jump");
		RunUntil(() => Z > 250f);
		int before = DataControl.i.gainedSoul;
		RunUntil(() => !floor.activated);
		Assert.True(MainControl.i.playing);
		// The bonus adds at least 100; the check allows other gains in the same span.
		Assert.True(DataControl.i.gainedSoul >= before + 100);
		Assert.Equal("+100", Text("BonusSoulLabel"));
		Assert.True(Shown("BonusSoulLabel"));
		// The bonus label is hidden again within 31 frames.
		Frames(31);
		Assert.False(Shown("BonusSoulLabel"));

		// Passed running along +x, the costume gives the same bonus
		floor.activated = true;
		Player.i.pDir = 2;
		// The player is put 11.9 units along +x from the floor. The exact check shows that only
		// the 100 bonus is added before the floor deactivates.
		Player.i.player.transform.position = floor.transform.position + new Vector3(11.9f, 0f, 0f);
		before = DataControl.i.gainedSoul;
		RunUntil(() => !floor.activated);
		Assert.Equal(before + 100, (int)DataControl.i.gainedSoul);
	}

	[Fact]
	public void Ghosts_OneAtATime_OldGhost2MovesOnlyWhilePlaced()
	{
		GameObject g2 = Find("OldGhost2");
		MainControl.i.StartGame();
		Player.i.invincible = true;
		RunUntil(() => Ghosts.i.oldG2Spawned);
		Assert.Equal(360f, g2.transform.position.z);
		// Ghosts out of play sit high, so exactly one ghost below y 10 means only one is placed at
		// a time.
		Assert.Single(Object.FindObjectsOfType<Ghost>(), g => g.transform.position.y < 10f);

		RunUntil(() => Z > 330f);
		Assert.True(g2.transform.position.z > 360f);
		RunUntil(() => !Ghosts.i.oldG2Spawned);
		// Once it is no longer spawned, OldGhost2 is back at y 50.
		Assert.Equal(50f, g2.transform.position.y);
	}

	[Fact]
	public void Items_BloodPast1000m_TurnedWithTheirPiece_NoEventItemOffEvent()
	{
		GameObject c = Find("Corridor5");
		c.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		// The distance of 1200 is past the 1000 m mark, so a Blood pickup is placed.
		DataControl.i.distance = 1200;
		Tap("PlayItems", "SpawnItem", c);
		Assert.True(Near(new Vector3(-10f, 2.5f, 150f), Find("Blood").transform.position));
		// The placed play item is the one listed in PlayItemNames that sits below y 5.
		GameObject placed = Find(System.Array.Find(PlayItemNames, n => Find(n).transform.position.y < 5f));
		Assert.True(Near(new Vector3(-5f, 2.5f, 150f), placed.transform.position));
		Tap("PlayItems", "RotateItems", c);
		// On the piece turned 90 degrees, RotateItems moves the item from x -5 to x 5.
		Assert.True(Near(new Vector3(5f, 2.5f, 150f), placed.transform.position));
		Tap("PlayItems", "SpawnEventItem", c);
		// With no event running, the event item stays parked at y 50.
		Assert.Equal(50f, Find("ItemEventBok").transform.position.y);
	}

	[Fact]
	public void FacebookLoginReward_TakenAfterThePanelIsClosed_StillAddsTheSouls()
	{
		Tap("Facebook", "requestFBLogin");
		// Closing the panel before claiming shows that the reward is paid and saved even when the
		// panel is inactive.
		Find("Facebook").SetActive(false);
		Tap("PopupReward", "OnClickReward");
		Assert.Equal("1000", Text("SoulLabel"));
		Assert.Equal(1000, Saved<int>("totalsoul"));
		Assert.True(Saved<bool>("rcvfblogincps"));
	}

	[Fact]
	public void GhostAgainstAShield_BreaksTheShield_AndTheGaugesStay()
	{
		MainControl.i.StartGame();
		Place("OldGhost1", 0f, 0f, 60f);
		// Both counters start equal at 850. After the hit they are still equal and both gauges
		// stay lit, so the shield takes the hit without costing souls.
		DataControl.i.gainedSoul = 850;
		DataControl.i.tempSoul = 850;
		Player.i.usingShield = true;
		RunUntil(() => Z > 62f);
		Assert.False(Player.i.usingShield);
		Assert.True(Lit("GaugeA") && Lit("GaugeD"));
		Assert.Equal(DataControl.i.gainedSoul, DataControl.i.tempSoul);
		Assert.True(DataControl.i.distanceWith4Gauges > 0);
	}

	[Fact]
	public void Ghosts_SlidingPassesOldGhost3To5Only_InvincibilityPassesAny()
	{
		MainControl.i.StartGame();
		Place("OldGhost3", 0f, 0f, 60f);
		Place("OldGhost1", 0f, 0f, 90f);
		DataControl.i.tempSoul = 850;
		RunUntil(() => Z > 56.5f);
		Tap("Player", "Slide");
		RunUntil(() => Z > 64f);
		Assert.True(Lit("GaugeD"));
		// Sliding clears OldGhost3, which is sent to y 50, and gauge D stays lit.
		Assert.Equal(50f, Find("OldGhost3").transform.position.y);

		RunUntil(() => Z > 86.5f);
		Tap("Player", "Slide");
		RunUntil(() => Z > 90f);
		// Sliding does not clear OldGhost1, and the hit turns off even gauge A.
		Assert.False(Lit("GaugeA"));

		Place("OldGhost4", 0f, 0f, 120f);
		// The gauges are refilled before the invincible pass.
		DataControl.i.tempSoul = 850;
		Player.i.invincible = true;
		RunUntil(() => Z > 124f);
		Assert.True(Lit("GaugeD"));
	}

	[Fact]
	public void DeadSun_FirstApproachOnlyApproaches_StaysAwayAfterItsSeconds_InvincibleIgnored()
	{
		DataControl.i.tutorialOn = false;
		MainControl.i.StartGame();
		Player.i.invincible = true;
		// Approach is ignored while the player is invincible.
		Tap("DeadSun", "Approach");
		Assert.False(DeadSun.i.approaching);

		Frames(60);
		// This gap, measured while the sun is not approaching, is the distance the later checks
		// compare against.
		float behind = Find("DeadSun").transform.position.z - Z;
		Player.i.invincible = false;
		Tap("DeadSun", "Approach");
		Assert.True(DeadSun.i.approaching);
		Assert.True(SoundControl.i.deadSun.isPlaying);
		Player.i.invincible = true;
		Frames(60);
		// Turning invincibility back on does not stop an approach already started, and the gap
		// shifts by 1.5 within one decimal place.
		Assert.Equal(behind + 1.5f, Find("DeadSun").transform.position.z - Z, 1);

		// After these frames the approach has ended and the gap has returned to its resting value
		// without ending the game.
		Frames(30 * 20);
		Assert.False(DeadSun.i.approaching);
		Assert.True(MainControl.i.playing);
		Assert.Equal(behind, Find("DeadSun").transform.position.z - Z, 1);

		Player.i.invincible = false;
		Tap("DeadSun", "Approach");
		Assert.True(DeadSun.i.approaching);
		Assert.True(MainControl.i.playing);
	}
}
