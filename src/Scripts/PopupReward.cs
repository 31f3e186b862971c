/*
 * Shows a reward popup and pays it when clicked. showPopup stores the receiver, type and value and
 * fills the five UI fields; OnClickReward later uses those stored values.
 * MenuControl.showRewardPopup calls showPopup and then activates the object.
 */
using UnityEngine;

public class PopupReward : MonoBehaviour {

	public enum RewardType {
		Reward_FBLogin_Soul
	}

	public UILabel title;
	public UISprite icon;
	public UILabel desc;
	public UISprite btnIcon;
	public UILabel btnText;

	public GameObject receiver;
	public RewardType type;
	public int value;

	public void showPopup (GameObject _receiver, RewardType _type, int _value, string _title, string _icon, string _desc, string _btnIcon, string _btnText) {
		receiver = _receiver;
		type = _type;
		value = _value;
		title.text = _title;
		icon.spriteName = _icon;
		desc.text = _desc;
		btnIcon.spriteName = _btnIcon;
		btnText.text = _btnText;
	}

	public void OnClickReward () {
		// Only the login reward type pays: it marks the reward as received and saves before
		// sending the souls.
		if (type == RewardType.Reward_FBLogin_Soul) {
			DataManager.i.RcvFBLoginCps = true;
			DataManager.i.SaveDataInLocal ();
			// A null receiver falls back to MenuControl, whose receivedSoul method takes the
			// message.
			GameObject target = receiver != null ? receiver : MenuControl.i.gameObject;
			target.SendMessage ("receivedSoul", value);
		}
		// Hides itself after any click, whether or not a reward was paid.
		gameObject.SetActive (false);
	}
}
