/*
 * Drives the game's phases. Start loads saved data and pushes it into the menus, StartGame resets
 * every system and then sets playing, and GameOver clears playing before recording results.
 * Corridors and MenuControl read playing every frame.
 */
using UnityEngine;

public class MainControl : MonoBehaviour {

	public static MainControl i;

	public bool playing;

	void Awake () {
		i = this;
	}

	void Start () {
		// LoadData comes first so the mission checks and every Apply call read loaded values.
		DataControl.i.LoadData ();
		DataControl.i.CheckStoryMission ();
		DataControl.i.ApplyMissionTexts ();
		DataControl.i.CheckGoogleMissionOnStart ();
		MenuControl.i.ApplySoulData ();
		MenuControl.i.ApplyItemData ();
		MenuControl.i.ApplySlotData ();
		MenuControl.i.ApplyCharacterData ();
		MenuControl.i.ApplyCostumeData ();
	}

	public void StartGame () {
		DataControl.i.ResetPlayData ();
		DataControl.i.CheckPlayItems ();
		PlayItems.i.ResetItems ();
		DeadSun.i.ResetDeadSun ();
		Player.i.ResetPlayer ();
		PlayerCamera.i.ResetCamera ();
		Corridors.i.stageTutorial = DataControl.i.tutorialOn;
		Souls.i.ResetSouls ();
		Ghosts.i.ResetGhosts ();
		Corridors.i.ResetCorridors ();
		// playing is set only after all resets, so Corridors.Update and MenuControl.Update never
		// run on half-reset state.
		playing = true;
	}

	public void GameOver () {
		// Cleared first so corridors stop recycling before results are checked.
		playing = false;
		if (Corridors.i.stageTutorial) {
			// A tutorial run, once over, is marked passed and saved, so the next run starts
			// without it.
			DataManager.i.TutorialPassed = true;
			DataControl.i.tutorialOn = false;
			DataControl.i.SaveOptionData ();
		}
		DataControl.i.CheckData ();
		MenuControl.i.CheckViewMission ();
		if (DataManager.i.FBEventReceiver)
			DataManager.i.FBEventReceiver.SendMessage ("submitScoreById", DataControl.i.Score ());
	}
}
