/*
 * Drives the menu and play-screen UI from saved data. The Apply methods copy values from
 * DataManager and DataControl into labels and lock or check sprites. The PopUp and Ask methods
 * fill a text and then show the matching popup object, which the scene creates inactive. Update
 * lights the soul gauges only while MainControl.i.playing is true.
 */
using UnityEngine;
using System.Collections;

public class MenuControl : MonoBehaviour {

	public static MenuControl i;

	public int dieType;
	public bool noticeSeolShowed;

	// Play screen
	public UISprite gaugeA;
	public UISprite gaugeB;
	public UISprite gaugeC;
	public UISprite gaugeD;
	public UISprite playItem1;
	public UISprite playItem2;
	public UISprite playItem3;
	public UILabel bonusSoulLabel;

	// Currencies and items
	public UILabel soulLabel;
	public UILabel bloodLabel;
	public UILabel[] itemLabels;
	public UISprite slot2Lock;
	public UISprite slot3Lock;

	// Upgrade board
	public UILabel upgradeLevelLabel;
	public UILabel upgradePriceLabel;

	// Characters and costumes
	public UISprite[] characterLocks;
	public UISprite[] costumeLocks;
	public UISprite[] costumeChecks;
	public GameObject costumePurchaseButton;
	public UILabel costumePriceLabel;
	public UISprite costumeCurrency;

	// Popups
	public GameObject soulPopup;
	public GameObject bloodPopup;
	public GameObject sunPopup;
	public UILabel sunPopupLabel;
	public GameObject missionPopup;
	public UILabel missionPopupLabel;
	public GameObject rewardPopup;
	public UILabel rewardPopupLabel;
	public PopupReward popupReward;
	public GameObject shopPanel;

	/// <summary>
	/// Item names indexed 0 to 5 by PopUpEventReward.
	/// </summary>
	string[] itemNames = { "방패", "부스터", "자석", "슬로우", "소울 플러스", "스코어 플러스" };

	void Awake () {
		i = this;
	}

	void Update () {
		if (!MainControl.i.playing) {
			return;
		}
		// Each gauge lights at its own soul threshold: at tempSoul 450, A and B are lit and C and
		// D are not.
		gaugeA.enabled = DataControl.i.tempSoul >= 200;
		gaugeB.enabled = DataControl.i.tempSoul >= 400;
		gaugeC.enabled = DataControl.i.tempSoul >= 600;
		gaugeD.enabled = DataControl.i.tempSoul >= 800;
	}

	public void ApplySoulData () {
		soulLabel.text = DataManager.i.TotalSoul.ToString ();
		bloodLabel.text = DataManager.i.TotalBlood.ToString ();
	}

	public void ApplyItemData () {
		itemLabels[0].text = DataManager.i.Item1.ToString ();
		itemLabels[1].text = DataManager.i.Item2.ToString ();
		itemLabels[2].text = DataManager.i.Item3.ToString ();
		itemLabels[3].text = DataManager.i.Item4.ToString ();
		itemLabels[4].text = DataManager.i.Item5.ToString ();
		itemLabels[5].text = DataManager.i.Item6.ToString ();
	}

	public void ApplySlotData () {
		slot2Lock.enabled = !DataManager.i.Slot2Unlock;
		slot3Lock.enabled = !DataManager.i.Slot3Unlock;
	}

	public void ApplyUpgradeData (int n) {
		int[] levels;
		int[] prices;
		// n 1 to 7 picks the upgrade's level and price arrays; any other n returns without
		// touching the labels.
		switch (n) {
		case 1: levels = DataManager.i.Upgrade1; prices = DataControl.i.upgrade1Price; break;
		case 2: levels = DataManager.i.Upgrade2; prices = DataControl.i.upgrade2Price; break;
		case 3: levels = DataManager.i.Upgrade3; prices = DataControl.i.upgrade3Price; break;
		case 4: levels = DataManager.i.Upgrade4; prices = DataControl.i.upgrade4Price; break;
		case 5: levels = DataManager.i.Upgrade5; prices = DataControl.i.upgrade5Price; break;
		case 6: levels = DataManager.i.Upgrade6; prices = DataControl.i.upgrade6Price; break;
		case 7: levels = DataManager.i.Upgrade7; prices = DataControl.i.upgrade7Price; break;
		default: return;
		}
		// Levels are stored per character, so the selected character's entry is shown.
		int level = levels[DataControl.i.selectedCharacter];
		upgradeLevelLabel.text = "Lv." + level;
		// Levels 0 to 4 show prices[level], so each price array needs five entries; at level 5 or
		// above the label reads MAX instead of indexing past the end.
		upgradePriceLabel.text = level < 5 ? prices[level].ToString () : "MAX";
	}

	public void ApplyCharacterData () {
		// Four characters; a lock sprite stays visible for each one not unlocked.
		for (int c = 0; c < 4; c++) {
			characterLocks[c].enabled = !DataManager.i.CharacterUnlocked (c);
		}
	}

	public void ApplyCostumeData () {
		int c = DataControl.i.selectedCharacter;
		for (int n = 0; n < 5; n++) {
			// Five costumes per character: the lock shows for each costume not owned, and the
			// check marks only the selected one.
			costumeLocks[n].enabled = !DataManager.i.CostumeOwned (c, n);
			costumeChecks[n].enabled = DataControl.i.selectedCostume[c] == n;
		}
	}

	public void SetCostumePurchaseButton () {
		int c = DataControl.i.selectedCharacter;
		// Shows the costume the player last picked among locked ones.
		int costume = DataControl.i.selectedLockedCostume[c];
		// An owned costume needs no button, so it is hidden and nothing else is set.
		if (DataManager.i.CostumeOwned (c, costume)) {
			costumePurchaseButton.SetActive (false);
			return;
		}
		costumePurchaseButton.SetActive (true);
		costumePriceLabel.text = DataControl.i.costumePrice[c, costume].ToString ();
		// Costumes 1 and 4 are priced in souls; costumes 0, 2 and 3 are priced in blood.
		costumeCurrency.spriteName = (costume == 1 || costume == 4) ? "soul" : "blood";
	}

	public void AskSoulPopup () {
		soulPopup.SetActive (true);
	}

	public void AskBloodPopup () {
		bloodPopup.SetActive (true);
	}

	public void SunPurchasePopup () {
		sunPopupLabel.text = "선 해금 조건: 소미와 김 해금, 다래와 소미 스토리 완료, 김 미션 34, 35 달성";
		sunPopup.SetActive (true);
	}

	public void CheckViewMission () {
		DataControl.i.CheckStoryMission ();
	}

	public void PopUpMissionAchieved (int character, int mission) {
		string[] texts;
		switch (character) {
		case 0: texts = TextControl.i.daraeMission; break;
		case 1: texts = TextControl.i.somiMission; break;
		case 2: texts = TextControl.i.kimMission; break;
		// 0, 1 and 2 pick their own texts; 3 and any other value fall to the sun texts.
		default: texts = TextControl.i.sunMission; break;
		}
		missionPopupLabel.text = "미션 달성: " + texts[mission];
		missionPopup.SetActive (true);
	}

	public void PopUpEventReward (int type, int item) {
		// Type 0 pays 500 + 100·item souls (item 3 gives 800), type 1 pays 2 + item blood (item 3
		// gives 5), and any other type names itemNames[item], so item must be 0 to 5 there.
		if (type == 0) {
			rewardPopupLabel.text = "이벤트 보상: " + (500 + 100 * item) + " 소울";
		} else if (type == 1) {
			rewardPopupLabel.text = "이벤트 보상: " + (2 + item) + " 블러드";
		} else {
			rewardPopupLabel.text = "이벤트 보상: " + itemNames[item] + " 아이템";
		}
		rewardPopup.SetActive (true);
	}

	public void PopUpPushReward (int type, int value) {
		if (type == 0) {
			rewardPopupLabel.text = "선물 도착: " + value + " 소울";
		} else {
			rewardPopupLabel.text = "선물 도착: " + value + " 블러드";
		}
		rewardPopup.SetActive (true);
	}

	public void BonusSoulEffect (string amount) {
		bonusSoulLabel.text = "+" + amount;
		bonusSoulLabel.gameObject.SetActive (true);
		// Stopping by name before starting again restarts the one-second timer, so the label hides
		// one second after the last call, however many come in a row.
		StopCoroutine ("HideBonusSoul");
		StartCoroutine ("HideBonusSoul");
	}

	IEnumerator HideBonusSoul () {
		yield return new WaitForSeconds (1f);
		bonusSoulLabel.gameObject.SetActive (false);
	}

	public void showRewardPopup (GameObject receiver, PopupReward.RewardType type, int value, string title, string icon, string desc, string btnIcon, string btnText) {
		// Fields are filled before the object is activated, so the popup never shows old texts.
		popupReward.showPopup (receiver, type, value, title, icon, desc, btnIcon, btnText);
		popupReward.gameObject.SetActive (true);
	}

	/// <summary>
	/// PopupReward calls this through SendMessage by this exact name; it adds the souls, saves them
	/// and refreshes the labels.
	/// </summary>
	public void receivedSoul (int value) {
		DataManager.i.TotalSoul += value;
		DataManager.i.SaveSoulData ();
		ApplySoulData ();
	}

	public void closeShop () {
		shopPanel.SetActive (false);
	}

	public void reFreshCoinsUI () {
		ApplySoulData ();
	}
}
