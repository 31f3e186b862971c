using UnityEngine;

public class MainControl : MonoBehaviour {

	public static MainControl i;

	public bool playing;

	void Awake () {
		i = this;
	}

	void Start () {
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
		playing = true;
	}

	public void GameOver () {
		playing = false;
		DataControl.i.CheckData ();
	}
}
