/*
 * Holds the per-run results, the current character and costume selection, shop price tables and
 * mission counters, and sits between gameplay, the menu and saved data. Other components, and the
 * static push-notification callback, reach it through the static instance i, which Awake sets.
 * During play, Update checks per-character run missions and platform achievements every frame. In
 * the menu, purchase methods take souls or blood held by DataManager, raise a level, stock or
 * unlock flag, refresh MenuControl, save, and then re-run the menu mission checks. Story progress
 * is kept as 12 stage flags per character: CheckStoryMission rebuilds them from DataManager's
 * mission flags, and they decide which missions can be completed; options, counters and selection
 * are stored through ES2 under tags in one file.
 */
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// A MonoBehaviour used as a single shared instance: its fields are written by gameplay code
/// elsewhere, read here by the mission and achievement checks, and moved to and from storage by the
/// Save and Load methods.
/// </summary>
public class DataControl : MonoBehaviour
{

#pragma warning disable
    
    /// <summary>
    /// Static handle assigned in Awake. Every method here, including the static HandleNotification,
    /// reaches shared state through it; before Awake it is null, and with two instances in a scene
    /// it points at whichever ran Awake last.
    /// </summary>
    public static DataControl i;
    
    // In-game Result

    public ObscuredInt gainedSoul;
    /// <summary>
    /// Zeroed in ResetPlayData together with gainedSoul, distance and scorePlus.
    /// </summary>
    public ObscuredInt tempSoul;
    /// <summary>
    /// Distance of the current run. Together with gainedSoul above, it drives Score() and the
    /// distance and soul thresholds in the mission and achievement checks. Both are ObscuredInt,
    /// which keeps the value encoded in memory and converts implicitly to int for arithmetic and
    /// comparisons.
    /// </summary>
    public ObscuredInt distance;
    /// <summary>
    /// Cached result of Score(). It only changes when Score() runs, so within one Update,
    /// AchievePlayMission reads the value written during the previous frame's
    /// CheckPlayGoogleMission. ResetPlayData does not clear it; the next Score() call overwrites
    /// it.
    /// </summary>
    public ObscuredInt playScore;

    // Character

    public int[] selectedLockedCostume;
    /// <summary>
    /// Both this array and selectedLockedCostume above are indexed by character 0..3.
    /// selectedLockedCostume[c] names the costume (1..4) that PurchaseCostume should buy for
    /// character c. selectedCostume[c] is the costume in use, which is saved and loaded as a whole
    /// array.
    /// </summary>
    public int[] selectedCostume;
    /// <summary>
    /// Index 0..3 of the current character. It picks the column in DataManager's Upgrade arrays,
    /// the row of costumePrice, and the case in both Achieve methods, so every per-character array
    /// must have at least four entries.
    /// </summary>
    public int selectedCharacter;
    /// <summary>
    /// Character chosen for purchase. PurchaseCharacter has branches only for 1, 2 and 3; any other
    /// value does nothing there.
    /// </summary>
    public int selectedLockedCharacter;

    // Play Option

    public bool slot1Item;
    public bool slot2Item;
    public bool slot3Item;

    // Mission Condition

    public int itemsEquipped;
    /// <summary>
    /// itemsEquipped above and itemsUsed are per-run counts zeroed by ResetPlayData. CheckPlayItems
    /// adds to itemsEquipped, and mission DaraeM[25] needs more than one equipped slot and exactly
    /// two uses.
    /// </summary>
    public int itemsUsed;
    /// <summary>
    /// Per-run count zeroed by ResetPlayData. Values above 0, 1 and 2 drive the resurrection
    /// achievements and missions DaraeM[14], [20] and [23].
    /// </summary>
    public int usedBlood;
    /// <summary>
    /// gainedItem1..6 are per-run pickup counts for six item kinds. They are zeroed by
    /// ResetPlayData and compared with small thresholds, such as gainedItem3 &gt; 1, in
    /// AchievePlayMission.
    /// </summary>
    public int gainedItem1;
    public int gainedItem2;
    public int gainedItem3;
    public int gainedItem4;
    public int gainedItem5;
    public int gainedItem6;
    /// <summary>
    /// Per-run value compared with thresholds from 500 up to 2000 in AchievePlayMission;
    /// ResetPlayData zeroes it.
    /// </summary>
    public int distanceWith4Gauges;

    // Google Mission Condition

    public int catched;
    /// <summary>
    /// catched above and gCatched are saved counters that ResetPlayData leaves unchanged. catched
    /// &gt; 0 completes SomiM[0] in both Achieve methods, and gCatched &gt; 9 (so 10 or more)
    /// reports one achievement in CheckGoogleMissionOnStart.
    /// </summary>
    public int gCatched;
    public bool facedGhost;

    // Status

    public ObscuredInt scorePlus;
    /// <summary>
    /// scorePlus above grows each frame in Update and is added into Score(). soulMultiply is reset
    /// to 1, not 0, by ResetPlayData.
    /// </summary>
    public ObscuredInt soulMultiply;

    // Shop Boards

    public int[,] costumePrice = new int[4,5]{{0,30000,30,50,60000},{0,30000,30,50,60000},{0,30000,30,50,60000},{0,30000,30,50,60000}};
    /// <summary>
    /// Indexed by character; PurchaseCharacter reads entries 1..3 only. Because the field is
    /// public, a value serialized in the scene replaces this initializer.
    /// </summary>
    public int[] characterPrice = new int[4];

    /// <summary>
    /// Set to 1..7 by SelectUpgrade and read by PurchaseUpgrade, which takes no parameter, so a
    /// selection has to come before a purchase.
    /// </summary>
    public int selectedUpgrade;

    /// <summary>
    /// Price by current level. PurchaseUpgrade charges entry [level] only while level &lt; 5, so
    /// entries 0..4 are charged and the trailing 0 is never reached. Going from level 0 to 5 costs
    /// 6000+12000+24000+36000+48000 = 126000 souls. The seven tables hold the same values but are
    /// separate arrays, so each can be changed on its own.
    /// </summary>
    public int[] upgrade1Price = new int[]{6000,12000,24000,36000,48000,0 };
    public int[] upgrade2Price = new int[]{6000,12000,24000,36000,48000,0 };
    public int[] upgrade3Price = new int[]{6000,12000,24000,36000,48000,0 };
    public int[] upgrade4Price = new int[]{6000,12000,24000,36000,48000,0 };
    public int[] upgrade5Price = new int[]{6000,12000,24000,36000,48000,0};
    public int[] upgrade6Price = new int[]{6000,12000,24000,36000,48000,0 };
    public int[] upgrade7Price = new int[]{6000,12000,24000,36000,48000,0 };

    /// <summary>
    /// Indexed by item type minus 1. Each of the six items costs 10000 souls per unit in
    /// PurchaseItem, so a full stock of 10 costs 100000.
    /// </summary>
    public int[] itemPrice = new int[]{10000,10000,10000,10000,10000,10000};

    // Mission Boards

    public UILabel[] daraeTitle;
    /// <summary>
    /// Title and mission label arrays per character. ApplyMissionTexts fills 12 titles for each
    /// character, 34 mission labels for the dara arrays and 36 for each of the others, so the
    /// arrays assigned in the scene need at least those lengths.
    /// </summary>
    public UILabel[] daraeMission;
    public UILabel[] somiTitle;
    public UILabel[] somiMission;
    public UILabel[] kimTitle;
    public UILabel[] kimMission;
    public UILabel[] sunTitle;
    public UILabel[] sunMission;
    public int[] missionPrice;

    /// <summary>
    /// Story stage flags, 12 per character, rebuilt by CheckStoryMission from DataManager's mission
    /// flags. In the Achieve methods, flag k unlocks missions 3k+1..3k+3 for this character and
    /// 3k+3..3k+5 for the other three. Flag 11 unlocks no mission there; PurchaseCharacter reads it
    /// as a purchase condition.
    /// </summary>
    public bool[] daraeM12 = new bool[12];
    public bool[] somiM12 = new bool[12];
    public bool[] kimM12 = new bool[12];
    public bool[] sunM12 = new bool[12];

    /// <summary>
    /// Check-mark sprites, one per mission. CheckStoryMission enables sprite n exactly when mission
    /// n is done: 34 sprites for this array and 36 for each of the others.
    /// </summary>
    public UISprite[] daraeMCheck;
    public UISprite[] somiMCheck;
    public UISprite[] kimMCheck;
    public UISprite[] sunMCheck;

    /// <summary>
    /// Item-use counters indexed by character 0..3. They are saved by SaveMissionConditionData and
    /// left unchanged by ResetPlayData. The g-prefixed set is read only by the item_power check,
    /// which needs each of the six kinds used by at least one character.
    /// </summary>
    public int[] gUsedShield;
    public int[] gUsedBoost;
    public int[] gUsedMagnet;
    public int[] gUsedSlow;
    public int[] gUsedSoulPlus;
    public int[] gUsedScorePlus;

    /// <summary>
    /// Per-character use counters read in AchievePlayMission with the current character's index,
    /// for example usedShield[0] for a mission of character 0 and usedSlow[3] for character 3.
    /// Thresholds are strict, so usedSlow[3] &gt; 1 means two or more uses.
    /// </summary>
    public int[] usedShield;
    public int[] usedBoost;
    public int[] usedMagnet;
    public int[] usedSlow;
    public int[] usedSoulPlus;
    public int[] usedScorePlus;

    /// <summary>
    /// Obstacle counters indexed by character. ResetPlayData does not zero them, and they are saved
    /// and loaded as whole arrays, so their values carry over a reset.
    /// </summary>
    public int[] avoidedShutter;
    public int[] avoidedPot;
    public int[] avoidedStove;
    public int[] avoidedStatue;
    public int[] avoidedRoot;
    public int[] avoidedOrgan;
    public int[] avoidedEasel;
    public int[] avoidedDesk;
    public int[] avoidedLight;

    /// <summary>
    /// Death counters by cause, indexed by character, stored the same way as the avoided counters.
    /// Missions compare them with small thresholds; for example, dieByDesk[2] &gt; 1 needs at least
    /// two such deaths.
    /// </summary>
    public int[] dieByShutter;
    public int[] dieByEasel;
    public int[] dieByDesk;
    public int[] dieByPot;
    public int[] dieByFall;
    public int[] dieByStove;
    public int[] dieByOrgan;
    public int[] dieByLight;

    // Option Board

    public float tiltSensitivity;

    /// <summary>
    /// Option values saved by SaveOptionData and restored by LoadOptionData; when a tag is missing
    /// from storage, the value already on the object stays.
    /// </summary>
    public bool bgmOn;
    public bool soundOn;
    public bool vibrationOn;
    public bool tutorialOn;
    public bool pushOn;

#pragma warning restore

    // Start

    void Awake()
    {
        // Has to run before anything uses i, including the notification callback registered on the
        // next line.
        i=this;
        // Registers HandleNotification with the OneSignal SDK. The handler is static, so it
        // reaches this object only through i.
        OneSignal.Init(HandleNotification);
    }
    
    /// <summary>
    /// Handles a push payload's extra data. A "soul" entry is credited as souls and shown with
    /// reward popup kind 0; failing that, a "blood" entry is credited as blood with popup kind 1.
    /// The message text and isActive are not read.
    /// </summary>
    private static void HandleNotification(string message, Dictionary<string, object> additionalData,
        bool isActive)
    {
        // A payload with no extra data changes nothing.
        if (additionalData != null)
        {
            // if additionalData contains Soul
            if (additionalData.ContainsKey("soul"))
            {
                // The value is passed through ToString and Int32.Parse, so both the string "250"
                // and the number 250 credit 250. A non-numeric value throws FormatException before
                // anything is credited. When both keys are present, only "soul" is used, because
                // of the else-if below.
                i.GetBonusSoul(Int32.Parse(additionalData["soul"].ToString()));
                MenuControl.i.PopUpPushReward(0,Int32.Parse(additionalData["soul"].ToString()));
            
                // else if additionalData contains Blood
            }
            else if (additionalData.ContainsKey("blood"))
            {
                // Same parse as above. The credit is saved by GetBonusBlood before the popup is
                // shown.
                i.GetBonusBlood(Int32.Parse(additionalData["blood"].ToString()));
                MenuControl.i.PopUpPushReward(1,Int32.Parse(additionalData["blood"].ToString()));
            }
        }
    }

    // Update

    void Update()
    {
        // While playing, run missions and achievements are checked every frame. Each check tests
        // its own done flag first, so each popup or report fires once rather than every frame.
        if (MainControl.i.playing)
        {
            AchievePlayMission();
            CheckPlayGoogleMission();
        }

        // scorePlus grows by 10 per frame while the score-plus item is active and time is not
        // frozen; at 60 frames per second that adds 600 points per second. Setting timeScale to 0
        // stops the growth.
        if (Player.i.usingScorePlus && Time.timeScale > 0)
        {
            scorePlus+=10;
        }
        else
        {
            scorePlus+=0;
        }
    }

    public int Score()
    {
        // 100 points per distance unit, 10 per soul, plus scorePlus. Example: distance 500, 120
        // souls and scorePlus 600 give 50000 + 1200 + 600 = 51800. The same value is stored in
        // playScore for the mission checks.
        playScore = distance * 100 + gainedSoul * 10 + scorePlus;
        return playScore;
    }

    // Check all Data

    public void CheckData()
    {
        // Adds this run's souls to the stored total. Each call adds gainedSoul again, so it has to
        // run once per finished run.
        DataManager.i.TotalSoul += gainedSoul;

        // The menu refreshes read DataManager's totals, so they come after the credit and before
        // the save.
        MenuControl.i.ApplySoulData();
        MenuControl.i.ApplyItemData();
        MenuControl.i.ApplySlotData();

        // Saves locally once the menu values are refreshed.
        DataManager.i.SaveDataInLocal();
    }

    // Upgrade

	public void SelectUpgrade(int n)
	{
		SoundControl.i.bTap.Play();
		// Kept for PurchaseUpgrade; the menu then shows data for upgrade n.
		selectedUpgrade=n;
		MenuControl.i.ApplyUpgradeData(n);
	}

	public void PurchaseUpgrade()
    {
        // Every case follows one pattern for its upgrade kind, using the current character's
        // column. If the level is below 5 and souls cover price[level], the price is taken and the
        // level goes up; if souls are short, the soul prompt is shown. Example: with 30000 souls
        // and Upgrade3 at level 2, 24000 is taken, the level becomes 3 and 6000 souls remain.
        switch (selectedUpgrade)
        {
            case 1:
                // 5 is the top level. It matches the five non-zero prices, so the price index
                // stays within 0..4.
                if (DataManager.i.Upgrade1[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade1Price[DataManager.i.Upgrade1[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade1Price[DataManager.i.Upgrade1[selectedCharacter]];
                        DataManager.i.Upgrade1[selectedCharacter]++;
                    }
                    else
                    {
                        // Too few souls: only the prompt is shown, and execution still reaches the
                        // break and the refresh and save steps after the switch.
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    // At level 5 the method returns here, skipping the refresh, saves and mission
                    // checks below.
                    return;
                }
                break;
            case 2:
                if (DataManager.i.Upgrade2[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade2Price[DataManager.i.Upgrade2[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade2Price[DataManager.i.Upgrade2[selectedCharacter]];
                        DataManager.i.Upgrade2[selectedCharacter]++;
                    }
                    else
                    {
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    return;
                }
                break;
            case 3:
                if (DataManager.i.Upgrade3[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade3Price[DataManager.i.Upgrade3[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade3Price[DataManager.i.Upgrade3[selectedCharacter]];
                        DataManager.i.Upgrade3[selectedCharacter]++;
                    }
                    else
                    {
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    return;
                }
                break;

            case 4:
                if (DataManager.i.Upgrade4[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade4Price[DataManager.i.Upgrade4[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade4Price[DataManager.i.Upgrade4[selectedCharacter]];
                        DataManager.i.Upgrade4[selectedCharacter]++;
                    }
                    else
                    {
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    return;
                }
                break;

            case 5:
                if (DataManager.i.Upgrade5[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade5Price[DataManager.i.Upgrade5[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade5Price[DataManager.i.Upgrade5[selectedCharacter]];
                        DataManager.i.Upgrade5[selectedCharacter]++;
                    }
                    else
                    {
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    return;
                }
                break;
                
            case 6:
                if (DataManager.i.Upgrade6[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade6Price[DataManager.i.Upgrade6[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade6Price[DataManager.i.Upgrade6[selectedCharacter]];
                        DataManager.i.Upgrade6[selectedCharacter]++;
                    }
                    else
                    {
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    return;
                }
                break;
                
            case 7:
                if (DataManager.i.Upgrade7[selectedCharacter] < 5)
                {
                    if (DataManager.i.TotalSoul >= upgrade7Price[DataManager.i.Upgrade7[selectedCharacter]])
                    {
                        DataManager.i.TotalSoul -= upgrade7Price[DataManager.i.Upgrade7[selectedCharacter]];
                        DataManager.i.Upgrade7[selectedCharacter]++;
                    }
                    else
                    {
                        MenuControl.i.AskSoulPopup();
                    }
                }
                else
                {
                    return;
                }
                break;
        }

        // Reached after a successful purchase, a refusal for souls, or a selectedUpgrade outside
        // 1..7. In all three cases the upgrade view and soul display are refreshed and both
        // upgrade and soul data are saved.
        MenuControl.i.ApplyUpgradeData(selectedUpgrade);
        MenuControl.i.ApplySoulData();

        DataManager.i.SaveUpgradeData();
        DataManager.i.SaveSoulData();

        // Upgrade levels are conditions of several menu missions, so those are checked after the
        // level changes. CheckViewMission then updates the mission view, and
        // CheckMenuGoogleMission reports the upgrade-level achievements.
        AchieveMenuMission();

        MenuControl.i.CheckViewMission();

        CheckMenuGoogleMission();


    }

    // Item

    public void PurchaseItem(int type)
    {
        // Each branch caps one item's stock at 10 and charges itemPrice[type-1]. Example: with
        // 25000 souls, two purchases leave 5000 and a third shows the soul prompt. A type outside
        // 1..6 matches no branch but still reaches the refresh and save steps.
        if (type == 1)
        {
            if (DataManager.i.Item1 < 10)
            {
                if (DataManager.i.TotalSoul >= itemPrice[type-1])
                {
                    DataManager.i.TotalSoul -= itemPrice[type-1];
                    DataManager.i.Item1 ++;
                    // The purchase sound plays only when the purchase succeeds.
                    SoundControl.i.itemBuy.Play();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                // Stock is already at 10: the method returns before refreshing or saving.
                return;
            }
        }
        else if (type == 2)
        {
            if (DataManager.i.Item2 < 10)
            {
                if (DataManager.i.TotalSoul >= itemPrice[type-1])
                {
                    DataManager.i.TotalSoul -= itemPrice[type-1];
                    DataManager.i.Item2 ++;
                    SoundControl.i.itemBuy.Play();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                return;
            }
        }
        else if (type == 3)
        {
            if (DataManager.i.Item3 < 10)
            {
                if (DataManager.i.TotalSoul >= itemPrice[type-1])
                {
                    DataManager.i.TotalSoul -= itemPrice[type-1];
                    DataManager.i.Item3 ++;
                    SoundControl.i.itemBuy.Play();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                return;
            }
        }
        else if (type == 4)
        {
            if (DataManager.i.Item4 < 10)
            {
                if (DataManager.i.TotalSoul >= itemPrice[type-1])
                {
                    DataManager.i.TotalSoul -= itemPrice[type-1];
                    DataManager.i.Item4 ++;
                    SoundControl.i.itemBuy.Play();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                return;
            }
        }
        else if (type == 5)
        {
            if (DataManager.i.Item5 < 10)
            {
                if (DataManager.i.TotalSoul >= itemPrice[type-1])
                {
                    DataManager.i.TotalSoul -= itemPrice[type-1];
                    DataManager.i.Item5 ++;
                    SoundControl.i.itemBuy.Play();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                return;
            }
        }
        else if (type == 6)
        {
            if (DataManager.i.Item6 < 10)
            {
                if (DataManager.i.TotalSoul >= itemPrice[type-1])
                {
                    DataManager.i.TotalSoul -= itemPrice[type-1];
                    DataManager.i.Item6 ++;
                    SoundControl.i.itemBuy.Play();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                return;
            }
        }

        // Runs after a successful purchase and after a refusal for souls alike.
        MenuControl.i.ApplySoulData();
        MenuControl.i.ApplyItemData();

        DataManager.i.SaveItemData();
        DataManager.i.SaveSoulData();

        // Menu missions and the mission view are checked again after the stock or soul change.
        AchieveMenuMission();

        MenuControl.i.CheckViewMission();
    }
    
    public void CheckPlayItems()
    {
        // A slot counts as equipped when its sprite name is anything other than "blank". Each call
        // adds to itemsEquipped without clearing it, so a correct count depends on ResetPlayData
        // having zeroed it for the run. Example: slots 1 and 3 filled adds 2.
        if (MenuControl.i.playItem1.spriteName != "blank")
        {
            itemsEquipped++;
        }

        if (MenuControl.i.playItem2.spriteName != "blank")
        {
            itemsEquipped++;
        }

        if (MenuControl.i.playItem3.spriteName != "blank")
        {
            itemsEquipped++;
        }
    }

    // Character

    public void PurchaseCharacter()
    {
        // Characters 1 and 2 need only souls. Character 3 also needs characters 1 and 2 unlocked,
        // final stage flags for characters 0 and 1, and KimM[33] and KimM[34]. The three ifs are
        // separate, but selectedLockedCharacter can match only one of them.
        if (i.selectedLockedCharacter == 1)
        {
            // The else branch runs both when souls are short and when the character is already
            // unlocked, so an owned character also shows the soul prompt.
            if (DataManager.i.TotalSoul >= characterPrice[1] && !DataManager.i.SomiUnlocked)
            {
                DataManager.i.TotalSoul -= characterPrice[1];
                DataManager.i.SomiUnlocked = true;

                MenuControl.i.ApplySoulData();
                MenuControl.i.ApplyCharacterData();

                // Menu missions run after the unlocked flag is set, so the final part of
                // AchieveMenuMission can complete DaraeM[33], the mission tied to this unlock.
                AchieveMenuMission();

                MenuControl.i.CheckViewMission();

                // The bought character is selected before the saves below.
                Player.i.SelectCharacter(1);

                DataManager.i.SaveCharacterData();
                DataManager.i.SaveSoulData();
            }
            else
            {
                MenuControl.i.AskSoulPopup();
            }
        }

        if (i.selectedLockedCharacter == 2)
        {
            if (DataManager.i.TotalSoul >= characterPrice[2] && !DataManager.i.KimUnlocked)
            {
                DataManager.i.TotalSoul -= characterPrice[2];
                DataManager.i.KimUnlocked = true;

                MenuControl.i.ApplySoulData();
                MenuControl.i.ApplyCharacterData();

                // Running after KimUnlocked is set lets AchieveMenuMission complete SomiM[35].
                AchieveMenuMission();

                MenuControl.i.CheckViewMission();

                Player.i.SelectCharacter(2);

                DataManager.i.SaveCharacterData();
                DataManager.i.SaveSoulData();
            }
            else
            {
                MenuControl.i.AskSoulPopup();
            }
        }

        if (i.selectedLockedCharacter == 3)
        {
            // Extra gate for the last character. If it fails, SunPurchasePopup is shown instead of
            // the soul prompt, and no souls are checked.
            if (DataManager.i.SomiUnlocked && DataManager.i.KimUnlocked && i.daraeM12[11] && i.somiM12[11] && DataManager.i.KimM[33] && DataManager.i.KimM[34])
            {
                if (DataManager.i.TotalSoul >= characterPrice[3] && !DataManager.i.SunUnlocked)
                {
                    DataManager.i.TotalSoul -= characterPrice[3];
                    DataManager.i.SunUnlocked = true;

                    MenuControl.i.ApplySoulData();
                    MenuControl.i.ApplyCharacterData();

                    // Running after SunUnlocked is set lets AchieveMenuMission complete KimM[35].
                    AchieveMenuMission();

                    MenuControl.i.CheckViewMission();

                    Player.i.SelectCharacter(3);

                    DataManager.i.SaveCharacterData();
                    DataManager.i.SaveSoulData();
                }
                else
                {
                    MenuControl.i.AskSoulPopup();
                }
            }
            else
            {
                MenuControl.i.SunPurchasePopup();
            }
        }
    }
    
    public void PurchaseCostume()
    {
        // selectedLockedCostume[selectedCharacter] names the costume being bought, 1..4. The
        // matching block charges costumePrice[character, costume] and sets that character's flag
        // through the four selectedCharacter tests; an index outside 0..3 is charged but sets no
        // flag.
        if (selectedLockedCostume[selectedCharacter] == 1)
        {

            if (DataManager.i.TotalSoul >= costumePrice[selectedCharacter,1])
            {
                DataManager.i.TotalSoul -= costumePrice[selectedCharacter,1];

                if (selectedCharacter == 0)
                {
                    // The costume-1 flags also drive menu missions and the four costume
                    // achievements in CheckMenuGoogleMission.
                    DataManager.i.DaraeCostume1 = true;
                }
                if (selectedCharacter == 1)
                {
                    DataManager.i.SomiCostume1 = true;
                }
                if (selectedCharacter == 2)
                {
                    DataManager.i.KimCostume1 = true;
                }
                if (selectedCharacter == 3)
                {
                    DataManager.i.SunCostume1 = true;
                }

                Player.i.SelectCostume(1);

                DataManager.i.SaveCharacterData();
                DataManager.i.SaveSoulData();
            }
            else
            {
                MenuControl.i.AskSoulPopup();
            }
            
        }
        
        if (selectedLockedCostume[selectedCharacter] == 2)
        {
            // Costumes 2 and 3 are paid in blood and refused with the blood prompt instead of the
            // soul prompt.
            if (DataManager.i.TotalBlood >= costumePrice[selectedCharacter,2])
            {
                DataManager.i.TotalBlood -= costumePrice[selectedCharacter,2];
                
                if (selectedCharacter == 0)
                {
                    DataManager.i.DaraeCostume2 = true;
                }
                if (selectedCharacter == 1)
                {
                    DataManager.i.SomiCostume2 = true;
                }
                if (selectedCharacter == 2)
                {
                    DataManager.i.KimCostume2 = true;
                }
                if (selectedCharacter == 3)
                {
                    DataManager.i.SunCostume2 = true;
                }

                Player.i.SelectCostume(2);

                // SaveSoulData is also the save called after blood changes, as in GetBonusBlood.
                DataManager.i.SaveCharacterData();
                DataManager.i.SaveSoulData();
            }
            else
            {
                MenuControl.i.AskBloodPopup();
            }
        }
        
        if (selectedLockedCostume[selectedCharacter] == 3)
        {

            if (DataManager.i.TotalBlood >= costumePrice[selectedCharacter,3])
            {
                DataManager.i.TotalBlood -= costumePrice[selectedCharacter,3];
                
                if (selectedCharacter == 0)
                {
                    DataManager.i.DaraeCostume3 = true;
                }
                if (selectedCharacter == 1)
                {
                    DataManager.i.SomiCostume3 = true;
                }
                if (selectedCharacter == 2)
                {
                    DataManager.i.KimCostume3 = true;
                }
                if (selectedCharacter == 3)
                {
                    DataManager.i.SunCostume3 = true;
                }

                Player.i.SelectCostume(3);

                DataManager.i.SaveCharacterData();
                DataManager.i.SaveSoulData();
            }
            else
            {
                MenuControl.i.AskBloodPopup();
            }

        }
        
        if (selectedLockedCostume[selectedCharacter] == 4)
        {
            // Costume 4 is paid in souls again, at 60000 in the table above.
            if (DataManager.i.TotalSoul >= costumePrice[selectedCharacter,4])
            {
                DataManager.i.TotalSoul -= costumePrice[selectedCharacter,4];
                
                
                if (selectedCharacter == 0)
                {
                    DataManager.i.DaraeCostume4 = true;
                }
                if (selectedCharacter == 1)
                {
                    DataManager.i.SomiCostume4 = true;
                }
                if (selectedCharacter == 2)
                {
                    DataManager.i.KimCostume4 = true;
                }
                if (selectedCharacter == 3)
                {
                    DataManager.i.SunCostume4 = true;
                }

                Player.i.SelectCostume(4);

                DataManager.i.SaveCharacterData();
                DataManager.i.SaveSoulData();
            }
            else
            {
                MenuControl.i.AskSoulPopup();
            }
        }
        
        
        // The costume view, the purchase button, the soul display and the mission checks are
        // updated after every outcome, including a refusal or no locked costume selected.
        MenuControl.i.ApplyCostumeData();
        MenuControl.i.SetCostumePurchaseButton();
        MenuControl.i.ApplySoulData();
        AchieveMenuMission();

        MenuControl.i.CheckViewMission();
        
        // Buying costume 1 can meet one of the costume achievements, so those are reported here.
        CheckMenuGoogleMission();
    }

    // Purchase

    public void Purchased(int n)
    {
        // Credits a blood pack: n = 1 adds 5, 2 adds 50, 3 adds 150 and 4 adds 500, each with the
        // bonus sound. Any other n adds nothing and plays nothing.
        switch (n)
        {
            case 1:
                DataManager.i.TotalBlood+=5;
                SoundControl.i.bonusSoul.Play();
                break;
            case 2:
                DataManager.i.TotalBlood+=50;
                SoundControl.i.bonusSoul.Play();
                break;
            case 3:
                DataManager.i.TotalBlood+=150;
                SoundControl.i.bonusSoul.Play();
                break;
            case 4:
                DataManager.i.TotalBlood+=500;
                SoundControl.i.bonusSoul.Play();
                break;
        }
        
        // The refresh and save run for every n.
        MenuControl.i.ApplySoulData();

        DataManager.i.SaveSoulData();

        // For every n, this object is given to DataManager as GGcEventReceiver and
        // ReceiveGGCSlot0Failed is set before SaveGGCSlot0 is called.
        DataManager.i.GGcEventReceiver = gameObject;
        DataManager.i.ReceiveGGCSlot0Failed = true;
        DataManager.i.SaveGGCSlot0();
    }
    
    public void GetBonusSoul(int n)
    { 
        // Adds n to the soul total with no bound check, so a negative n lowers it. The display is
        // then refreshed and the total saved; the push reward handler uses this.
        DataManager.i.TotalSoul+=n;

        MenuControl.i.ApplySoulData();
        
        DataManager.i.SaveSoulData();
        
    }

    public void GetBonusBlood(int n)
    {
        // Same steps as GetBonusSoul, applied to the blood total.
        DataManager.i.TotalBlood+=n;

        MenuControl.i.ApplySoulData();
        
        DataManager.i.SaveSoulData();
    }

    // Mission

    public void CheckStoryMission()
    {
        //Drae
        if (DataManager.i.DaraeM[0])
        {
            // Stage flags are chained: flag k opens when flag k-1 is open and a block of three
            // mission flags is done. The checks run in increasing k within one call, so a save
            // with every mission done opens all 12 in one pass. Flags are only ever set to true
            // here.
            daraeM12[0]=true;
        }
        // For this character, flag 0 needs only DaraeM[0], and flag k needs DaraeM[3k-2..3k]. For
        // example, flag 1 needs missions 1, 2 and 3, and flag 11 needs 31, 32 and 33.
        if (DataManager.i.DaraeM[1]&&DataManager.i.DaraeM[2]&&DataManager.i.DaraeM[3]&&daraeM12[0])
        {
            daraeM12[1]=true;
        }
        if (DataManager.i.DaraeM[4]&&DataManager.i.DaraeM[5]&&DataManager.i.DaraeM[6]&&daraeM12[1])
        {
            daraeM12[2]=true;
        }
        if (DataManager.i.DaraeM[7]&&DataManager.i.DaraeM[8]&&DataManager.i.DaraeM[9]&&daraeM12[2])
        {
            daraeM12[3]=true;
        }
        if (DataManager.i.DaraeM[10]&&DataManager.i.DaraeM[11]&&DataManager.i.DaraeM[12]&&daraeM12[3])
        {
            daraeM12[4]=true;
        }
        if (DataManager.i.DaraeM[13]&&DataManager.i.DaraeM[14]&&DataManager.i.DaraeM[15]&&daraeM12[4])
        {
            daraeM12[5]=true;
        }
        if (DataManager.i.DaraeM[16]&&DataManager.i.DaraeM[17]&&DataManager.i.DaraeM[18]&&daraeM12[5])
        {
            daraeM12[6]=true;
        }
        if (DataManager.i.DaraeM[19]&&DataManager.i.DaraeM[20]&&DataManager.i.DaraeM[21]&&daraeM12[6])
        {
            daraeM12[7]=true;
        }
        if (DataManager.i.DaraeM[22]&&DataManager.i.DaraeM[23]&&DataManager.i.DaraeM[24]&&daraeM12[7])
        {
            daraeM12[8]=true;
        }
        if (DataManager.i.DaraeM[25]&&DataManager.i.DaraeM[26]&&DataManager.i.DaraeM[27]&&daraeM12[8])
        {
            daraeM12[9]=true;
        }
        if (DataManager.i.DaraeM[28]&&DataManager.i.DaraeM[29]&&DataManager.i.DaraeM[30]&&daraeM12[9])
        {
            daraeM12[10]=true;
        }
        if (DataManager.i.DaraeM[31]&&DataManager.i.DaraeM[32]&&DataManager.i.DaraeM[33]&&daraeM12[10])
        {
            daraeM12[11]=true;
        }
        
        //Somi
        if (DataManager.i.SomiM[0]&&DataManager.i.SomiM[1]&&DataManager.i.SomiM[2])
        {
            // The other three characters use a different layout: flag 0 needs missions 0..2 and
            // flag k needs 3k..3k+2, so flag 11 needs 33..35.
            somiM12[0]=true;
        }
        if (DataManager.i.SomiM[3]&&DataManager.i.SomiM[4]&&DataManager.i.SomiM[5]&&somiM12[0])
        {
            somiM12[1]=true;
        }
        if (DataManager.i.SomiM[6]&&DataManager.i.SomiM[7]&&DataManager.i.SomiM[8]&&somiM12[1])
        {
            somiM12[2]=true;
        }
        if (DataManager.i.SomiM[9]&&DataManager.i.SomiM[10]&&DataManager.i.SomiM[11]&&somiM12[2])
        {
            somiM12[3]=true;
        }
        if (DataManager.i.SomiM[12]&&DataManager.i.SomiM[13]&&DataManager.i.SomiM[14]&&somiM12[3])
        {
            somiM12[4]=true;
        }
        if (DataManager.i.SomiM[15]&&DataManager.i.SomiM[16]&&DataManager.i.SomiM[17]&&somiM12[4])
        {
            somiM12[5]=true;
        }
        if (DataManager.i.SomiM[18]&&DataManager.i.SomiM[19]&&DataManager.i.SomiM[20]&&somiM12[5])
        {
            somiM12[6]=true;
        }
        if (DataManager.i.SomiM[21]&&DataManager.i.SomiM[22]&&DataManager.i.SomiM[23]&&somiM12[6])
        {
            somiM12[7]=true;
        }
        if (DataManager.i.SomiM[24]&&DataManager.i.SomiM[25]&&DataManager.i.SomiM[26]&&somiM12[7])
        {
            somiM12[8]=true;
        }
        if (DataManager.i.SomiM[27]&&DataManager.i.SomiM[28]&&DataManager.i.SomiM[29]&&somiM12[8])
        {
            somiM12[9]=true;
        }
        if (DataManager.i.SomiM[30]&&DataManager.i.SomiM[31]&&DataManager.i.SomiM[32]&&somiM12[9])
        {
            somiM12[10]=true;
        }
        if (DataManager.i.SomiM[33]&&DataManager.i.SomiM[34]&&DataManager.i.SomiM[35]&&somiM12[10])
        {
            somiM12[11]=true;
        }
        
        //Kim
        if (DataManager.i.KimM[0]&&DataManager.i.KimM[1]&&DataManager.i.KimM[2])
        {
            // Same layout as the block above, for character 2.
            kimM12[0]=true;
        }
        if (DataManager.i.KimM[3]&&DataManager.i.KimM[4]&&DataManager.i.KimM[5]&&kimM12[0])
        {
            kimM12[1]=true;
        }
        if (DataManager.i.KimM[6]&&DataManager.i.KimM[7]&&DataManager.i.KimM[8]&&kimM12[1])
        {
            kimM12[2]=true;
        }
        if (DataManager.i.KimM[9]&&DataManager.i.KimM[10]&&DataManager.i.KimM[11]&&kimM12[2])
        {
            kimM12[3]=true;
        }
        if (DataManager.i.KimM[12]&&DataManager.i.KimM[13]&&DataManager.i.KimM[14]&&kimM12[3])
        {
            kimM12[4]=true;
        }
        if (DataManager.i.KimM[15]&&DataManager.i.KimM[16]&&DataManager.i.KimM[17]&&kimM12[4])
        {
            kimM12[5]=true;
        }
        if (DataManager.i.KimM[18]&&DataManager.i.KimM[19]&&DataManager.i.KimM[20]&&kimM12[5])
        {
            kimM12[6]=true;
        }
        if (DataManager.i.KimM[21]&&DataManager.i.KimM[22]&&DataManager.i.KimM[23]&&kimM12[6])
        {
            kimM12[7]=true;
        }
        if (DataManager.i.KimM[24]&&DataManager.i.KimM[25]&&DataManager.i.KimM[26]&&kimM12[7])
        {
            kimM12[8]=true;
        }
        if (DataManager.i.KimM[27]&&DataManager.i.KimM[28]&&DataManager.i.KimM[29]&&kimM12[8])
        {
            kimM12[9]=true;
        }
        if (DataManager.i.KimM[30]&&DataManager.i.KimM[31]&&DataManager.i.KimM[32]&&kimM12[9])
        {
            kimM12[10]=true;
        }
        if (DataManager.i.KimM[33]&&DataManager.i.KimM[34]&&DataManager.i.KimM[35]&&kimM12[10])
        {
            kimM12[11]=true;
        }
        
        //Sun
        if (DataManager.i.SunM[0]&&DataManager.i.SunM[1]&&DataManager.i.SunM[2])
        {
            // Same layout again, for character 3.
            sunM12[0]=true;
        }
        if (DataManager.i.SunM[3]&&DataManager.i.SunM[4]&&DataManager.i.SunM[5]&&sunM12[0])
        {
            sunM12[1]=true;
        }
        if (DataManager.i.SunM[6]&&DataManager.i.SunM[7]&&DataManager.i.SunM[8]&&sunM12[1])
        {
            sunM12[2]=true;
        }
        if (DataManager.i.SunM[9]&&DataManager.i.SunM[10]&&DataManager.i.SunM[11]&&sunM12[2])
        {
            sunM12[3]=true;
        }
        if (DataManager.i.SunM[12]&&DataManager.i.SunM[13]&&DataManager.i.SunM[14]&&sunM12[3])
        {
            sunM12[4]=true;
        }
        if (DataManager.i.SunM[15]&&DataManager.i.SunM[16]&&DataManager.i.SunM[17]&&sunM12[4])
        {
            sunM12[5]=true;
        }
        if (DataManager.i.SunM[18]&&DataManager.i.SunM[19]&&DataManager.i.SunM[20]&&sunM12[5])
        {
            sunM12[6]=true;
        }
        if (DataManager.i.SunM[21]&&DataManager.i.SunM[22]&&DataManager.i.SunM[23]&&sunM12[6])
        {
            sunM12[7]=true;
        }
        if (DataManager.i.SunM[24]&&DataManager.i.SunM[25]&&DataManager.i.SunM[26]&&sunM12[7])
        {
            sunM12[8]=true;
        }
        if (DataManager.i.SunM[27]&&DataManager.i.SunM[28]&&DataManager.i.SunM[29]&&sunM12[8])
        {
            sunM12[9]=true;
        }
        if (DataManager.i.SunM[30]&&DataManager.i.SunM[31]&&DataManager.i.SunM[32]&&sunM12[9])
        {
            sunM12[10]=true;
        }
        if (DataManager.i.SunM[33]&&DataManager.i.SunM[34]&&DataManager.i.SunM[35]&&sunM12[10])
        {
            sunM12[11]=true;
        }
        



        //daraeM
        for (int n = 0; n <= 33; n++)
        {
            // Sprite n shows mission n's done flag: 34 entries, indices 0..33.
            if (DataManager.i.DaraeM[n])
            {
                daraeMCheck[n].enabled = true;
            }
            else
            {
                daraeMCheck[n].enabled = false;
            }
        }
        //somiM
        for (int n = 0; n <= 35; n++)
        {
            // A single loop over 36 indices handles the three 36-mission characters together.
            if (DataManager.i.SomiM[n])
            {
                somiMCheck[n].enabled = true;
            }
            else
            {
                somiMCheck[n].enabled = false;
            }


            //KimM
            if (DataManager.i.KimM[n])
            {
                kimMCheck[n].enabled = true;
            }
            else
            {
                kimMCheck[n].enabled = false;
            }


            //SunM
            if (DataManager.i.SunM[n])
            {
                sunMCheck[n].enabled = true;
            }
            else
            {
                sunMCheck[n].enabled = false;
            }
        }
    }

    public void ApplyMissionTexts()
    {
        // Title 0 and then titles 1..11 are copied from TextControl, 12 per character.
        daraeTitle[0].text = TextControl.i.daraeTitle[0];
        somiTitle[0].text = TextControl.i.somiTitle[0];
        kimTitle[0].text = TextControl.i.kimTitle[0];
        sunTitle[0].text = TextControl.i.sunTitle[0];
        
        for (int n = 0; n < 11; n++)
        {
            daraeTitle[n+1].text = TextControl.i.daraeTitle[n+1];
            somiTitle[n+1].text = TextControl.i.somiTitle[n+1];
            kimTitle[n+1].text = TextControl.i.kimTitle[n+1];
            sunTitle[n+1].text = TextControl.i.sunTitle[n+1];
        }
        
        for (int n=0;n<34;n++)
        {
            // 34 mission texts for the first character and 36 for each of the others, the same
            // counts as the check-sprite loops.
            daraeMission[n].text = TextControl.i.daraeMission[n];

        }
        
        for (int n=0;n<36;n++)
        {
            somiMission[n].text = TextControl.i.somiMission[n];
            kimMission[n].text = TextControl.i.kimMission[n];
            sunMission[n].text = TextControl.i.sunMission[n];

        }

    }

    // google

    public void CheckMenuGoogleMission()
    {
        // Reports achievements that depend on saved menu state. Unlike the run checks, none of
        // these tests GAchReceived, so every call reports each condition that currently holds.
        MbPresent.AchieveType type = MbPresent.AchieveType.NONE;
        
        
        // do_you_understand_the_game            
        if (DataManager.i.TutorialPassed)
        {
            // Finishing the tutorial reports this achievement; AchievePlayMission reports the same
            // one when it completes mission DaraeM[0].
            type=MbPresent.AchieveType.do_you_understand_the_game;
            DataManager.i.reportAchievement(type);
        }

        // basic_power            
        if (DataManager.i.Upgrade1[0]>0 && DataManager.i.Upgrade2[0]>0 && DataManager.i.Upgrade3[0]>0 && DataManager.i.Upgrade4[0]>0 && DataManager.i.Upgrade5[0]>0 && DataManager.i.Upgrade6[0]>0 && DataManager.i.Upgrade7[0]>0
            || DataManager.i.Upgrade1[1]>0 && DataManager.i.Upgrade2[1]>0 && DataManager.i.Upgrade3[1]>0 && DataManager.i.Upgrade4[1]>0 && DataManager.i.Upgrade5[1]>0 && DataManager.i.Upgrade6[1]>0 && DataManager.i.Upgrade7[1]>0
            || DataManager.i.Upgrade1[2]>0 && DataManager.i.Upgrade2[2]>0 && DataManager.i.Upgrade3[2]>0 && DataManager.i.Upgrade4[2]>0 && DataManager.i.Upgrade5[2]>0 && DataManager.i.Upgrade6[2]>0 && DataManager.i.Upgrade7[2]>0
            || DataManager.i.Upgrade1[3]>0 && DataManager.i.Upgrade2[3]>0 && DataManager.i.Upgrade3[3]>0 && DataManager.i.Upgrade4[3]>0 && DataManager.i.Upgrade5[3]>0 && DataManager.i.Upgrade6[3]>0 && DataManager.i.Upgrade7[3]>0)                   
        {
            // The condition above depends on && binding more tightly than ||: it holds when any
            // one character has all seven upgrades at level 1 or higher.
            type=MbPresent.AchieveType.basic_power;
            DataManager.i.reportAchievement(type);
        }
        
        // super_power            
        if (DataManager.i.Upgrade1[0]>4 && DataManager.i.Upgrade2[0]>4 && DataManager.i.Upgrade3[0]>4 && DataManager.i.Upgrade4[0]>4 && DataManager.i.Upgrade5[0]>4 && DataManager.i.Upgrade6[0]>4 && DataManager.i.Upgrade7[0]>4
            || DataManager.i.Upgrade1[1]>4 && DataManager.i.Upgrade2[1]>4 && DataManager.i.Upgrade3[1]>4 && DataManager.i.Upgrade4[1]>4 && DataManager.i.Upgrade5[1]>4 && DataManager.i.Upgrade6[1]>4 && DataManager.i.Upgrade7[1]>4
            || DataManager.i.Upgrade1[2]>4 && DataManager.i.Upgrade2[2]>4 && DataManager.i.Upgrade3[2]>4 && DataManager.i.Upgrade4[2]>4 && DataManager.i.Upgrade5[2]>4 && DataManager.i.Upgrade6[2]>4 && DataManager.i.Upgrade7[2]>4
            || DataManager.i.Upgrade1[3]>4 && DataManager.i.Upgrade2[3]>4 && DataManager.i.Upgrade3[3]>4 && DataManager.i.Upgrade4[3]>4 && DataManager.i.Upgrade5[3]>4 && DataManager.i.Upgrade6[3]>4 && DataManager.i.Upgrade7[3]>4)                   
        {
            // Same shape with > 4: one character has all seven upgrades at the top level 5, which
            // costs 7 × 126000 = 882000 souls starting from level 0.
            type=MbPresent.AchieveType.super_power;
            DataManager.i.reportAchievement(type);
        }
        
        // you_became_the_demon            
        if (DataManager.i.DaraeCostume1)
        {
            // Costume 1 of each of characters 0..3 maps to its own achievement.
            type=MbPresent.AchieveType.you_became_the_demon;
            DataManager.i.reportAchievement(type);
        }
        
        // i_am_fearless            
        if (DataManager.i.SomiCostume1)
        {
            type=MbPresent.AchieveType.i_am_fearless;
            DataManager.i.reportAchievement(type);
        }
        
        // playing_doctor            
        if (DataManager.i.KimCostume1)
        {
            type=MbPresent.AchieveType.playing_doctor;
            DataManager.i.reportAchievement(type);
        }
        
        // i_also_used_to_be_a_student
        if (DataManager.i.SunCostume1)
        {
            type=MbPresent.AchieveType.i_also_used_to_be_a_student;
            DataManager.i.reportAchievement(type);
        }

    }

    public void CheckPlayGoogleMission()
    {
        // Run achievements. Each one is reported only while GAchReceived at the enum value cast to
        // int is false, so each threshold is sent once until that flag changes.
        MbPresent.AchieveType type = MbPresent.AchieveType.NONE;
        
        // soul            
        if (gainedSoul>=100)
        {
            // 100 souls in one run, the same threshold as mission DaraeM[1].
            type=MbPresent.AchieveType.soul;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
            
        }
        
        // novice_runner
        if (distance>=500)
        {
            // Distance ladder: 500, 1500, 2500, 5000, 8000, 10000 and 12000. A run at distance
            // 9000 meets the first five.
            type=MbPresent.AchieveType.novice_runner;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // soul_shards
        if (MenuControl.i.gaugeD.enabled)
        {
            // Met once gauge sprite D is enabled.
            type=MbPresent.AchieveType.soul_shards;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // run
        if (distance>=1500)
        {
            type=MbPresent.AchieveType.run;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // souls_are_a_good_thing
        if (gainedSoul>=3000)
        {
            type=MbPresent.AchieveType.souls_are_a_good_thing;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // athlete
        if (distance>=5000)
        {
            type=MbPresent.AchieveType.athlete;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // bronze_medal
        if (distance>=8000)
        {
            type=MbPresent.AchieveType.bronze_medal;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // silver_medal
        if (distance>=10000)
        {
            type=MbPresent.AchieveType.silver_medal;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // gold_medal
        if (distance>=12000)
        {
            type=MbPresent.AchieveType.gold_medal;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // resurrection
        if (usedBlood>0)
        {
            // One or more resurrections in the run; the next check needs two or more.
            type=MbPresent.AchieveType.resurrection;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // two_times_resurrection
        if (usedBlood>1)
        {
            type=MbPresent.AchieveType.two_times_resurrection;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // steady_run
        if (distance>=2500)
        {
            // The checks are independent, so this 2500 threshold sitting after the larger ones
            // changes nothing.
            type=MbPresent.AchieveType.steady_run;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // novice_in_escape
        if (Score()>300000)
        {
            // Score() is recomputed for each of these four tests, and each call rewrites
            // playScore. The comparisons are strict, so a score of exactly 300000 does not
            // qualify.
            type=MbPresent.AchieveType.novice_in_escape;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // beginning_expert
        if (Score()>500000)
        {
            type=MbPresent.AchieveType.beginning_expert;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // accepted_expert
        if (Score()>1000000)
        {
            type=MbPresent.AchieveType.accepted_expert;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
        // accepted_legend
        if (Score()>1500000)
        {
            type=MbPresent.AchieveType.accepted_legend;
            if (!DataManager.i.GAchReceived[(int) type])
            {
                DataManager.i.reportAchievement(type);
            }
        }
        
    }

    public void CheckGoogleMissionOnStart()
    {
        // Runs the menu achievements first, then the two that read saved counters.
        CheckMenuGoogleMission();
        MbPresent.AchieveType type = MbPresent.AchieveType.NONE;
        
        
        
        // item_power            
        if ((gUsedShield[0]>0 || gUsedShield[1]>0 || gUsedShield[2]>0 || gUsedShield[3]>0) && ( gUsedBoost[0]>0 || gUsedBoost[1]>0 || gUsedBoost[2]>0 || gUsedBoost[3]>0) && (gUsedMagnet[0]>0 || gUsedMagnet[1]>0 || gUsedMagnet[2]>0 || gUsedMagnet[3]>0) && (gUsedSlow[0]>0 || gUsedSlow[1]>0 || gUsedSlow[2]>0 || gUsedSlow[3]>0) && (gUsedSoulPlus[0]>0 || gUsedSoulPlus[1]>0 || gUsedSoulPlus[2]>0 || gUsedSoulPlus[3]>0) && (gUsedScorePlus[0]>0 || gUsedScorePlus[1]>0 || gUsedScorePlus[2]>0 || gUsedScorePlus[3]>0)        
        )                   
        {
            // The condition above holds when each of the six item kinds has been used by at least
            // one of characters 0..3. The g-arrays therefore need four entries, including arrays
            // loaded from storage.
            type=MbPresent.AchieveType.item_power;
            DataManager.i.reportAchievement(type);
        }



        // seonyeong_is_weird            
        if (gCatched>9)
        {
            // Needs gCatched of 10 or more.
            type=MbPresent.AchieveType.seonyeong_is_weird;
            DataManager.i.reportAchievement(type);
        }
        
        
    }

    // Achieve

    public void AchieveMenuMission()
    {
        // Only the current character's menu missions are checked. Each needs its stage flag open
        // and its own flag not yet set; on success it sets the flag in DataManager and calls
        // PopUpMissionAchieved(character, mission).
        switch (selectedCharacter)
        {
            case 0:
                // A

                if (daraeM12[1] && !DataManager.i.DaraeM[4])
                {
                    // Upgrade levels as thresholds: > 0 means level 1 bought, > 2 means level 3,
                    // and > 4 means the top level 5.
                    if (DataManager.i.Upgrade7[0] > 0)
                    {
                        DataManager.i.DaraeM[4] = true;
                        MenuControl.i.PopUpMissionAchieved(0,4);
                        
                    }
                }

                if (daraeM12[2] && !DataManager.i.DaraeM[7])
                {
                    if (DataManager.i.Upgrade5[0] > 0)
                    {
                        DataManager.i.DaraeM[7] = true;
                        MenuControl.i.PopUpMissionAchieved(0,7);                        
                    }
                }
                
                if (daraeM12[3] && !DataManager.i.DaraeM[10])
                {
                    if (DataManager.i.Upgrade3[0] > 0)
                    {
                        DataManager.i.DaraeM[10] = true;
                        MenuControl.i.PopUpMissionAchieved(0,10);
                        
                    }
                }
                
                // B

                if (daraeM12[4] && !DataManager.i.DaraeM[13])
                {
                    if (DataManager.i.Upgrade7[0] > 2)
                    {
                        DataManager.i.DaraeM[13] = true;
                        MenuControl.i.PopUpMissionAchieved(0,13);
                        
                    }
                }
                
                // usedBlood is a run count. In the menu it holds whatever the last run left,
                // unless ResetPlayData has already zeroed it. AchievePlayMission checks the same
                // mission, and whichever runs first sets it.
                if (daraeM12[4] && !DataManager.i.DaraeM[14] && usedBlood>0)
                {
                    DataManager.i.DaraeM[14] = true;
                    MenuControl.i.PopUpMissionAchieved(0,14);
                    
                }
                
                if (daraeM12[5] && !DataManager.i.DaraeM[16])
                {
                    if (DataManager.i.Upgrade5[0] > 2)
                    {
                        DataManager.i.DaraeM[16] = true;
                        MenuControl.i.PopUpMissionAchieved(0,16);                        
                    }
                }
                // C

                if (daraeM12[6] && !DataManager.i.DaraeM[19])
                {
                    if (DataManager.i.Upgrade3[0] > 2)
                    {
                        DataManager.i.DaraeM[19] = true;
                        MenuControl.i.PopUpMissionAchieved(0,19);
                        
                    }
                }
                
                if (daraeM12[6] && !DataManager.i.DaraeM[20] && usedBlood>1)
                {
                    DataManager.i.DaraeM[20] = true;
                    MenuControl.i.PopUpMissionAchieved(0,20);
                    
                }
                
                if (daraeM12[7] && !DataManager.i.DaraeM[22])
                {
                    if (DataManager.i.Upgrade7[0] > 4)
                    {
                        DataManager.i.DaraeM[22] = true;
                        MenuControl.i.PopUpMissionAchieved(0,22);
                        
                    }
                }
                
                if (daraeM12[7] && !DataManager.i.DaraeM[23] && usedBlood>2)
                {
                    DataManager.i.DaraeM[23] = true;
                    MenuControl.i.PopUpMissionAchieved(0,23);
                    
                }
                
                if (daraeM12[7] && !DataManager.i.DaraeM[24])
                {
                    // Either extra slot unlocked completes mission 24; mission 31 below needs
                    // both.
                    if (DataManager.i.Slot2Unlock || DataManager.i.Slot3Unlock)
                    {
                        DataManager.i.DaraeM[24] = true;
                        MenuControl.i.PopUpMissionAchieved(0,24);
                        
                    }
                }
                
                // D

                if (daraeM12[8] && !DataManager.i.DaraeM[27])
                {
                    if (DataManager.i.Upgrade5[0] > 4)
                    {
                        DataManager.i.DaraeM[27] = true;
                        MenuControl.i.PopUpMissionAchieved(0,27);                        
                    }
                }
                
                if (daraeM12[9] && !DataManager.i.DaraeM[28])
                {
                    if (DataManager.i.Upgrade3[0] > 4)
                    {
                        DataManager.i.DaraeM[28] = true;
                        MenuControl.i.PopUpMissionAchieved(0,28);
                        
                    }
                }
                
                if (daraeM12[9] && !DataManager.i.DaraeM[30])
                {
                    // Owning costume 1 completes this mission, the same flag checked for an
                    // achievement in CheckMenuGoogleMission.
                    if (DataManager.i.DaraeCostume1)
                    {
                        DataManager.i.DaraeM[30] = true;
                        MenuControl.i.PopUpMissionAchieved(0,30);
                        
                    }
                }
                
                if (daraeM12[10] && !DataManager.i.DaraeM[31])
                {
                    if (DataManager.i.Slot2Unlock && DataManager.i.Slot3Unlock)
                    {
                        DataManager.i.DaraeM[31] = true;
                        MenuControl.i.PopUpMissionAchieved(0,31);
                        
                    }
                }
                break;
                
            
            // Character 1 steps through upgrade kinds 1, 4 and 6 at levels 1, 3 and 5, one kind
            // per stage.
            case 1:

                // A
                
                if (DataManager.i.SomiM[0]==false && catched>0)
                {
                    // There is no stage gate here: catched > 0 completes SomiM[0], the same test
                    // AchievePlayMission makes.
                    DataManager.i.SomiM[0] = true;
                    MenuControl.i.PopUpMissionAchieved(1,0);
                    
                }

                if (somiM12[0] && !DataManager.i.SomiM[3])
                {
                    if (DataManager.i.Upgrade1[1] > 0)
                    {
                        DataManager.i.SomiM[3] = true;
                        MenuControl.i.PopUpMissionAchieved(1,3);
                        
                    }
                }
                
                if (somiM12[1] && !DataManager.i.SomiM[6])
                {
                    if (DataManager.i.Upgrade4[1] > 0)
                    {
                        DataManager.i.SomiM[6] = true;
                        MenuControl.i.PopUpMissionAchieved(1,6);
                        
                    }
                }
                if (somiM12[2] && !DataManager.i.SomiM[9])
                {
                    if (DataManager.i.Upgrade6[1] > 0)
                    {
                        DataManager.i.SomiM[9] = true;
                        MenuControl.i.PopUpMissionAchieved(1,9);
                        
                    }
                }
                
                // B

                if (somiM12[3] && !DataManager.i.SomiM[12])
                {
                    if (DataManager.i.Upgrade1[1] > 2)
                    {
                        DataManager.i.SomiM[12] = true;
                        MenuControl.i.PopUpMissionAchieved(1,12);
                        
                    }
                }
                
                if (somiM12[4] && !DataManager.i.SomiM[15])
                {
                    if (DataManager.i.Upgrade4[1] > 2)
                    {
                        DataManager.i.SomiM[15] = true;
                        MenuControl.i.PopUpMissionAchieved(1,15);
                        
                    }
                }
                if (somiM12[5] && !DataManager.i.SomiM[18])
                {
                    if (DataManager.i.Upgrade6[1] > 2)
                    {
                        DataManager.i.SomiM[18] = true;
                        MenuControl.i.PopUpMissionAchieved(1,18);
                        
                    }
                }
                
                // C

                if (somiM12[6] && !DataManager.i.SomiM[21])
                {
                    if (DataManager.i.Upgrade1[1] > 4)
                    {
                        DataManager.i.SomiM[21] = true;
                        MenuControl.i.PopUpMissionAchieved(1,21);
                        
                    }
                }
                
                if (somiM12[7] && !DataManager.i.SomiM[24])
                {
                    if (DataManager.i.Upgrade4[1] > 4)
                    {
                        DataManager.i.SomiM[24] = true;
                        MenuControl.i.PopUpMissionAchieved(1,24);
                        
                    }
                }
                if (somiM12[8] && !DataManager.i.SomiM[27])
                {
                    if (DataManager.i.Upgrade6[1] > 4)
                    {
                        DataManager.i.SomiM[27] = true;
                        MenuControl.i.PopUpMissionAchieved(1,27);
                        
                    }
                }
                
                // D

                if (somiM12[9] && !DataManager.i.SomiM[31])
                {
                    if (DataManager.i.SomiCostume1)
                    {
                        DataManager.i.SomiM[31] = true;
                        MenuControl.i.PopUpMissionAchieved(1,31);
                        
                    }
                }
                
               
                break;

            // Character 2 follows the same pattern with upgrade kinds 2, 3 and 7.
            case 2:
                
                // A

                if (kimM12[0] && !DataManager.i.KimM[3])
                {
                    if (DataManager.i.Upgrade2[2] > 0)
                    {
                        DataManager.i.KimM[3] = true;
                        MenuControl.i.PopUpMissionAchieved(2,3);
                        
                    }
                }

                
                if (kimM12[1] && !DataManager.i.KimM[6])
                {
                    if (DataManager.i.Upgrade3[2] > 0)
                    {
                        DataManager.i.KimM[6] = true;
                        MenuControl.i.PopUpMissionAchieved(2,6);
                        
                    }
                }
                if (kimM12[2] && !DataManager.i.KimM[9])
                {
                    if (DataManager.i.Upgrade7[2] > 0)
                    {
                        DataManager.i.KimM[9] = true;
                        MenuControl.i.PopUpMissionAchieved(2,9);
                        
                    }
                }
                
                // B

                if (kimM12[3] && !DataManager.i.KimM[12])
                {
                    if (DataManager.i.Upgrade2[2] > 2)
                    {
                        DataManager.i.KimM[12] = true;
                        MenuControl.i.PopUpMissionAchieved(2,12);
                        
                    }
                }
                
                if (kimM12[4] && !DataManager.i.KimM[15])
                {
                    if (DataManager.i.Upgrade3[2] > 2)
                    {
                        DataManager.i.KimM[15] = true;
                        MenuControl.i.PopUpMissionAchieved(2,15);
                        
                    }
                }
                if (kimM12[5] && !DataManager.i.KimM[18])
                {
                    if (DataManager.i.Upgrade7[2] > 2)
                    {
                        DataManager.i.KimM[18] = true;
                        MenuControl.i.PopUpMissionAchieved(2,18);
                        
                    }
                }
                
                // C

                if (kimM12[6] && !DataManager.i.KimM[21])
                {
                    if (DataManager.i.Upgrade2[2] > 4)
                    {
                        DataManager.i.KimM[21] = true;
                        MenuControl.i.PopUpMissionAchieved(2,21);
                        
                    }
                }
                
                if (kimM12[7] && !DataManager.i.KimM[24])
                {
                    if (DataManager.i.Upgrade3[2] > 4)
                    {
                        DataManager.i.KimM[24] = true;
                        MenuControl.i.PopUpMissionAchieved(2,24);
                        
                    }
                }
                if (kimM12[8] && !DataManager.i.KimM[27])
                {
                    if (DataManager.i.Upgrade7[2] > 4)
                    {
                        DataManager.i.KimM[27] = true;
                        MenuControl.i.PopUpMissionAchieved(2,27);
                    }
                }
                
                // D

                if (kimM12[9] && !DataManager.i.KimM[31])
                {
                    if (DataManager.i.KimCostume1)
                    {
                        DataManager.i.KimM[31] = true;
                        MenuControl.i.PopUpMissionAchieved(2,31);
                    }
                }
                break;
            
            // Character 3 uses kinds 1, 4 and 5 for levels 1 and 3, and kinds 1, 4 and 3 for level
            // 5.
            case 3:
                
                // A

                if (sunM12[0] && !DataManager.i.SunM[3])
                {
                    if (DataManager.i.Upgrade1[3] > 0)
                    {
                        DataManager.i.SunM[3] = true;
                        MenuControl.i.PopUpMissionAchieved(3,3);
                        
                    }
                }

                
                if (sunM12[1] && !DataManager.i.SunM[6])
                {
                    if (DataManager.i.Upgrade4[3] > 0)
                    {
                        DataManager.i.SunM[6] = true;
                        MenuControl.i.PopUpMissionAchieved(3,6);
                        
                    }
                }
                if (sunM12[2] && !DataManager.i.SunM[9])
                {
                    if (DataManager.i.Upgrade5[3] > 0)
                    {
                        DataManager.i.SunM[9] = true;
                        MenuControl.i.PopUpMissionAchieved(3,9);
                        
                    }
                }
                
                // B

                if (sunM12[3] && !DataManager.i.SunM[12])
                {
                    if (DataManager.i.Upgrade1[3] > 2)
                    {
                        DataManager.i.SunM[12] = true;
                        MenuControl.i.PopUpMissionAchieved(3,12);
                        
                    }
                }
                
                if (sunM12[4] && !DataManager.i.SunM[15])
                {
                    if (DataManager.i.Upgrade4[3] > 2)
                    {
                        DataManager.i.SunM[15] = true;
                        MenuControl.i.PopUpMissionAchieved(3,15);
                        
                    }
                }
                if (sunM12[5] && !DataManager.i.SunM[18])
                {
                    if (DataManager.i.Upgrade5[3] > 2)
                    {
                        DataManager.i.SunM[18] = true;
                        MenuControl.i.PopUpMissionAchieved(3,18);
                        
                    }
                }
                
                // C

                if (sunM12[6] && !DataManager.i.SunM[21])
                {
                    if (DataManager.i.Upgrade1[3] > 4)
                    {
                        DataManager.i.SunM[21] = true;
                        MenuControl.i.PopUpMissionAchieved(3,21);
                        
                    }
                }
                
                if (sunM12[7] && !DataManager.i.SunM[24])
                {
                    if (DataManager.i.Upgrade4[3] > 4)
                    {
                        DataManager.i.SunM[24] = true;
                        MenuControl.i.PopUpMissionAchieved(3,24);
                        
                    }
                }
                if (sunM12[8] && !DataManager.i.SunM[27])
                {
                    if (DataManager.i.Upgrade3[3] > 4)
                    {
                        DataManager.i.SunM[27] = true;
                        MenuControl.i.PopUpMissionAchieved(3,27);
                        
                    }
                }
                
                // D

                if (sunM12[9] && !DataManager.i.SunM[31])
                {
                    if (DataManager.i.SunCostume1)
                    {
                        DataManager.i.SunM[31] = true;
                        MenuControl.i.PopUpMissionAchieved(3,31);
                        
                    }
                }
                break;
        }



        // These three checks run whatever character is selected. They tie one mission each of
        // characters 0, 1 and 2 to unlocking characters 1, 2 and 3.
        if (daraeM12[10] && !DataManager.i.DaraeM[33])
        {
            if (DataManager.i.SomiUnlocked)
            {
                DataManager.i.DaraeM[33] = true;
                MenuControl.i.PopUpMissionAchieved(0,33);
                
            }
        }
        
        if (somiM12[10] && !DataManager.i.SomiM[35])
        {
            if (DataManager.i.KimUnlocked)
            {
                DataManager.i.SomiM[35] = true;
                MenuControl.i.PopUpMissionAchieved(1,35);
                
            }
        }

        if (kimM12[10] && !DataManager.i.KimM[35])
        {
            if (DataManager.i.SunUnlocked)
            {
                DataManager.i.KimM[35] = true;
                MenuControl.i.PopUpMissionAchieved(2,35);
                
            }
        }
        
    }
    
    

    public void AchievePlayMission()
    {
        // Assigned only in the tutorial branch of case 0.
        MbPresent.AchieveType type;
        
        // Per-frame check of the current character's run missions. Stage flags keep the values
        // from the last CheckStoryMission call, so finishing a stage's last mission during a run
        // does not open the next stage's missions in the same run.
        switch (selectedCharacter)
        {
            case 0:
                        
                // A
                
                if (!DataManager.i.DaraeM[0] && DataManager.i.TutorialPassed)
                {
                    // Mission 0 completes as soon as the tutorial flag is set.
                    DataManager.i.DaraeM[0] = true;

                    type = MbPresent.AchieveType.do_you_understand_the_game;

                    // The achievement is reported only if it has not been received yet; the popup
                    // and the tutorial save below run either way.
                    if (!DataManager.i.GAchReceived[(int) type])
                    {
                        DataManager.i.reportAchievement(type);
                        DataManager.i.TutorialPassed = true;

                        DataManager.i.GGcEventReceiver = gameObject;
                    }

                    MenuControl.i.PopUpMissionAchieved(0, 0);

                    // Saves the tutorial flag straight through ES2 under its own tag.
                    ES2.Save(DataManager.i.TutorialPassed, "Gamedata.txt?tag=tutorialpassed");
                }

                if (daraeM12[0] && !DataManager.i.DaraeM[1])
                {
                    if (gainedSoul >= 100)
                    {
                        DataManager.i.DaraeM[1] = true;
                        MenuControl.i.PopUpMissionAchieved(0,1);
                        
                    }
                }
                
                if (daraeM12[0] && !DataManager.i.DaraeM[2])
                {
                    // An enabled gauge sprite completes missions 2, 5 and 9 (gauges A, B and C).
                    if (MenuControl.i.gaugeA.enabled)
                    {
                        DataManager.i.DaraeM[2] = true;
                        MenuControl.i.PopUpMissionAchieved(0,2);
                        
                    }
                }
                
                if (daraeM12[0] && !DataManager.i.DaraeM[3])
                {
                    if (distance>=500)
                    {
                        DataManager.i.DaraeM[3] = true;
                        MenuControl.i.PopUpMissionAchieved(0,3);
                        
                    }
                }
                
                // B

                if (daraeM12[1] && !DataManager.i.DaraeM[5])
                {
                    if (MenuControl.i.gaugeB.enabled)
                    {
                        DataManager.i.DaraeM[5] = true;
                        MenuControl.i.PopUpMissionAchieved(0,5);
                        
                    }
                }
                
                if (daraeM12[1] && !DataManager.i.DaraeM[6])
                {
                    if (distance>=1000)
                    {
                        DataManager.i.DaraeM[6] = true;
                        MenuControl.i.PopUpMissionAchieved(0,6);
                        
                    }
                }
                
                // C

                if (daraeM12[2] && !DataManager.i.DaraeM[8])
                {
                    if (gainedSoul >= 500)
                    {
                        DataManager.i.DaraeM[8] = true;
                        MenuControl.i.PopUpMissionAchieved(0,8);
                        
                    }
                }
                
                if (daraeM12[2] && !DataManager.i.DaraeM[9])
                {
                    if (MenuControl.i.gaugeC.enabled)
                    {
                        DataManager.i.DaraeM[9] = true;
                        MenuControl.i.PopUpMissionAchieved(0,9);
                        
                    }
                }
                
                if (daraeM12[3] && !DataManager.i.DaraeM[11])
                {
                    if (distance>=1500)
                    {
                        DataManager.i.DaraeM[11] = true;
                        MenuControl.i.PopUpMissionAchieved(0,11);
                        
                    }
                }
                
                if (daraeM12[3] && !DataManager.i.DaraeM[12])
                {
                    // Counters are indexed by the current character, 0 here.
                    if (usedShield[0]>0)
                    {
                        DataManager.i.DaraeM[12] = true;
                        MenuControl.i.PopUpMissionAchieved(0,12);
                        
                    }
                }
                // D

                if (daraeM12[4] && !DataManager.i.DaraeM[14])
                {
                    if (usedBlood>0)
                    {
                        DataManager.i.DaraeM[14] = true;
                        MenuControl.i.PopUpMissionAchieved(0,14);
                        
                    }
                }
                
                if (daraeM12[4] && !DataManager.i.DaraeM[15])
                {
                    if (usedMagnet[0]>0)
                    {
                        DataManager.i.DaraeM[15] = true;
                        MenuControl.i.PopUpMissionAchieved(0,15);
                        
                    }
                }
                
                if (daraeM12[5] && !DataManager.i.DaraeM[17])
                {
                    if (gainedSoul >= 1000)
                    {
                        DataManager.i.DaraeM[17] = true;
                        MenuControl.i.PopUpMissionAchieved(0,17);
                        
                    }
                }
                
                if (daraeM12[5] && !DataManager.i.DaraeM[18])
                {
                    if (usedBoost[0]>0)
                    {
                        DataManager.i.DaraeM[18] = true;
                        MenuControl.i.PopUpMissionAchieved(0,18);
                        
                    }
                }
                // E

                if (daraeM12[6] && !DataManager.i.DaraeM[20])
                {
                    if (usedBlood>1)
                    {
                        DataManager.i.DaraeM[20] = true;
                        MenuControl.i.PopUpMissionAchieved(0,20);
                        
                    }
                }
                
                if (daraeM12[6] && !DataManager.i.DaraeM[21])
                {
                    // playScore is the cached Score() value from the previous frame's achievement
                    // checks, so this can trigger one frame after the score passes 50000.
                    if (playScore>=50000)
                    {
                        DataManager.i.DaraeM[21] = true;
                        MenuControl.i.PopUpMissionAchieved(0,21);
                        
                    }
                }
                
                if (daraeM12[7] && !DataManager.i.DaraeM[23])
                {
                    if (usedBlood>2)
                    {
                        DataManager.i.DaraeM[23] = true;
                        MenuControl.i.PopUpMissionAchieved(0,23);
                        
                    }
                }
                
                // F
                
                if (daraeM12[8] && !DataManager.i.DaraeM[25])
                {
                    // Needs more than one equipped slot and exactly two item uses. A third use in
                    // the same run makes this false again, so the mission has to be completed
                    // while the count is exactly 2.
                    if (itemsEquipped>1 && itemsUsed == 2 )
                    {
                        DataManager.i.DaraeM[25] = true;
                        MenuControl.i.PopUpMissionAchieved(0,25);
                    }
                }
                
                if (daraeM12[8] && !DataManager.i.DaraeM[26])
                {
                    // The score ladder for this character is 50000, 100000, 150000 and 300000
                    // across stages 6, 8, 9 and 10.
                    if (playScore>=100000)
                    {
                        DataManager.i.DaraeM[26] = true;
                        MenuControl.i.PopUpMissionAchieved(0,26);
                        
                    }
                }
                
                // G
                
                if (daraeM12[9] && !DataManager.i.DaraeM[29])
                {
                    if (playScore>=150000)
                    {
                        DataManager.i.DaraeM[29] = true;
                        MenuControl.i.PopUpMissionAchieved(0,29);
                        
                    }
                }
                
                // H

                if (daraeM12[10] && !DataManager.i.DaraeM[32])
                {
                    if (playScore>=300000)
                    {
                        DataManager.i.DaraeM[32] = true;
                        MenuControl.i.PopUpMissionAchieved(0,32);
                        
                    }
                }
                
                break;
            
            // Character 1's stage-0 missions 0..2 need no stage flag; later ones are gated by
            // somiM12.
            case 1:
                        
                // A
                
                if (DataManager.i.SomiM[0]==false && catched>0)
                {
                    DataManager.i.SomiM[0] = true;
                    MenuControl.i.PopUpMissionAchieved(1,0);
                    
                }
                if (!DataManager.i.SomiM[1])
                {
                    if (gainedSoul >= 500)
                    {
                        DataManager.i.SomiM[1] = true;
                        MenuControl.i.PopUpMissionAchieved(1,1);
                        
                    }
                }
                
                if (!DataManager.i.SomiM[2])
                {
                    // avoidedShutter[1] > 1 means at least two shutters avoided, counted across
                    // runs because the counter is saved and not reset.
                    if (avoidedShutter[1]>1)
                    {
                        DataManager.i.SomiM[2] = true;
                        MenuControl.i.PopUpMissionAchieved(1,2);
                        
                    }
                }
                
                if (somiM12[0] && !DataManager.i.SomiM[4])
                {
                    if (dieByShutter[1]>0)
                    {
                        DataManager.i.SomiM[4] = true;
                        MenuControl.i.PopUpMissionAchieved(1,4);
                        
                    }
                }
                
                if (somiM12[0] && !DataManager.i.SomiM[5])
                {
                    if (gainedSoul >= 1000)
                    {
                        DataManager.i.SomiM[5] = true;
                        MenuControl.i.PopUpMissionAchieved(1,5);
                        
                    }
                }
                
                // B

                if (somiM12[1] && !DataManager.i.SomiM[7])
                {
                    if (dieByEasel[1]>0)
                    {
                        DataManager.i.SomiM[7] = true;
                        MenuControl.i.PopUpMissionAchieved(1,7);
                        
                    }
                }
                
                if (somiM12[1] && !DataManager.i.SomiM[8])
                {
                    if (gainedSoul >= 1500)
                    {
                        DataManager.i.SomiM[8] = true;
                        MenuControl.i.PopUpMissionAchieved(1,8);
                        
                    }
                }
                
                if (somiM12[2] && !DataManager.i.SomiM[10])
                {
                    if (avoidedPot[1]>2)
                    {
                        DataManager.i.SomiM[10] = true;
                        MenuControl.i.PopUpMissionAchieved(1,10);
                        
                    }
                }
                
                if (somiM12[2] && !DataManager.i.SomiM[11])
                {
                    if (usedSlow[1]>0)
                    {
                        DataManager.i.SomiM[11] = true;
                        MenuControl.i.PopUpMissionAchieved(1,11);
                        
                    }
                }
                
                // C

                if (somiM12[3] && !DataManager.i.SomiM[13])
                {
                    if (avoidedStove[1]>4)
                    {
                        DataManager.i.SomiM[13] = true;
                        MenuControl.i.PopUpMissionAchieved(1,13);
                        
                    }
                }
                
                if (somiM12[3] && !DataManager.i.SomiM[14])
                {
                    if (distance>=1500)
                    {
                        DataManager.i.SomiM[14] = true;
                        MenuControl.i.PopUpMissionAchieved(1,14);
                        
                    }
                }
                
                if (somiM12[4] && !DataManager.i.SomiM[16])
                {
                    if (usedSoulPlus[1]>0)
                    {
                        DataManager.i.SomiM[16] = true;
                        MenuControl.i.PopUpMissionAchieved(1,16);
                        
                    }
                }
                
                if (somiM12[4] && !DataManager.i.SomiM[17])
                {
                    if (distance>=2000)
                    {
                        DataManager.i.SomiM[17] = true;
                        MenuControl.i.PopUpMissionAchieved(1,17);
                        
                    }
                }
                
                // D

                if (somiM12[5] && !DataManager.i.SomiM[19])
                {
                    if (usedScorePlus[1]>0)
                    {
                        DataManager.i.SomiM[19] = true;
                        MenuControl.i.PopUpMissionAchieved(1,19);
                        
                    }
                }
                
                if (somiM12[5] && !DataManager.i.SomiM[20])
                {
                    // Gauge D enabled, the same condition as the soul_shards achievement.
                    if (MenuControl.i.gaugeD.enabled)
                    {
                        DataManager.i.SomiM[20] = true;
                        MenuControl.i.PopUpMissionAchieved(1,20);
                        
                    }
                }
                
                if (somiM12[6] && !DataManager.i.SomiM[22])
                {
                    if (distance>=2500)
                    {
                        DataManager.i.SomiM[22] = true;
                        MenuControl.i.PopUpMissionAchieved(1,22);
                        
                    }
                }
                
                if (somiM12[6] && !DataManager.i.SomiM[23])
                {
                    if (gainedItem6>0)
                    {
                        DataManager.i.SomiM[23] = true;
                        MenuControl.i.PopUpMissionAchieved(1,23);
                        
                    }
                }
                // E

                if (somiM12[7] && !DataManager.i.SomiM[25])
                {
                    if (gainedItem3>0)
                    {
                        DataManager.i.SomiM[25] = true;
                        MenuControl.i.PopUpMissionAchieved(1,25);
                        
                    }
                }
                
                if (somiM12[7] && !DataManager.i.SomiM[26])
                {
                    if (playScore>=60000)
                    {
                        DataManager.i.SomiM[26] = true;
                        MenuControl.i.PopUpMissionAchieved(1,26);
                        
                    }
                }
                
                // F
                
                if (somiM12[8] && !DataManager.i.SomiM[28])
                {
                    // Strictly above 500; later stages raise this to 600.
                    if (distanceWith4Gauges>500)
                    {
                        DataManager.i.SomiM[28] = true;
                        MenuControl.i.PopUpMissionAchieved(1,28);
                    }
                }
                
                if (somiM12[8] && !DataManager.i.SomiM[29])
                {
                    if (playScore>=120000)
                    {
                        DataManager.i.SomiM[29] = true;
                        MenuControl.i.PopUpMissionAchieved(1,29);
                        
                    }
                }
                
                // G
                
                if (somiM12[9] && !DataManager.i.SomiM[30])
                {
                    if (gainedItem5>0)
                    {
                        DataManager.i.SomiM[30] = true;
                        MenuControl.i.PopUpMissionAchieved(1,30);
                        
                    }
                }
                
                if (somiM12[9] && !DataManager.i.SomiM[32])
                {
                    if (playScore>=180000)
                    {
                        DataManager.i.SomiM[32] = true;
                        MenuControl.i.PopUpMissionAchieved(1,32);
                        
                    }
                }
                
                // H

                if (somiM12[10] && !DataManager.i.SomiM[33])
                {
                    if (distanceWith4Gauges>600)
                    {
                        DataManager.i.SomiM[33] = true;
                        MenuControl.i.PopUpMissionAchieved(1,33);
                    }
                }
                
                if (somiM12[10] && !DataManager.i.SomiM[34])
                {
                    if (playScore>=360000)
                    {
                        DataManager.i.SomiM[34] = true;
                        MenuControl.i.PopUpMissionAchieved(1,34);
                        
                    }
                }
                
                break;

            // Character 2's stage-0 missions need two deaths each by desk and by pot, plus 1000
            // souls in one run.
            case 2:
                
                // A
                
                if (!DataManager.i.KimM[0] && dieByDesk[2]>1)
                {
                    DataManager.i.KimM[0] = true;
                    MenuControl.i.PopUpMissionAchieved(2,0);
                    
                }
                
                if (!DataManager.i.KimM[1] && dieByPot[2]>1)
                {
                    DataManager.i.KimM[1] = true;
                    MenuControl.i.PopUpMissionAchieved(2,1);
                    
                }
                
                if (!DataManager.i.KimM[2] && gainedSoul >= 1000)
                {
                    DataManager.i.KimM[2] = true;
                    MenuControl.i.PopUpMissionAchieved(2,2);
                    
                }
                
                if (kimM12[0] && !DataManager.i.KimM[4])
                {
                    if (dieByFall[2]>1)
                    {
                        DataManager.i.KimM[4] = true;
                        MenuControl.i.PopUpMissionAchieved(2,4);
                        
                    }
                }
                
                if (kimM12[0] && !DataManager.i.KimM[5])
                {
                    if (gainedSoul >= 1500)
                    {
                        DataManager.i.KimM[5] = true;
                        MenuControl.i.PopUpMissionAchieved(2,5);
                        
                    }
                }
                
                // B

                if (kimM12[1] && !DataManager.i.KimM[7])
                {
                    if (gainedSoul >= 2000)
                    {
                        DataManager.i.KimM[7] = true;
                        MenuControl.i.PopUpMissionAchieved(2,7);
                        
                    }
                }
                
                if (kimM12[1] && !DataManager.i.KimM[8])
                {
                    if (avoidedStatue[2]>2)
                    {
                        DataManager.i.KimM[8] = true;
                        MenuControl.i.PopUpMissionAchieved(2,8);
                        
                    }
                }
                
                if (kimM12[2] && !DataManager.i.KimM[10])
                {
                    if (avoidedRoot[2]>2)
                    {
                        DataManager.i.KimM[10] = true;
                        MenuControl.i.PopUpMissionAchieved(2,10);
                        
                    }
                }
                
                if (kimM12[2] && !DataManager.i.KimM[11])
                {
                    // Two or more shield uses; this character's item thresholds are > 1 where
                    // character 1 uses > 0.
                    if (usedShield[2]>1)
                    {
                        DataManager.i.KimM[11] = true;
                        MenuControl.i.PopUpMissionAchieved(2,11);
                        
                    }
                }
                
                // C

                if (kimM12[3] && !DataManager.i.KimM[13])
                {
                    if (avoidedOrgan[2]>2)
                    {
                        DataManager.i.KimM[13] = true;
                        MenuControl.i.PopUpMissionAchieved(2,13);
                        
                    }
                }
                
                if (kimM12[3] && !DataManager.i.KimM[14])
                {
                    if (usedBoost[2]>1)
                    {
                        DataManager.i.KimM[14] = true;
                        MenuControl.i.PopUpMissionAchieved(2,14);
                        
                    }
                }
                
                if (kimM12[4] && !DataManager.i.KimM[16])
                {
                    if (usedMagnet[2]>1)
                    {
                        DataManager.i.KimM[16] = true;
                        MenuControl.i.PopUpMissionAchieved(2,16);
                        
                    }
                }
                
                if (kimM12[4] && !DataManager.i.KimM[17])
                {
                    if (gainedItem1>1)
                    {
                        DataManager.i.KimM[17] = true;
                        MenuControl.i.PopUpMissionAchieved(2,17);
                        
                    }
                }
                
                // D

                if (kimM12[5] && !DataManager.i.KimM[19])
                {
                    if (gainedItem3>1)
                    {
                        DataManager.i.KimM[19] = true;
                        MenuControl.i.PopUpMissionAchieved(2,19);
                        
                    }
                }
                
                if (kimM12[5] && !DataManager.i.KimM[20])
                {
                    if (distance>=2500)
                    {
                        DataManager.i.KimM[20] = true;
                        MenuControl.i.PopUpMissionAchieved(2,20);
                        
                    }
                }
                
                if (kimM12[6] && !DataManager.i.KimM[22])
                {
                    if (gainedItem2>1)
                    {
                        DataManager.i.KimM[22] = true;
                        MenuControl.i.PopUpMissionAchieved(2,22);
                        
                    }
                }
                
                if (kimM12[6] && !DataManager.i.KimM[23])
                {
                    if (distance>=3000)
                    {
                        DataManager.i.KimM[23] = true;
                        MenuControl.i.PopUpMissionAchieved(2,23);
                        
                    }
                }
                
                // E

                if (kimM12[7] && !DataManager.i.KimM[25])
                {
                    if (distance>=3500)
                    {
                        DataManager.i.KimM[25] = true;
                        MenuControl.i.PopUpMissionAchieved(2,25);
                        
                    }
                }
                
                if (kimM12[7] && !DataManager.i.KimM[26])
                {
                    if (playScore>=80000)
                    {
                        DataManager.i.KimM[26] = true;
                        MenuControl.i.PopUpMissionAchieved(2,26);
                        
                    }
                }
                // F
                
                if (kimM12[8] && !DataManager.i.KimM[28])
                {
                    if (distanceWith4Gauges>600)
                    {
                        DataManager.i.KimM[28] = true;
                        MenuControl.i.PopUpMissionAchieved(2,28);
                    }
                }
                
                if (kimM12[8] && !DataManager.i.KimM[29])
                {
                    if (playScore>=160000)
                    {
                        DataManager.i.KimM[29] = true;
                        MenuControl.i.PopUpMissionAchieved(2,29);
                        
                    }
                }
                
                // G
                
                if (kimM12[9] && !DataManager.i.KimM[30])
                {
                    if (distanceWith4Gauges>700)
                    {
                        DataManager.i.KimM[30] = true;
                        MenuControl.i.PopUpMissionAchieved(2,30);
                        
                    }
                }
                
                if (kimM12[9] && !DataManager.i.KimM[32])
                {
                    if (playScore>=320000)
                    {
                        DataManager.i.KimM[32] = true;
                        MenuControl.i.PopUpMissionAchieved(2,32);
                        
                    }
                }
                
                // H

                if (kimM12[10] && !DataManager.i.KimM[33])
                {
                    if (distanceWith4Gauges>800)
                    {
                        DataManager.i.KimM[33] = true;
                        MenuControl.i.PopUpMissionAchieved(2,33);
                    }
                }
                
                if (kimM12[10] && !DataManager.i.KimM[34])
                {
                    // The top score mission of this character needs 600000, against 360000 for
                    // character 1.
                    if (playScore>=600000)
                    {
                        DataManager.i.KimM[34] = true;
                        MenuControl.i.PopUpMissionAchieved(2,34);
                        
                    }
                }
                
                break;

            // Character 3's stage 0 needs three deaths each by stove and by organ, plus 1500 souls
            // in one run.
            case 3:
                // A

                if (!DataManager.i.SunM[0] && dieByStove[3]>2)
                {
                    DataManager.i.SunM[0] = true;
                    MenuControl.i.PopUpMissionAchieved(3,0);
                    
                }

                if (!DataManager.i.SunM[1] && dieByOrgan[3]>2)
                {
                    DataManager.i.SunM[1] = true;
                    MenuControl.i.PopUpMissionAchieved(3,1);
                    
                }
                
                if (!DataManager.i.SunM[2] && gainedSoul >= 1500)
                {
                    DataManager.i.SunM[2] = true;
                    MenuControl.i.PopUpMissionAchieved(3,2);
                    
                }
                
                if (sunM12[0] && !DataManager.i.SunM[4])
                {
                    if (dieByLight[3]>2)
                    {
                        DataManager.i.SunM[4] = true;
                        MenuControl.i.PopUpMissionAchieved(3,4);
                        
                    }
                }
                
                if (sunM12[0] && !DataManager.i.SunM[5])
                {
                    if (gainedSoul >= 2000)
                    {
                        DataManager.i.SunM[5] = true;
                        MenuControl.i.PopUpMissionAchieved(3,5);
                        
                    }
                }
                
                // B

                if (sunM12[1] && !DataManager.i.SunM[7])
                {
                    if (gainedSoul >= 2500)
                    {
                        DataManager.i.SunM[7] = true;
                        MenuControl.i.PopUpMissionAchieved(3,7);
                        
                    }
                }
                
                if (sunM12[1] && !DataManager.i.SunM[8])
                {
                    if (avoidedEasel[3]>4)
                    {
                        DataManager.i.SunM[8] = true;
                        MenuControl.i.PopUpMissionAchieved(3,8);
                        
                    }
                }
                
                if (sunM12[2] && !DataManager.i.SunM[10])
                {
                    if (avoidedDesk[3]>4)
                    {
                        DataManager.i.SunM[10] = true;
                        MenuControl.i.PopUpMissionAchieved(3,10);
                        
                    }
                }
                
                if (sunM12[2] && !DataManager.i.SunM[11])
                {
                    if (usedSlow[3]>1)
                    {
                        DataManager.i.SunM[11] = true;
                        MenuControl.i.PopUpMissionAchieved(3,11);
                        
                    }
                }
                
                // C

                if (sunM12[3] && !DataManager.i.SunM[13])
                {
                    if (avoidedLight[3]>4)
                    {
                        DataManager.i.SunM[13] = true;
                        MenuControl.i.PopUpMissionAchieved(3,13);
                        
                    }
                }
                
                if (sunM12[3] && !DataManager.i.SunM[14])
                {
                    if (usedSoulPlus[3]>1)
                    {
                        DataManager.i.SunM[14] = true;
                        MenuControl.i.PopUpMissionAchieved(3,14);
                        
                    }
                }
                
                if (sunM12[4] && !DataManager.i.SunM[16])
                {
                    if (usedScorePlus[3]>1)
                    {
                        DataManager.i.SunM[16] = true;
                        MenuControl.i.PopUpMissionAchieved(3,16);
                        
                    }
                }
                
                if (sunM12[4] && !DataManager.i.SunM[17])
                {
                    if (gainedItem5>2)
                    {
                        DataManager.i.SunM[17] = true;
                        MenuControl.i.PopUpMissionAchieved(3,17);
                        
                    }
                }
                
                // D

                if (sunM12[5] && !DataManager.i.SunM[19])
                {
                    if (gainedItem4>2)
                    {
                        DataManager.i.SunM[19] = true;
                        MenuControl.i.PopUpMissionAchieved(3,19);
                        
                    }
                }
                
                if (sunM12[5] && !DataManager.i.SunM[20])
                {
                    if (distance>=3500)
                    {
                        DataManager.i.SunM[20] = true;
                        MenuControl.i.PopUpMissionAchieved(3,20);
                        
                    }
                }
                
                if (sunM12[6] && !DataManager.i.SunM[22])
                {
                    if (gainedItem6>2)
                    {
                        DataManager.i.SunM[22] = true;
                        MenuControl.i.PopUpMissionAchieved(3,22);
                        
                    }
                }
                
                if (sunM12[6] && !DataManager.i.SunM[23])
                {
                    if (distance>=4000)
                    {
                        DataManager.i.SunM[23] = true;
                        MenuControl.i.PopUpMissionAchieved(3,23);
                        
                    }
                }
                
                // E

                if (sunM12[7] && !DataManager.i.SunM[25])
                {
                    if (distance>=4500)
                    {
                        DataManager.i.SunM[25] = true;
                        MenuControl.i.PopUpMissionAchieved(3,25);
                        
                    }
                }
                
                if (sunM12[7] && !DataManager.i.SunM[26])
                {
                    if (playScore>=100000)
                    {
                        DataManager.i.SunM[26] = true;
                        MenuControl.i.PopUpMissionAchieved(3,26);
                        
                    }
                }
                // F
                
                if (sunM12[8] && !DataManager.i.SunM[28])
                {
                    if (distanceWith4Gauges>800)
                    {
                        DataManager.i.SunM[28] = true;
                        MenuControl.i.PopUpMissionAchieved(3,28);
                    }
                }
                
                if (sunM12[8] && !DataManager.i.SunM[29])
                {
                    if (playScore>=200000)
                    {
                        DataManager.i.SunM[29] = true;
                        MenuControl.i.PopUpMissionAchieved(3,29);
                        
                    }
                }
                
                // G
                
                if (sunM12[9] && !DataManager.i.SunM[30])
                {
                    if (distanceWith4Gauges>900)
                    {
                        DataManager.i.SunM[30] = true;
                        MenuControl.i.PopUpMissionAchieved(3,30);
                        
                    }
                }
                
                if (sunM12[9] && !DataManager.i.SunM[32])
                {
                    if (playScore>=500000)
                    {
                        DataManager.i.SunM[32] = true;
                        MenuControl.i.PopUpMissionAchieved(3,32);
                        
                    }
                }
                
                // H
                
                if (sunM12[10] && !DataManager.i.SunM[33])
                {
                    if (distanceWith4Gauges>1000)
                    {
                        DataManager.i.SunM[33] = true;
                        MenuControl.i.PopUpMissionAchieved(3,33);
                    }
                }
                
                if (sunM12[10] && !DataManager.i.SunM[34])
                {
                    // Highest score mission in this method: 1000000.
                    if (playScore>=1000000)
                    {
                        DataManager.i.SunM[34] = true;
                        MenuControl.i.PopUpMissionAchieved(3,34);
                        
                    }
                }
                
                if (sunM12[10] && !DataManager.i.SunM[35])
                {
                    // Needs costume 1 worn by character 3 and distanceWith4Gauges above 2000, the
                    // largest distance threshold here.
                    if (selectedCostume[3]==1 && distanceWith4Gauges>2000)
                    {
                        DataManager.i.SunM[35] = true;
                        MenuControl.i.PopUpMissionAchieved(3,35);
                        
                    }
                }
                break;
        }
    }

    // Event
    
    public string CheckEvent()                                                         
    {                                                                                   
        if ((DateTime.Today.Year==2015 && DateTime.Today.Month==2 && DateTime.Today.Day>15) || (DateTime.Today.Year==2015 && DateTime.Today.Month==3 && DateTime.Today.Day<16))
        {                                                                
            return "Nothing";                                                              
        }                                                                                
        return "Nothing";
    }                                                                                
        

    // Save Data

    public void SaveOptionData()
    {
        // Each value is stored under its own tag in Gamedata.txt through ES2. The tag strings must
        // match those in LoadOptionData exactly; otherwise Exists finds nothing and the current
        // value stays.
        ES2.Save(tiltSensitivity, "Gamedata.txt?tag=tiltsensitivity");

        ES2.Save(bgmOn, "Gamedata.txt?tag=bgmon");
        ES2.Save(soundOn, "Gamedata.txt?tag=soundon");
        ES2.Save(vibrationOn, "Gamedata.txt?tag=vibrationon");
        ES2.Save(tutorialOn, "Gamedata.txt?tag=tutorialon");
        ES2.Save(pushOn, "Gamedata.txt?tag=pushon");
    }

    public void SaveNoticeData()
    {
        // Reads the flag from MenuControl, so MenuControl.i has to be set when this runs.
        ES2.Save(MenuControl.i.noticeSeolShowed, "Gamedata.txt?tag=noticeSeol");
    }

    public void SaveMissionConditionData()
    {
        // Counter arrays are stored as whole arrays; catched, gCatched and facedGhost follow as
        // single values.
        ES2.Save(gUsedShield, "Gamedata.txt?tag=gusedshield");
        ES2.Save(gUsedBoost, "Gamedata.txt?tag=gusedboost");
        ES2.Save(gUsedMagnet, "Gamedata.txt?tag=gusedmagnet");
        ES2.Save(gUsedSlow, "Gamedata.txt?tag=gusedslow");
        ES2.Save(gUsedSoulPlus, "Gamedata.txt?tag=gusedsoulplus");
        ES2.Save(gUsedScorePlus, "Gamedata.txt?tag=gusedscoreplus");

        ES2.Save(usedShield, "Gamedata.txt?tag=usedshield");
        ES2.Save(usedBoost, "Gamedata.txt?tag=usedboost");
        ES2.Save(usedMagnet, "Gamedata.txt?tag=usedmagnet");
        ES2.Save(usedSlow, "Gamedata.txt?tag=usedslow");
        ES2.Save(usedSoulPlus, "Gamedata.txt?tag=usedsoulplus");
        ES2.Save(usedScorePlus, "Gamedata.txt?tag=usedscoreplus");

        ES2.Save(avoidedShutter, "Gamedata.txt?tag=avoidedshutter");
        ES2.Save(avoidedPot, "Gamedata.txt?tag=avoidedpot");
        ES2.Save(avoidedStove, "Gamedata.txt?tag=avoidedstove");
        ES2.Save(avoidedStatue, "Gamedata.txt?tag=avoidedstatue");
        ES2.Save(avoidedRoot, "Gamedata.txt?tag=avoidedroot");
        ES2.Save(avoidedOrgan, "Gamedata.txt?tag=avoidedorgan");
        ES2.Save(avoidedEasel, "Gamedata.txt?tag=avoidedeasel");
        ES2.Save(avoidedDesk, "Gamedata.txt?tag=avoideddesk");
        ES2.Save(avoidedLight, "Gamedata.txt?tag=avoidedlight");

        ES2.Save(dieByShutter, "Gamedata.txt?tag=diebyshutter");
        ES2.Save(dieByEasel, "Gamedata.txt?tag=diebyeasel");
        ES2.Save(dieByDesk, "Gamedata.txt?tag=diebydesk");
        ES2.Save(dieByPot, "Gamedata.txt?tag=diebypot");
        ES2.Save(dieByFall, "Gamedata.txt?tag=diebyfall");
        ES2.Save(dieByStove, "Gamedata.txt?tag=diebystove");
        ES2.Save(dieByOrgan, "Gamedata.txt?tag=diebyorgan");
        ES2.Save(dieByLight, "Gamedata.txt?tag=diebylight");

        ES2.Save(catched, "Gamedata.txt?tag=catched");
        ES2.Save(gCatched, "Gamedata.txt?tag=gcatched");
        ES2.Save(facedGhost, "Gamedata.txt?tag=facedghost");
    }

    public void SaveSelectedCharacterData()
    {
        // The character index and the per-character costume array, restored by
        // LoadSelectedCharacterData under the same tags.
        ES2.Save(selectedCharacter, "Gamedata.txt?tag=selectedcharacter");
        ES2.Save(selectedCostume, "Gamedata.txt?tag=selectedcostume");
    }

    // Load Data

    public void LoadData()
    {
        // Loads options, counters, selection and the notice flag, in that order. The last step
        // writes into MenuControl.i, so that instance has to exist first.
        LoadOptionData();
        LoadMissionConditionData();
        LoadSelectedCharacterData();
        LoadNoticeData();
    }

    public void LoadOptionData()
    {
        // Each tag is loaded only if it exists, so on a first run every value keeps what the scene
        // assigned.
        if (ES2.Exists("Gamedata.txt?tag=tiltsensitivity"))
        {
            tiltSensitivity = ES2.Load<float>("Gamedata.txt?tag=tiltsensitivity");

        }

        if (ES2.Exists("Gamedata.txt?tag=bgmon"))
        {
            bgmOn = ES2.Load<bool>("Gamedata.txt?tag=bgmon");
        }

        if (ES2.Exists("Gamedata.txt?tag=soundon"))
        {
            soundOn = ES2.Load<bool>("Gamedata.txt?tag=soundon");
        }

        if (ES2.Exists("Gamedata.txt?tag=vibrationon"))
        {
            vibrationOn = ES2.Load<bool>("Gamedata.txt?tag=vibrationon");
        }

        if (ES2.Exists("Gamedata.txt?tag=tutorialon"))
        {
            tutorialOn = ES2.Load<bool>("Gamedata.txt?tag=tutorialon");
        }

        if (ES2.Exists("Gamedata.txt?tag=pushon"))
        {
            pushOn = ES2.Load<bool>("Gamedata.txt?tag=pushon");
        }


    }

    public void LoadMissionConditionData()
    {
        if (ES2.Exists("Gamedata.txt?tag=gusedshield"))
        {
            // LoadArray replaces the array object with one of the saved length, so the length
            // comes from storage and not from the scene.
            gUsedShield = ES2.LoadArray<int>("Gamedata.txt?tag=gusedshield");
        }
        if (ES2.Exists("Gamedata.txt?tag=gusedboost"))
        {
            gUsedBoost = ES2.LoadArray<int>("Gamedata.txt?tag=gusedboost");
        }
        if (ES2.Exists("Gamedata.txt?tag=gusedmagnet"))
        {
            gUsedMagnet = ES2.LoadArray<int>("Gamedata.txt?tag=gusedmagnet");
        }
        if (ES2.Exists("Gamedata.txt?tag=gusedslow"))
        {
            gUsedSlow = ES2.LoadArray<int>("Gamedata.txt?tag=gusedslow");
        }
        if (ES2.Exists("Gamedata.txt?tag=gusedsoulplus"))
        {
            gUsedSoulPlus = ES2.LoadArray<int>("Gamedata.txt?tag=gusedsoulplus");
        }
        if (ES2.Exists("Gamedata.txt?tag=gusedscoreplus"))
        {
           gUsedScorePlus = ES2.LoadArray<int>("Gamedata.txt?tag=gusedscoreplus");
        }

        if (ES2.Exists("Gamedata.txt?tag=usedshield"))
        {
            usedShield = ES2.LoadArray<int>("Gamedata.txt?tag=usedshield");
        }
        if (ES2.Exists("Gamedata.txt?tag=usedboost"))
        {
            usedBoost = ES2.LoadArray<int>("Gamedata.txt?tag=usedboost");
        }
        if (ES2.Exists("Gamedata.txt?tag=usedmagnet"))
        {
            usedMagnet = ES2.LoadArray<int>("Gamedata.txt?tag=usedmagnet");
        }
        if (ES2.Exists("Gamedata.txt?tag=usedslow"))
        {
            usedSlow = ES2.LoadArray<int>("Gamedata.txt?tag=usedslow");
        }
        if (ES2.Exists("Gamedata.txt?tag=usedsoulplus"))
        {
            usedSoulPlus = ES2.LoadArray<int>("Gamedata.txt?tag=usedsoulplus");
        }
        if (ES2.Exists("Gamedata.txt?tag=usedscoreplus"))
        {
           usedScorePlus = ES2.LoadArray<int>("Gamedata.txt?tag=usedscoreplus");
        }

        if (ES2.Exists("Gamedata.txt?tag=avoidedshutter"))
        {
            avoidedShutter = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedshutter");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedpot"))
        {
            avoidedPot = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedpot");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedstove"))
        {
            avoidedStove = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedstove");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedstatue"))
        {
            avoidedStatue = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedstatue");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedroot"))
        {
            avoidedRoot = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedroot");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedorgan"))
        {
            avoidedOrgan = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedorgan");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedeasel"))
        {
            avoidedEasel = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedeasel");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoideddesk"))
        {
            avoidedDesk = ES2.LoadArray<int>("Gamedata.txt?tag=avoideddesk");
        }
        if (ES2.Exists("Gamedata.txt?tag=avoidedlight"))
        {
           avoidedLight = ES2.LoadArray<int>("Gamedata.txt?tag=avoidedlight");
        }

        if (ES2.Exists("Gamedata.txt?tag=diebyshutter"))
        {
            dieByShutter = ES2.LoadArray<int>("Gamedata.txt?tag=diebyshutter");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebyeasel"))
        {
            dieByEasel = ES2.LoadArray<int>("Gamedata.txt?tag=diebyeasel");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebydesk"))
        {
            dieByDesk = ES2.LoadArray<int>("Gamedata.txt?tag=diebydesk");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebypot"))
        {
            dieByPot = ES2.LoadArray<int>("Gamedata.txt?tag=diebypot");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebyfall"))
        {
            dieByFall = ES2.LoadArray<int>("Gamedata.txt?tag=diebyfall");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebystove"))
        {
            dieByStove = ES2.LoadArray<int>("Gamedata.txt?tag=diebystove");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebyorgan"))
        {
            dieByOrgan = ES2.LoadArray<int>("Gamedata.txt?tag=diebyorgan");
        }
        if (ES2.Exists("Gamedata.txt?tag=diebylight"))
        {
           dieByLight = ES2.LoadArray<int>("Gamedata.txt?tag=diebylight");
        }

        if (ES2.Exists("Gamedata.txt?tag=catched"))
        {
            // Single values use Load<int> and Load<bool> instead of LoadArray, matching how they
            // were saved.
            catched = ES2.Load<int>("Gamedata.txt?tag=catched");
        }

        if (ES2.Exists("Gamedata.txt?tag=gcatched"))
        {
            gCatched = ES2.Load<int>("Gamedata.txt?tag=gcatched");
        }

        if (ES2.Exists("Gamedata.txt?tag=facedghost"))
        {
            facedGhost = ES2.Load<bool>("Gamedata.txt?tag=facedghost");
        }


    }

    public void LoadSelectedCharacterData()
    {

        if (ES2.Exists("Gamedata.txt?tag=selectedcharacter"))
        {
            // selectedCharacter is restored before selectedCostume; both are written by
            // SaveSelectedCharacterData.
            selectedCharacter = ES2.Load<int>("Gamedata.txt?tag=selectedcharacter");
        }
        
        if (ES2.Exists("Gamedata.txt?tag=selectedcostume"))
        {
            selectedCostume = ES2.LoadArray<int>("Gamedata.txt?tag=selectedcostume");
        }
    }

    public void LoadNoticeData()
    {
        if ( ES2.Exists("Gamedata.txt?tag=noticeSeol"))
        {
            // Written straight into MenuControl, matching SaveNoticeData.
            MenuControl.i.noticeSeolShowed = ES2.Load<bool>("Gamedata.txt?tag=noticeSeol");
        }
    }

    // Reset

    public void ResetPlayData()
    {
        // Clears the per-run results before a new run. playScore is left as it is because the next
        // Score() call recomputes it.
        gainedSoul = 0;
        tempSoul = 0;
        distance = 0;

        scorePlus = 0;
        // Reset to 1, not 0.
        soulMultiply = 1;

        // Clearing this also resets the resurrection tests used by both mission methods.
        usedBlood = 0;

        itemsEquipped = 0;
        itemsUsed = 0;

        gainedItem1 = 0;
        gainedItem2 = 0;
        gainedItem3 = 0;
        gainedItem4 = 0;
        gainedItem5 = 0;
        gainedItem6 = 0;

        distanceWith4Gauges = 0;

        // After each reset, the mission flags and the counters this method leaves untouched are
        // saved, so cumulative progress is stored once per run.
        DataManager.i.SaveMissionData();
        SaveMissionConditionData();

    }

}
